// Stand-in for the Unity engine: UnityEvent and UnityAction, with the persistent calls a saved scene or prefab keeps (and the editor's UnityEventTools that adds them).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public enum PersistentListenerMode { Void, String }

	// A saved call: the target object and the name of its method, with the argument saved beside it. Instantiate carries it to a clone aimed at the clone's own object.
	[Serializable]
	public class PersistentCall
	{
		[SerializeField] internal Object m_Target;
		[SerializeField] internal string m_MethodName;
		[SerializeField] internal PersistentListenerMode m_Mode;
		[SerializeField] internal string m_StringArgument;

		internal void Invoke()
		{
			if (!m_Target) return;
			Type[] types = m_Mode == PersistentListenerMode.String ? new[] { typeof(string) } : Type.EmptyTypes;
			MethodInfo method = m_Target.GetType().GetMethod(m_MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
			if (method == null) return;
			method.Invoke(m_Target, m_Mode == PersistentListenerMode.String ? new object[] { m_StringArgument } : null);
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		public int GetPersistentEventCount() => m_PersistentCalls.Count;
		protected void InvokePersistent() { foreach (var p in m_PersistentCalls.ToArray()) p.Invoke(); }
		public override string ToString() => GetType().Name;
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke() { InvokePersistent(); foreach (var c in calls.ToArray()) c(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke(T0 arg0) { InvokePersistent(); foreach (var c in calls.ToArray()) c(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
		public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke(T0 arg0, T1 arg1) { InvokePersistent(); foreach (var c in calls.ToArray()) c(arg0, arg1); }
	}
}

namespace UnityEditor.Events
{
	using UnityEngine.Events;

	// What the inspector does when a call is picked for an event: the delegate's object (a scene or prefab object) and method are saved as a persistent call.
	public static class UnityEventTools
	{
		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => Add(unityEvent, call, PersistentListenerMode.Void, null);
		public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) => Add(unityEvent, call, PersistentListenerMode.Void, null);
		public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument) => Add(unityEvent, call, PersistentListenerMode.String, argument);

		static void Add(UnityEventBase unityEvent, System.Delegate call, PersistentListenerMode mode, string argument)
		{
			if (!(call.Target is UnityEngine.Object target))
				throw new System.ArgumentException("Could not register callback " + call.Method.Name + ": the target is not an Object");
			unityEvent.m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = call.Method.Name, m_Mode = mode, m_StringArgument = argument });
		}
	}
}
