// Stand-in for the Unity engine: the frame loop and the hooks the host program drives it through.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Frame passes this fixed step to Time.BeginFrame on each call, whereas Unity measures the
		/// real time between frames.
		/// </summary>
		public static float DeltaTime = 1f / 60f;
		public static Action BeforeGUI, AfterGUI;
		public static Action<int> SceneLoaderByIndex;
		public static Action<string> SceneLoaderByName;
		public static List<string> SceneNames = new List<string>();
		public static bool QuitRequested;
		public static bool LogToConsole = true;
		public static event Action<string, LogType> Logged;

		internal const int FixedPhase = 0, UpdatePhase = 1, EndPhase = 2;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		static object pendingScene;
		internal static AsyncOperation pendingLoad;
		static float fixedAccumulator;

		internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

		internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => g.inScene && !g.destroyed).ToArray();
		internal static void RaiseLogged(string message, LogType type) => Logged?.Invoke(message, type);

		public static void Frame()
		{
			Time.BeginFrame(DeltaTime);
			Broadcast(b => !b.started, b => { b.started = true; Invoke(b, "Start", null, false); });
			fixedAccumulator += Time.deltaTime;
			float dt = Time.deltaTime;
			while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Broadcast(b => b.started, b => Invoke(b, "FixedUpdate", null, false));
				Physics.Step();
				Time.inFixed = false;
				ResumeCoroutines(FixedPhase);
			}
			Broadcast(b => b.started, b => Invoke(b, "Update", null, false));
			ResumeCoroutines(UpdatePhase);
			RunInvokes();
			Animator.StepAll();
			Broadcast(b => b.started, b => Invoke(b, "LateUpdate", null, false));
			GUI.BeginFrame();
			BeforeGUI?.Invoke();
			// OnGUI runs once a frame here, whereas Unity calls it at least for a layout and a
			// repaint event, and again for each input event.
			Broadcast(b => true, b => Invoke(b, "OnGUI", null, false));
			AfterGUI?.Invoke();
			ResumeCoroutines(EndPhase);
			foreach (var d in destroys.ToArray()) if (d.due <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
			if (pendingScene != null) LoadPendingScene();
			Input.EndFrame();
		}

		public static void Reset()
		{
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			pendingScene = null; pendingLoad = null; QuitRequested = false; fixedAccumulator = 0;
			Time.Reset(); Input.Reset(); GUI.Reset(); Resources.Reset(); Physics.Reset();
			Application.isLoadingLevel = false; Application.loadedLevel = 0; Application.loadedLevelName = SceneNames.FirstOrDefault() ?? "";
		}

		static void Broadcast(Func<MonoBehaviour, bool> filter, Action<MonoBehaviour> act)
		{
			foreach (var b in behaviours.ToArray()) if (b.live && !b.destroyed && filter(b)) act(b);
		}

		static void ResumeCoroutines(int phase)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!Object.Alive(c.owner) || !c.owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
				if (phase == UpdatePhase && c.lastFrame == Time.frameCount && !(c.wait is Coroutine)) continue;
				if (c.Ready(phase)) c.Step();
			}
		}

		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.due > Time.time) continue;
				if (!Object.Alive(i.owner)) { invokes.Remove(i); continue; }
				if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
				if (FindMethod(i.owner.GetType(), i.method, 0) == null) Debug.LogError($"Trying to Invoke method: {i.owner.GetType().Name}.{i.method} couldn't be called.");
				else Invoke(i.owner, i.method, null, false);
			}
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out var m)) return m;
			MethodInfo best = null;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && best == null; t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
					int n = mi.GetParameters().Length;
					if (n == argc) { best = mi; break; }
					if (n <= 1 && best == null) best = mi;
				}
			return methods[(type, name, argc)] = best;
		}

		internal static bool Invoke(MonoBehaviour target, string name, object arg, bool withArg)
		{
			var m = FindMethod(target.GetType(), name, withArg && arg != null ? 1 : 0);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				var pt = ps[0].ParameterType;
				object a = arg;
				if (a != null && !pt.IsInstanceOfType(a))
				{
					try { a = Convert.ChangeType(a, pt); }
					catch { Debug.LogError($"Failed to call function {name} of class {target.GetType().Name}: wrong argument type {arg.GetType().Name}"); return true; }
				}
				args = new[] { a ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				var r = m.Invoke(target, args);
				if (r is IEnumerator e && Object.Alive(target) && target.gameObject.activeInHierarchy) target.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); }
			return true;
		}

		internal static void QueueDestroy(Object obj, float delay) => destroys.Add((obj, Time.time + Math.Max(0, delay)));

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			if (obj is GameObject go)
			{
				foreach (var ch in go.transform.children.ToArray()) DestroyNow(ch.gameObject);
				foreach (var c in go.components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
				go.transform.parent_?.children.Remove(go.transform);
				go.destroyed = true;
				go.transform.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component comp) DestroyComponent(comp);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.live) { mb.live = false; Invoke(mb, "OnDisable", null, false); }
				mb.StopAllCoroutines();
				if (mb.awoken) Invoke(mb, "OnDestroy", null, false);
				invokes.RemoveAll(i => i.owner == mb);
				behaviours.Remove(mb);
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		internal static void RequestScene(object scene) { pendingScene = scene; Application.isLoadingLevel = true; }

		static void LoadPendingScene()
		{
			var scene = pendingScene;
			pendingScene = null;
			foreach (var g in SceneObjects()) if (g.transform.parent_ is null && !g.dontDestroy) DestroyNow(g);
			int index = scene is int i ? i : SceneNames.IndexOf((string)scene);
			string name = scene as string ?? (index >= 0 && index < SceneNames.Count ? SceneNames[index] : "");
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			if (scene is string s && SceneLoaderByName != null) SceneLoaderByName(s);
			else SceneLoaderByIndex?.Invoke(index);
			Application.isLoadingLevel = false;
			if (pendingLoad != null) { pendingLoad.isDone = true; pendingLoad = null; }
			Broadcast(b => true, b => Invoke(b, "OnLevelWasLoaded", index, true));
		}

		internal static void Quit()
		{
			// A Unity player shuts down on Quit; here Frame keeps running, and only this flag and
			// the OnApplicationQuit calls tell the host to stop.
			QuitRequested = true;
			Broadcast(b => true, b => Invoke(b, "OnApplicationQuit", null, false));
		}
	}
}
