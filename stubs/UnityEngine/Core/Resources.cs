// Stand-in for the Unity engine: Resources (objects registered by the host or the tests, null where they registered nothing; blank placeholders otherwise).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();

		public static void Register(string path, Object obj)
		{
			if (obj is GameObject go) foreach (var g in go.Tree()) g.inScene = false;
			registered[Norm(path)] = obj;
		}
		internal static void Reset() { registered.Clear(); placeholders.Clear(); }
		static string Norm(string path) => path.Replace('\\', '/').Trim('/');

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type systemTypeInstance)
		{
			path = Norm(path);
			// A path registered with an object of another type falls through to a placeholder of
			// the asked type here, where Unity's Load gives null when the asset at the path is not
			// of that type.
			if (registered.TryGetValue(path, out var o) && (o == null || systemTypeInstance.IsInstanceOfType(o))) return o;
			var type = systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance;
			if (placeholders.TryGetValue((path, type), out var p) && Object.Alive(p)) return p;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject)) p = new GameObject(name, typeof(Transform), false);
			else if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
			else { p = Create(type); p.name = name; }
			return placeholders[(path, type)] = p;
		}

		static Object Create(Type type)
		{
			try { return (Object)Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
		}

		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			path = Norm(path);
			return registered.Where(kv => (kv.Key == path || path.Length == 0 || kv.Key.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase)) && systemTypeInstance.IsInstanceOfType(kv.Value))
				.OrderBy(kv => kv.Key, StringComparer.Ordinal).Select(kv => kv.Value).ToArray();
		}
	}
}
