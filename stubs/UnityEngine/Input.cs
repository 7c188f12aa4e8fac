// Stand-in for the Unity engine (UnityEngine): Input (mouse, keys, touches as the host sets them), Touch, Screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27, UpArrow = 273, DownArrow = 274 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		internal int fingerIdValue;
		internal Vector2 positionValue, deltaPositionValue;
		internal float deltaTimeValue;
		internal TouchPhase phaseValue;

		public int fingerId { get { return fingerIdValue; } }
		public Vector2 position { get { return positionValue; } }
		public Vector2 deltaPosition { get { return deltaPositionValue; } }
		public float deltaTime { get { return deltaTimeValue; } }
		public TouchPhase phase { get { return phaseValue; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 in this stub and never changed by any code shown, unlike Unity,
		/// which reports the current screen or window size.
		/// </summary>
		internal static int widthValue = 1280, heightValue = 720;
		public static int width { get { return widthValue; } }
		public static int height { get { return heightValue; } }
	}

	// The state that the host or a test sets; the down/up edges hold for the one frame after a change.
	public static class Input
	{
		internal static Vector3 mouse;
		internal static readonly bool[] buttons = new bool[3];
		static readonly bool[] buttonsLastFrame = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysLastFrame = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		internal static Touch[] touchList = new Touch[0];

		internal static void NewFrame()
		{
			for (int i = 0; i < 3; i++)
			{
				buttonsDown[i] = buttons[i] && !buttonsLastFrame[i];
				buttonsUp[i] = !buttons[i] && buttonsLastFrame[i];
				buttonsLastFrame[i] = buttons[i];
			}
			keysDown = new HashSet<KeyCode>(keys);
			keysDown.ExceptWith(keysLastFrame);
			keysLastFrame = new HashSet<KeyCode>(keys);
		}

		internal static void Reset()
		{
			mouse = Vector3.zero;
			for (int i = 0; i < 3; i++) buttons[i] = buttonsLastFrame[i] = buttonsDown[i] = buttonsUp[i] = false;
			keys.Clear();
			keysLastFrame.Clear();
			keysDown.Clear();
			touchList = new Touch[0];
			multiTouchEnabled = false;
		}

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
		public static bool GetMouseButtonUp(int button) { return buttonsUp[button]; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		public static bool multiTouchEnabled { get; set; } // false: the desktop player has no multi-touch screen
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
	}
}
