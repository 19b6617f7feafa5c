// Stand-in for the Unity engine: core object model skeleton.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Object { public string name { get; set; } }
	public partial class Component : Object { public GameObject gameObject { get; internal set; } public Transform transform => gameObject?.transform; }
	public partial class Behaviour : Component { public bool enabled { get; set; } = true; }
	public partial class MonoBehaviour : Behaviour { }
	public sealed partial class GameObject : Object { public Transform transform { get; internal set; } }
	public partial class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		public IEnumerator GetEnumerator() => children.GetEnumerator();
	}
	public partial struct Vector2 { public float x, y; }
	public partial struct Vector3 { public float x, y, z; }
	public partial struct Vector4 { public float x, y, z, w; }
	public partial struct Quaternion { public float x, y, z, w; }
	public partial struct Color { public float r, g, b, a; }
	public partial struct Color32 { public byte r, g, b, a; }
	public partial struct Rect { }
	public partial struct Bounds { }
	public static partial class Mathf { }
	public static partial class Debug { }
	public static partial class Time { }
	public static partial class Application { }
	public static partial class Screen { }
	public static partial class Input { }
	public enum KeyCode { None }
}
