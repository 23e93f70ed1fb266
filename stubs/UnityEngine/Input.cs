// Stand-in for UnityEngine's Input (axes, buttons, keys, mouse, touches): the Player sets the state;
// held axes and buttons stay until changed, a "down" lasts the frame of the press. From the documented API.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Mouse0 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		static readonly List<Touch> touchList = new List<Touch>();
		public static Vector3 mousePosition;
		internal static bool padUsed;

		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void Press(string name) { held.Add(name); down.Add(name); }
		public static void Release(string name) { held.Remove(name); }
		// A touch for this frame; a finger that moved keeps its last position as the origin of deltaPosition.
		public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position)
		{
			int index = touchList.FindIndex(t => t.fingerId == fingerId);
			Vector2 delta = index < 0 ? Vector2.zero : position - touchList[index].position;
			Touch touch = new Touch { fingerId = fingerId, phase = phase, position = position, deltaPosition = delta };
			if (index < 0) touchList.Add(touch); else touchList[index] = touch;
		}

		public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Touch[] touches { get { return touchList.ToArray(); } }

		internal static void EndFrame()
		{
			down.Clear();
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touchList.Count; i++)
			{
				Touch t = touchList[i];
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				touchList[i] = t;
			}
		}

		internal static void Reset()
		{
			axes.Clear(); held.Clear(); down.Clear(); touchList.Clear();
			mousePosition = Vector3.zero;
			padUsed = false;
			GUI.pendingClick = null;
			GUI.pendingText = null;
		}
	}
}
