// Stand-in for the Unity engine: Input (state set by the host program and the tests through the Set* methods).
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static string[] joysticks = new string[0];

		public static void SetKey(KeyCode key, bool pressed) { if (pressed) down.Add(key); else down.Remove(key); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void SetJoystickNames(params string[] names) { joysticks = names; }
		public static Vector3 mousePosition { get; set; }

		public static bool GetKey(KeyCode key) => down.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key) && !before.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !down.Contains(key) && before.Contains(key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
		// As the default input settings: the keys of "Horizontal" and "Vertical" give -1, 0 or 1; a set axis (a stick) counts when it is pushed further.
		public static float GetAxis(string axisName)
		{
			// An axis name that was never set and is neither "Horizontal" nor "Vertical" gives 0
			// in this stub, unlike Unity, which throws an ArgumentException for an axis that is
			// not set up.
			float v = axes.TryGetValue(axisName, out var set) ? set : 0f, keys = 0;
			if (axisName == "Horizontal") keys = Keys(KeyCode.D, KeyCode.RightArrow) - Keys(KeyCode.A, KeyCode.LeftArrow);
			else if (axisName == "Vertical") keys = Keys(KeyCode.W, KeyCode.UpArrow) - Keys(KeyCode.S, KeyCode.DownArrow);
			// The key value jumps straight to -1, 0 or 1 in this stub, whereas Unity's GetAxis
			// eases keyboard input toward that value over several frames.
			return System.Math.Abs(keys) > System.Math.Abs(v) ? keys : v;
		}
		static float Keys(KeyCode key, KeyCode alternative) => GetKey(key) || GetKey(alternative) ? 1 : 0;
		public static float GetAxisRaw(string axisName) { float v = GetAxis(axisName); return v > 0 ? 1 : v < 0 ? -1 : 0; }
		public static string[] GetJoystickNames() => (string[])joysticks.Clone();

		internal static void EndFrame() { before.Clear(); before.UnionWith(down); }
		internal static void Reset() { down.Clear(); before.Clear(); axes.Clear(); joysticks = new string[0]; mousePosition = Vector3.zero; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightCommand = 309, RightApple = 309, RightWindows = 312,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
		JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13,
		JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19
	}
}
