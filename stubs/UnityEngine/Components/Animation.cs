// Stand-in for the Unity engine (animation): Animator parameters and layer weights, legacy Animation clips timed against Time.time, and the state-machine behaviour base; no pose is computed.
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
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<int, float> weights = new Dictionary<int, float>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public Avatar avatar { get; set; }
		public float speed { get; set; } = 1;
		public bool isInitialized => gameObject != null && gameObject.activeInHierarchy;
		public int layerCount { get; set; } = 1;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public void SetLayerWeight(int layerIndex, float weight) { if (layerIndex > 0 && layerIndex < layerCount) weights[layerIndex] = weight; }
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
