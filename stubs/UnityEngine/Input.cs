// Stand-in for the engine's Input, written from its callers: keys and mouse buttons are those a run presses and
// releases (PressKey, ReleaseKey), read as the engine reads its input at a frame's start: down in the frame after the
// press, held until the release, up in the frame after the release. The mouse is where a run puts it
// (SetMousePosition), and an axis reads what a run sets it to (SetAxis: "Mouse X", "Mouse Y", the wheel's "Mouse
// ScrollWheel"); named buttons read nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		// The frame each key went down in, and the frame it went up in once released.
		private static readonly Dictionary<KeyCode, int> s_DownFrame = new Dictionary<KeyCode, int>();
		private static readonly Dictionary<KeyCode, int> s_UpFrame = new Dictionary<KeyCode, int>();
		private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		private static Vector3 s_MousePosition;

		// Part of the stand-in with no engine counterpart: a run presses a key or mouse button (KeyCode.Mouse0 on).
		public static void PressKey(KeyCode key)
		{
			s_DownFrame[key] = Time.frameCount + 1;
			s_UpFrame.Remove(key);
		}

		// Part of the stand-in with no engine counterpart: a run releases a key it pressed.
		public static void ReleaseKey(KeyCode key)
		{
			if (s_DownFrame.ContainsKey(key))
			{
				s_UpFrame[key] = Time.frameCount + 1;
			}
		}

		// Part of the stand-in with no engine counterpart: a run moves the mouse to a point of the screen (pixels, from
		// its bottom left corner).
		public static void SetMousePosition(Vector3 position)
		{
			s_MousePosition = position;
		}

		// Part of the stand-in with no engine counterpart: a run sets an axis (the mouse's movement in a frame, "Mouse X"
		// and "Mouse Y", or its wheel's turn, "Mouse ScrollWheel"), read until it is set again.
		public static void SetAxis(string axisName, float value)
		{
			s_Axes[axisName] = value;
		}

		public static Vector3 mousePosition
		{
			get { return s_MousePosition; }
		}

		public static Vector2 mouseScrollDelta
		{
			get { return Vector2.zero; }
		}

		public static bool mousePresent
		{
			get { return false; }
		}

		public static bool anyKey
		{
			get
			{
				foreach (KeyCode key in s_DownFrame.Keys)
				{
					if (GetKey(key))
					{
						return true;
					}
				}
				return false;
			}
		}

		public static bool anyKeyDown
		{
			get { return s_DownFrame.ContainsValue(Time.frameCount); }
		}

		public static string inputString
		{
			get { return ""; }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static bool GetKey(KeyCode key)
		{
			int down;
			int up;
			return s_DownFrame.TryGetValue(key, out down) && down <= Time.frameCount && !(s_UpFrame.TryGetValue(key, out up) && up <= Time.frameCount);
		}

		public static bool GetKey(string name) { return false; }

		public static bool GetKeyDown(KeyCode key)
		{
			int down;
			return s_DownFrame.TryGetValue(key, out down) && down == Time.frameCount;
		}

		public static bool GetKeyDown(string name) { return false; }

		public static bool GetKeyUp(KeyCode key)
		{
			int up;
			return s_UpFrame.TryGetValue(key, out up) && up == Time.frameCount;
		}

		public static bool GetKeyUp(string name) { return false; }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }

		public static float GetAxis(string axisName)
		{
			float value;
			return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
	}
}
