// Stand-in for the Unity engine (rendering): renderers, materials, shaders, textures, sprites, lights, cameras and the render/quality settings; nothing is drawn, values are held and given back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats = new Material[1];
		public bool enabled { get; set; } = true;
		Material Own(int i)
		{
			if (mats[i] == null || mats[i].owner != this) mats[i] = mats[i] == null ? new Material((Shader)null) { owner = this } : new Material(mats[i]) { owner = this };
			return mats[i];
		}
		public Material sharedMaterial { get => mats.Length > 0 ? mats[0] : null; set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
		public Material material { get { if (mats.Length == 0) mats = new Material[1]; return Own(0); } set => sharedMaterial = value; }
		public Material[] materials
		{
			get { for (int i = 0; i < mats.Length; i++) Own(i); return (Material[])mats.Clone(); }
			set => mats = (Material[])(value ?? new Material[0]).Clone();
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = new Color(1, 1, 1, 1);
	}
	public class LineRenderer : Renderer
	{
		List<Vector3> points = new List<Vector3>();
		float startWidth = 1, endWidth = 1;
		public void SetPosition(int index, Vector3 position)
		{
			while (points.Count <= index) points.Add(Vector3.zero);
			points[index] = position;
		}
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}
	public class Projector : Behaviour
	{
		public Material material { get; set; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		internal Renderer owner;
		Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name; renderQueue = source.renderQueue;
			foreach (var kv in source.props) props[kv.Key] = kv.Value;
		}
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		T Get<T>(string key) => props.TryGetValue(key, out var v) && v is T t ? t : default;
		public void SetColor(string name, Color value) => props["c" + name] = value;
		public Color GetColor(string name) => Get<Color>("c" + name);
		public void SetFloat(string name, float value) => props["f" + name] = value;
		public float GetFloat(string name) => Get<float>("f" + name);
		public void SetVector(string name, Vector4 value) => props["v" + name] = value;
		public void SetTexture(string name, Texture value) => props["t" + name] = value;
		Texture GetTexture(string name) => Get<Texture>("t" + name);
		public void SetTextureOffset(string name, Vector2 value) => props["o" + name] = value;
		Vector2 GetTextureOffset(string name) => Get<Vector2>("o" + name);
		public void SetTextureScale(string name, Vector2 value) => props["s" + name] = value;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
	}
	public class Shader : Object
	{
		/// <summary>
		/// Always gives a new shader of that name here, where Unity's Shader.Find gives null when
		/// no shader of that name exists.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
		/// <summary>
		/// Always true here, where Unity reports whether the shader can run on the current graphics
		/// card.
		/// </summary>
		public bool isSupported => true;
	}

	public enum TextureFormat { RGBA32 = 4 }
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		Color[] pixels;
		Texture2D() : this(0, 0) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) : this(width, height) { }
		/// <summary>
		/// The bytes are always read as four per pixel in RGBA order, and an array that is too
		/// short or too long is copied only as far as it fits, where Unity throws when the array is
		/// too small for the texture.
		/// </summary>
		public void LoadRawTextureData(byte[] data)
		{
			for (int i = 0; i < Math.Min(pixels.Length, data.Length / 4); i++) pixels[i] = new Color(data[i * 4] / 255f, data[i * 4 + 1] / 255f, data[i * 4 + 2] / 255f, data[i * 4 + 3] / 255f);
		}
		/// <summary>
		/// Empty here, because pixels loaded by LoadRawTextureData are already kept and nothing is
		/// uploaded.
		/// </summary>
		public void Apply() { }
	}
	public class RenderTexture : Texture { }
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
	}

	public enum LightShadows { None, Hard, Soft }
	public class Light : Behaviour
	{
		public Color color { get; set; } = new Color(1, 1, 1, 1);
		public float intensity { get; set; } = 1;
		public float range { get; set; } = 10;
		public LightShadows shadows { get; set; }
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (var c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		public float fieldOfView { get; set; } = 60;
		public float orthographicSize { get; set; } = 5;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		int pixelWidth => Math.Max(1, (int)(Screen.width * rect.width));
		int pixelHeight => Math.Max(1, (int)(Screen.height * rect.height));
		float aspect => (float)pixelWidth / pixelHeight;
		/// <summary>
		/// Always uses the perspective projection from fieldOfView, and orthographicSize is never
		/// read, where Unity uses orthographicSize for an orthographic camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float vx = (p.x - rect.x * Screen.width) / pixelWidth * 2 - 1, vy = (p.y - rect.y * Screen.height) / pixelHeight * 2 - 1;
			float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return transform.position + transform.rotation * new Vector3(vx * t * aspect * p.z, vy * t * p.z, p.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			var near = ScreenToWorldPoint(new Vector3(p.x, p.y, 0.3f));
			return new Ray(near, ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - transform.position);
		}
	}

	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }
	public static class RenderSettings
	{
		public static Color ambientSkyColor { get; set; }
		public static Color ambientEquatorColor { get; set; }
		public static Color ambientGroundColor { get; set; }
	}
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }
	public static class QualitySettings
	{
		static int level = 5;
		public static string[] names { get; } = Enum.GetNames(typeof(QualityLevel));
		public static QualityLevel currentLevel { get => (QualityLevel)level; set => level = (int)value; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Math.Clamp(index, 0, names.Length - 1);
		public static float shadowDistance { get; set; } = 150;
	}
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}
	public static class Gizmos
	{
		public static Color color { get; set; } = new Color(1, 1, 1, 1);
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
