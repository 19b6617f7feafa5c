// Stand-in for the Unity engine: Time (advanced by Engine.Frame by a fixed step).
namespace UnityEngine
{
	public static partial class Time
	{
		static float _deltaTime, _unscaledDeltaTime;
		internal static bool inFixed;
		public static float time { get; private set; }
		public static float deltaTime => inFixed ? fixedDeltaTime : _deltaTime;
		public static float unscaledDeltaTime => _unscaledDeltaTime;
		public static float unscaledTime { get; private set; }
		public static float smoothDeltaTime => _deltaTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime => time;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Sums the steps passed to BeginFrame rather than wall-clock time as in Unity, so it
		/// stands still between frames.
		/// </summary>
		public static float realtimeSinceStartup => unscaledTime;
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			_unscaledDeltaTime = dt;
			_deltaTime = dt * timeScale;
			unscaledTime += dt;
			time += _deltaTime;
			timeSinceLevelLoad += _deltaTime;
		}
		internal static void Reset()
		{
			time = unscaledTime = timeSinceLevelLoad = _deltaTime = _unscaledDeltaTime = 0;
			frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; inFixed = false;
		}
	}
}
