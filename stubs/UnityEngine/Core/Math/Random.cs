// Stand-in for the Unity engine: Random.
namespace UnityEngine
{
	public static partial class Random
	{
		static System.Random rng = new System.Random();
		static int _seed;
		public static int seed { get => _seed; set => InitState(value); }
		public static void InitState(int s) { _seed = s; rng = new System.Random(s); }
		public static float value => (float)rng.NextDouble();
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
		public static Vector3 onUnitSphere { get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1 || v.sqrMagnitude < 1e-4f); return v.normalized; } }
		public static Vector3 insideUnitSphere { get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1); return v; } }
		public static Vector2 insideUnitCircle { get { Vector2 v; do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1); return v; } }
		public static Quaternion rotation => Quaternion.Normalize(new Quaternion(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)));
		/// <summary>
		/// Red, green and blue are each drawn directly in 0 to 1 here, whereas Unity draws a hue,
		/// saturation and value and converts them to RGB; alpha is 1 in both.
		/// </summary>
		public static Color ColorHSV() => new Color(value, value, value, 1);
	}
}
