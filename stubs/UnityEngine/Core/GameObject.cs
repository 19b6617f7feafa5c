// Stand-in for the Unity engine: GameObject (components, activity, find, messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true, inScene, dontDestroy;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform), true) { }
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, Type transformType, bool register)
		{
			this.name = name;
			var t = (Transform)Activator.CreateInstance(transformType, true);
			t.gameObject = this;
			components.Add(t);
			Engine.objects.Add(this);
			if (register) inScene = true;
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws a
		/// UnityException when a tag not defined in the Tag Manager is set.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public bool CompareTag(string tag) => this.tag == tag;
		public bool activeSelf => activeSelf_;
		public bool activeInHierarchy => activeSelf_ && (transform.parent_ is null || transform.parent_.gameObject.activeInHierarchy);
		[Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }
		public void SetActive(bool value)
		{
			if (activeSelf_ == value || destroyed) return;
			activeSelf_ = value;
			RefreshTree();
		}

		internal void Register() { foreach (var g in Tree()) g.inScene = true; }
		internal void RefreshTree()
		{
			foreach (var c in components.ToArray()) c.Refresh();
			foreach (var ch in transform.children.ToArray()) ch.gameObject.RefreshTree();
		}
		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (var ch in transform.children.ToArray()) foreach (var g in ch.gameObject.Tree()) yield return g;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return type.IsInstanceOfType(transform) ? transform : transform.ReplaceWith(type);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && GetComponent(req) is null) AddComponent(req);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			c.Refresh();
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c) && Alive(c)) return c; return null; }
		public Component GetComponent(string type) { foreach (var c in components) if (Alive(c) && (c.GetType().Name == type || c.GetType().FullName == type)) return c; return null; }
		public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
		public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && Alive(c)).ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => InChildren(type, includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		public void GetComponentsInChildren<T>(List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>()); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => InChildren(type, includeInactive).ToArray();
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public Component GetComponentInParent(Type type) => InParent(type).FirstOrDefault();
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => InParent(typeof(T), includeInactive).Cast<T>().ToArray();
		public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => InParent(type, includeInactive).ToArray();

		IEnumerable<Component> InChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (var c in GetComponents(type)) yield return c;
			foreach (var ch in transform.children.ToArray()) foreach (var c in ch.gameObject.InChildren(type, includeInactive)) yield return c;
		}
		IEnumerable<Component> InParent(Type type, bool includeInactive = false)
		{
			for (var t = transform; t is not null; t = t.parent_)
				if (includeInactive || t.gameObject.activeInHierarchy) foreach (var c in t.gameObject.GetComponents(type)) yield return c;
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			var parts = name.TrimStart('/');
			int slash = parts.IndexOf('/');
			foreach (var go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (slash < 0) { if (go.name == parts) return go; continue; }
				if (go.transform.parent_ is not null && name.StartsWith("/")) continue;
				if (go.name != parts.Substring(0, slash)) continue;
				var t = go.transform.Find(parts.Substring(slash + 1));
				if (t && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		/// <summary>
		/// A tag that no object carries simply gives an empty array here, so FindWithTag gives
		/// null; Unity throws a UnityException instead when the tag is not defined in the Tag
		/// Manager.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Deliver(new[] { this }, methodName, value, options);
		public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => Deliver(Tree(), methodName, parameter, options);
		public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, object value) => SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			var up = new List<GameObject>();
			for (var t = transform; t is not null; t = t.parent_) up.Add(t.gameObject);
			Deliver(up, methodName, value, options);
		}

		static void Deliver(IEnumerable<GameObject> targets, string method, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var go in targets.ToArray())
			{
				if (!Alive(go) || !go.activeInHierarchy) continue;
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour mb && Alive(mb) && Engine.Invoke(mb, method, value, true)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError($"SendMessage {method} has no receiver!");
		}
	}
}
