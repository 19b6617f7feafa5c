// Stand-in for Energy Bar Toolkit (Mad Pixel Machine): the bar's value range, its renderers' settings with the smooth-change effect, and the screen-space follower.
using System.Collections.Generic;
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	int current;
	public int valueMin = 0;
	public int valueMax = 100;

	public int valueCurrent
	{
		get => Mathf.Clamp(current, valueMin, Mathf.Max(valueMin, valueMax));
		set => current = value;
	}

	public float ValueF => valueMax > valueMin ? (valueCurrent - valueMin) / (float)(valueMax - valueMin) : 0f;
}

public class EnergyBarBase : MonoBehaviour
{
	public enum SmoothDirection { Both, OnlyWhenDecreasing, OnlyWhenIncreasing }

	public class Notify
	{
		public MonoBehaviour receiver;
		public string methodName;
	}

	public string labelFormat = "{cur}/{max}";
	public bool effectSmoothChange;
	public float effectSmoothChangeSpeed = 0.5f;
	public SmoothDirection effectSmoothChangeDirection = SmoothDirection.Both;
	public Notify effectSmoothChangeFinishedNotify = new Notify();
	float displayValue;

	void Update()
	{
		EnergyBar bar = GetComponent<EnergyBar>();
		if (bar == null) return;
		float target = bar.ValueF;
		bool smooth = effectSmoothChange && target != displayValue
			&& (effectSmoothChangeDirection == SmoothDirection.Both
				|| (effectSmoothChangeDirection == SmoothDirection.OnlyWhenIncreasing) == (target > displayValue));
		if (!smooth)
		{
			displayValue = target;
			return;
		}
		displayValue = Mathf.MoveTowards(displayValue, target, Time.deltaTime * effectSmoothChangeSpeed);
		if (displayValue != target) return;
		Notify n = effectSmoothChangeFinishedNotify;
		if (n.receiver != null && !string.IsNullOrEmpty(n.methodName)) n.receiver.SendMessage(n.methodName, this, SendMessageOptions.DontRequireReceiver);
	}
}

namespace EnergyBarToolkit
{
	public class EnergyBarRenderer : EnergyBarBase
	{
		public bool labelEnabled = true;
	}

	public class SpriteTex
	{
		public Sprite sprite;
	}

	public class FilledRendererUGUI : EnergyBarBase
	{
		public Sprite spriteBar;
		public Color spriteBarColor = Color.white;
		public List<SpriteTex> spritesBackground = new List<SpriteTex> { new SpriteTex() };
	}

	public class EnergyBarFollowObject : MonoBehaviour
	{
		public GameObject followObject;
		public Camera renderCamera;

		void Update()
		{
			if (followObject != null && renderCamera != null)
				transform.position = ToScreen(renderCamera, followObject.transform.position);
		}

		// Perspective projection of a world point to screen pixels (z = depth in front of the camera).
		static Vector3 ToScreen(Camera cam, Vector3 world)
		{
			// Always projects as a perspective camera, even when cam.orthographic is set, unlike
			// Unity's Camera.WorldToScreenPoint; the aspect comes from the camera's pixel rect (w
			// / h), and a depth within 1e-5 of zero is replaced by 1e-5 so the divisions stay
			// finite.
			Vector3 p = Quaternion.Inverse(cam.transform.rotation) * (world - cam.transform.position);
			float t = Mathf.Tan(cam.fieldOfView * Mathf.Deg2Rad / 2f), w = Screen.width * cam.rect.width, h = Screen.height * cam.rect.height;
			float z = Mathf.Abs(p.z) < 1e-5f ? 1e-5f : p.z;
			return new Vector3(cam.rect.x * Screen.width + (p.x / (z * t * w / h) + 1f) / 2f * w, cam.rect.y * Screen.height + (p.y / (z * t) + 1f) / 2f * h, p.z);
		}
	}
}
