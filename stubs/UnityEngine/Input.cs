// Stands in for UnityEngine.Input: touches, keys and the mouse, which the host sets for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		static Touch[] touchList = new Touch[0];
		static List<KeyCode> keys = new List<KeyCode>();
		static float mouseX;
		static bool mouseButton0;

		public static int touchCount
		{
			get { return touchList.Length; }
		}

		public static Touch[] touches
		{
			get { return touchList; }
		}

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static float GetAxis(string axisName)
		{
			return axisName == "Mouse X" ? mouseX : 0f;
		}

		public static bool GetMouseButton(int button)
		{
			// Only button 0 can read as pressed in this stub; Unity also reports buttons 1 and 2.
			return button == 0 && mouseButton0;
		}

		// The host's input, for the next frame only
		public static void SetTouch(TouchPhase phase, Vector2 position)
		{
			Touch touch = new Touch();
			touch.phase = phase;
			touch.position = position;
			touchList = new Touch[] { touch };
		}

		public static void SetMouse(float mouseX, bool button0)
		{
			Input.mouseX = mouseX;
			mouseButton0 = button0;
		}

		public static void SetKey(KeyCode key)
		{
			keys.Add(key);
		}

		internal static void Clear()
		{
			touchList = new Touch[0];
			keys.Clear();
			mouseX = 0f;
			mouseButton0 = false;
		}
	}
}
