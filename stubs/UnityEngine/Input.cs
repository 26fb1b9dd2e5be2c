// Stand-in for UnityEngine.Input and KeyCode (the Unity engine is not on this machine). The host
// sets the keys held this frame before the frame runs; GetKeyDown and GetKeyUp compare them with
// the frame before.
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

		/// <summary>For the host: the keys held during the coming frame.</summary>
		public static void SetKeys(params KeyCode[] held)
		{
			before = now;
			now = new HashSet<KeyCode>(held);
		}

		public static bool GetKey(KeyCode key) { return now.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !now.Contains(key) && before.Contains(key); }
	}
}
