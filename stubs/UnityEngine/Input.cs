// Stand-in for UnityEngine.Input, KeyCode and Mathf (the Unity engine is not on this machine).
// The host sets the keys held and the mouse this frame before the frame runs; GetKeyDown and
// GetKeyUp compare them with the frame before. The project's virtual buttons "A" and "B" are the
// Z and X keys (no joystick is connected).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Return = 13, Space = 32,
		A = 97, C = 99, D = 100, E = 101, F = 102, G = 103, Q = 113, R = 114, S = 115, W = 119, X = 120, Z = 122,
		KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287,
	}

	public static class Input
	{
		static HashSet<KeyCode> now = new HashSet<KeyCode>();
		static HashSet<KeyCode> before = new HashSet<KeyCode>();
		static bool mouseNow;
		static bool mouseBefore;
		static readonly Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode> { { "A", KeyCode.Z }, { "B", KeyCode.X } };

		/// <summary>Pixels from the bottom left of the screen.</summary>
		public static Vector3 mousePosition { get; private set; }

		/// <summary>For the host: the keys held during the coming frame.</summary>
		public static void SetKeys(params KeyCode[] held)
		{
			before = now;
			now = new HashSet<KeyCode>(held);
			mouseBefore = mouseNow;
			mouseNow = false;
		}

		/// <summary>For the host: the left mouse button is down during the coming frame, at (x,y) from the bottom left.</summary>
		public static void SetMouse(float x, float y)
		{
			mouseNow = true;
			mousePosition = new Vector3(x, y, 0);
		}

		public static bool GetMouseButton(int button) { return button == 0 && mouseNow; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseNow && !mouseBefore; }

		public static bool GetButton(string name) { return GetKey(buttons[name]); }
		public static bool GetButtonDown(string name) { return GetKeyDown(buttons[name]); }
		public static bool GetButtonUp(string name) { return GetKeyUp(buttons[name]); }

		public static bool GetKey(KeyCode key) { return now.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !now.Contains(key) && before.Contains(key); }
	}
}

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;

		public static float Sin(float f) { return (float)System.Math.Sin(f); }

		/// <summary>t wrapped into 0..length.</summary>
		public static float Repeat(float t, float length)
		{
			return t - (float)System.Math.Floor(t / length) * length;
		}
	}
}
