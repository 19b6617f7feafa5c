// Stand-in for the Unity engine: Object (identity, null semantics, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public partial class Object
	{
		static int lastId;
		int instanceId = ++lastId;
		internal bool destroyed;
		string _name = "";

		public virtual string name { get => _name; set => _name = value; }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() => instanceId;
		public override string ToString() => destroyed ? "null" : $"{name} ({GetType().FullName})";
		public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
		public override int GetHashCode() => instanceId;

		internal static bool Alive(Object o) => o is not null && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) { bool la = Alive(a), lb = Alive(b); return la && lb ? ReferenceEquals(a, b) : !la && !lb && (a is null || b is null || ReferenceEquals(a, b)); }
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		/// <summary>
		/// allowDestroyingAssets is ignored here, while Unity refuses to destroy an asset unless it
		/// is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// A child object marks its root here with no message, whereas Unity logs a warning
			// that DontDestroyOnLoad only works for root GameObjects.
			if (go) go.transform.root.gameObject.dontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) list.Add(go);
				foreach (var c in go.components) if (type.IsInstanceOfType(c) && Alive(c)) list.Add(c);
			}
			// An array of the asked type, as the engine gives, so `as Light[]` works.
			var found = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) found.SetValue(list[i], i);
			return (Object[])found;
		}

		public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, false, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, false, position, rotation);
		public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, null, null);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, position, rotation);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);

		static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo is null)
			{
				// A non-GameObject is copied shallowly, so its arrays, lists and other reference
				// fields stay shared with the source, whereas Unity's Instantiate copies the
				// serialized data into new arrays and lists.
				var copy = (Object)original.MemberwiseClone();
				copy.instanceId = ++lastId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var root = CopyTree(srcGo, map);
			root.name = srcGo.name + "(Clone)";
			foreach (var pair in map.ToArray()) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			var t = root.transform;
			if (parent) t.SetParent(parent, worldStays);
			if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
			root.Register();
			root.RefreshTree();
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform.GetType(), false) { tag = src.tag, layer = src.layer, isStatic = src.isStatic };
			go.activeSelf_ = src.activeSelf_;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components)
			{
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (var ch in src.transform.children)
			{
				var cg = CopyTree(ch.gameObject, map);
				cg.transform.parent_ = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static FieldInfo[] SerializedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var fs)) return fs;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || t.Assembly == typeof(Object).Assembly) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						list.Add(f);
			return fieldCache[type] = list.ToArray();
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).enabled_ = sb.enabled_;
			if (src is Transform st) { var dt = (Transform)dst; dt.localPosition_ = st.localPosition_; dt.localRotation_ = st.localRotation_; dt.localScale_ = st.localScale_; }
			foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a:
					var na = (Array)a.Clone();
					for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
					return na;
			}
			var type = v.GetType();
			if (type.IsPrimitive || type.IsEnum) return v;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(type);
				foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
				return nl;
			}
			// Core-library types other than primitives, strings, arrays and List<>, such as a
			// Dictionary, come back as the same reference, and so do classes not marked
			// [Serializable], so clone and source share them; Unity does not serialize such
			// fields, so its clone keeps its own initial value instead.
			if (depth > 7 || !type.IsSerializable || type.Assembly == typeof(object).Assembly) return v;
			var copy = type.IsValueType ? v : Activator.CreateInstance(type, true);
			if (copy == null) return v;
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
					f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
			return copy;
		}
	}
}
