// Stand-in for the Unity engine (animation): Animator parameters, layer weights and the states of its controller, legacy Animation clips timed against Time.time, and the state-machine behaviour base; no pose is computed.
// The controller's states are given by whoever builds the object: animator.AddState(layer, name, parameter, length, behaviours…) adds a state
// of that layer, entered while the bool parameter is true and left when it turns false (the first such state of the layer in the order added
// wins). Each Animator runs its own copies of the behaviours: OnStateEnter when the state is entered, OnStateUpdate on every later frame
// while it runs, OnStateExit when it is left, after the frame's Updates; stateInfo.length is the state's length in seconds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object { }
	public class Avatar : Object { }
	public struct AnimatorStateInfo
	{
		public float length { get; set; }
	}
	public class Animator : Behaviour
	{
		class State { internal int layer; internal string name, parameter; internal float length; internal StateMachineBehaviour[] behaviours; }
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<int, float> weights = new Dictionary<int, float>();
		// The controller's states are shared by the clones of an object; the running state of each layer and the behaviours' copies are its own.
		List<State> states = new List<State>();
		readonly Dictionary<int, State> running = new Dictionary<int, State>();
		readonly Dictionary<State, StateMachineBehaviour[]> copies = new Dictionary<State, StateMachineBehaviour[]>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public Avatar avatar { get; set; }
		public float speed { get; set; } = 1;
		public bool isInitialized => gameObject != null && gameObject.activeInHierarchy;
		public int layerCount { get; set; } = 1;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public void SetLayerWeight(int layerIndex, float weight) { if (layerIndex > 0 && layerIndex < layerCount) weights[layerIndex] = weight; }

		public void AddState(int layer, string name, string parameter, float length, params StateMachineBehaviour[] behaviours)
		{
			states.Add(new State { layer = layer, name = name, parameter = parameter, length = length, behaviours = behaviours });
			layerCount = Math.Max(layerCount, layer + 1);
		}

		// The frame loop's animation update.
		internal static void StepAll()
		{
			foreach (var a in FindObjectsOfType<Animator>()) if (a.enabled && a.states.Count > 0) a.Step();
		}
		void Step()
		{
			for (int layer = 0; layer < layerCount; layer++)
			{
				var next = states.Find(s => s.layer == layer && GetBool(s.parameter));
				running.TryGetValue(layer, out var now);
				if (now == next) { if (now != null) Run(now, layer, (b, info) => b.OnStateUpdate(this, info, layer)); continue; }
				if (now != null) { running.Remove(layer); Run(now, layer, (b, info) => b.OnStateExit(this, info, layer)); }
				if (next != null) { running[layer] = next; Run(next, layer, (b, info) => b.OnStateEnter(this, info, layer)); }
			}
		}
		void Run(State state, int layer, Action<StateMachineBehaviour, AnimatorStateInfo> call)
		{
			if (!copies.TryGetValue(state, out var own)) copies[state] = own = Array.ConvertAll(state.behaviours, b => Instantiate(b));
			foreach (var b in own)
			{
				try { call(b, new AnimatorStateInfo { length = state.length }); }
				catch (Exception e) { Debug.LogException(e, this); }
			}
		}
	}
	public abstract class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}
	public class AnimationState
	{
		float at, setAt;
		internal bool playing;
		internal string name;
		internal AnimationClip clip;
		public float length => clip != null ? clip.length : 0;
		public float speed { get => sp; set { at = time; setAt = Time.time; sp = value; } }
		float sp = 1;
		public static implicit operator bool(AnimationState state) => state != null;
		public float time { get => playing ? at + (Time.time - setAt) * sp : at; set { at = value; setAt = Time.time; } }
		internal bool Running => playing && (sp >= 0 ? time < length : time > 0);
	}
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip { get; set; }
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out var s))
					states[name] = s = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : null };
				return s;
			}
		}
		public bool Play() => clip != null && Play(clip.name);
		public bool Play(string name)
		{
			var s = this[name];
			foreach (var o in states.Values) if (o != s) o.playing = false;
			float t = s.time;
			if (!s.Running) t = s.speed >= 0 ? (t >= s.length ? 0 : t) : (t <= 0 ? s.length : t);
			s.playing = true; s.time = t;
			return true;
		}
		public void Stop() { foreach (var s in states.Values) { s.playing = false; s.time = 0; } }
		public bool IsPlaying(string name) => states.TryGetValue(name, out var s) && s.Running;
	}
}
