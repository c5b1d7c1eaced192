// Stand-in for Unity's UnityEngine (not the real engine): Input (set by the host each frame), KeyCode, Screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27, Space = 32 }

	public static class Screen
	{
		/// <summary>
		/// The sizes are fixed here; Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 688; } }
		public static int height { get { return 375; } }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> sAxes = new Dictionary<string, float>();
		internal static bool sClicked;
		internal static Vector2 sClickGui;   // this frame's click, GUI coordinates (origin top left)

		public static Vector3 mousePosition { get; private set; }
		public static bool GetKeyDown(KeyCode aKey) { return sKeysDown.Contains(aKey); }
		public static float GetAxis(string aAxis) { float v; return sAxes.TryGetValue(aAxis, out v) ? v : 0f; }
		/// <summary>
		/// Only "Jump", tied to Space, exists here; Unity maps button names through its input
		/// settings.
		/// </summary>
		public static bool GetButtonDown(string aButton) { return aButton == "Jump" && sKeysDown.Contains(KeyCode.Space); }
		public static bool GetMouseButtonUp(int aButton) { return aButton == 0 && sClicked; }

		public static void HostPressKey(KeyCode aKey) { sKeysDown.Add(aKey); }
		public static void HostSetAxis(string aAxis, float aValue) { sAxes[aAxis] = aValue; }
		public static void HostClick(float aGuiX, float aGuiY)
		{
			sClicked = true;
			sClickGui = new Vector2(aGuiX, aGuiY);
			mousePosition = new Vector3(aGuiX, Screen.height - aGuiY, 0f);
		}

		internal static void EndFrame()
		{
			sKeysDown.Clear();
			sClicked = false;
		}

		internal static void Reset()
		{
			EndFrame();
			sAxes.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
