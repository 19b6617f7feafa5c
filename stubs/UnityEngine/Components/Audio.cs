// Stand-in for the Unity engine (audio): sources, clips, listener and mixer; nothing is heard, a source counts as playing until its clip's length has elapsed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool playing;
		float started, oneShotEnd = float.MinValue;
		public AudioClip clip { get; set; }
		/// <summary>
		/// Not clamped here, where Unity keeps an AudioSource's volume between 0 and 1.
		/// </summary>
		public float volume { get; set; } = 1;
		public bool isPlaying => (playing && clip != null && Time.time - started < clip.length) || Time.time < oneShotEnd;
		public void Play() { playing = true; started = Time.time; }
		public void Stop() { playing = false; oneShotEnd = float.MinValue; }
		public void PlayOneShot(AudioClip clip) { if (clip != null) oneShotEnd = Math.Max(oneShotEnd, Time.time + clip.length); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1);
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var s = go.AddComponent<AudioSource>();
			s.clip = clip; s.volume = volume; s.Play();
			Destroy(go, clip.length);
		}
	}
	public class AudioClip : Object
	{
		float[] data = new float[0];
		int samples, channels, frequency;
		public float length => frequency > 0 ? (float)samples / frequency : 0;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
		public bool SetData(float[] values, int offsetSamples)
		{
			for (int i = 0; i < values.Length; i++) data[(offsetSamples * channels + i) % data.Length] = values[i];
			return true;
		}
	}
	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}
}
namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> exposed = new Dictionary<string, float>();
		/// <summary>
		/// Any name is accepted and stored here, where Unity's AudioMixer.SetFloat returns false
		/// for a parameter that is not exposed.
		/// </summary>
		public bool SetFloat(string name, float value) { exposed[name] = value; return true; }
		public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);
	}
}
