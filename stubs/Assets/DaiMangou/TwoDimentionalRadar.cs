// Stand-in for DaiMangou 2D Radar: the radar's and blips' settings, its show/hide fade and bounce helpers, and screen-corner placement of the radar rectangle.
using System;
using UnityEngine;

namespace DaiMangou
{
	public enum RadarAction { Fade, Grow, Bounce, Off }
	public enum RadarPositioning { Free, Within_Boundaries }
	public enum SnapPosition { Upper_Left, Upper_Right, Lower_Left, Lower_Right, Center, Center_Left, Center_Right, Center_Top, Center_Bottom }

	[Serializable]
	public class TwoDimentionalRadar
	{
		public bool ShowRadar = true;
		public bool UseScreenRes;
		public bool RadarBlipsActive = true;
		public bool RadarCenterActive = true;
		public float ScaleFactor = 10f;
		public float ExtraDimention;
		public float RadarDiameter = 200f;
		public float CurrentDiameter;
		public float RadarWidth;
		public float RadarHeight;
		public float RadarZoom = 1f;
		public float playerBlipSize = 10f;
		public float rY;
		public float trackingVal;
		public RadarAction action = RadarAction.Off;
		public RadarPositioning radarPositioning = RadarPositioning.Within_Boundaries;
		public SnapPosition snapPosition = SnapPosition.Upper_Right;
		public string PlayerTag = "Player";
		public GameObject CenterObject;
		public Rect RadarRect;
		public Vector2 RadarCenter;
		public Vector2 pivotPointY;
		public Sprite RadarTexture;
		public Sprite OptionalTexture;
		public Sprite RadarCenterTexture;
		public GUIFade fade = new GUIFade();
		public Bouncer bounce = new Bouncer();
	}

	[Serializable]
	public class TwoDimentionalRadarBlips
	{
		public string Tag = "Untagged";
		public bool Active = true;
		public bool AlwaysShow;
		public Sprite icon;
		public float BlipSize = 10f;
		public Vector2[] HoldingPosition = new Vector2[0];
	}

	// Moves the GUI alpha toward shown (1) or hidden (0), two units per second.
	public class GUIFade
	{
		float alpha = 1f;

		public void FadeGUI(bool show)
		{
			alpha = Mathf.MoveTowards(alpha, show ? 1f : 0f, Time.deltaTime * 2f);
			Color c = GUI.color;
			c.a = alpha;
			GUI.color = c;
		}
	}

	// A damped spring: each call pulls the value toward target by step and overshoots a little before settling.
	public class Bouncer
	{
		float velocity;

		public float Bounce(float current, float target, float step, bool reset)
		{
			if (reset)
			{
				velocity = 0f;
				return current;
			}
			velocity = (velocity + (target - current) * step) * 0.8f;
			return current + velocity;
		}
	}

	public static class PublicVariables
	{
		public static class ScreenRect
		{
			static Rect At(float fx, float fy, float w, float h) => new Rect((Screen.width - w) * fx, (Screen.height - h) * fy, w, h);
			public static Rect ToUpperLeft(float w, float h) => At(0f, 0f, w, h);
			public static Rect ToUpperRight(float w, float h) => At(1f, 0f, w, h);
			public static Rect ToLowerLeft(float w, float h) => At(0f, 1f, w, h);
			public static Rect ToLowerRight(float w, float h) => At(1f, 1f, w, h);
			public static Rect ToCenter(float w, float h) => At(0.5f, 0.5f, w, h);
			public static Rect ToCenterLeft(float w, float h) => At(0f, 0.5f, w, h);
			public static Rect ToCenterRight(float w, float h) => At(1f, 0.5f, w, h);
			public static Rect ToCenterTop(float w, float h) => At(0.5f, 0f, w, h);
			public static Rect ToCenterBottom(float w, float h) => At(0.5f, 1f, w, h);
		}
	}
}
