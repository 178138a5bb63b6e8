// Stand-in for Unity's Input, Touch, TouchPhase, KeyCode and TouchScreenKeyboard (UnityEngine): device input fed by the host's commands.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	/// <summary>One finger on the screen; position in pixels with y up.</summary>
	public struct Touch
	{
		internal int m_FingerId;
		internal Vector2 m_Position;
		internal Vector2 m_DeltaPosition;
		internal float m_DeltaTime;
		internal TouchPhase m_Phase;

		public int fingerId { get { return m_FingerId; } }
		public Vector2 position { get { return m_Position; } }
		public Vector2 deltaPosition { get { return m_DeltaPosition; } }
		public float deltaTime { get { return m_DeltaTime; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	/// <summary>Key codes (Unity's values) for the keys the game and the host use.</summary>
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
	}

	/// <summary>
	/// Touches, keys, axes and the accelerometer as the host sets them between frames. A touch put down
	/// shows Began in the next frame, then Stationary/Moved; a touch lifted shows Ended in the next frame,
	/// then it is gone. The mouse mirrors the first touch.
	/// </summary>
	public static class Input
	{
		/// <summary>A touch and whether its lift waits for the frame after its Began.</summary>
		private class Finger
		{
			public Touch Touch;
			public bool PendingUp;
		}

		private static List<Finger> s_Fingers = new List<Finger>();
		private static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_PendingUp = new HashSet<KeyCode>();
		private static Vector3 s_MousePosition;

		/// <summary>The accelerometer reading (default: the device lying flat, face up).</summary>
		public static Vector3 HostAcceleration = new Vector3(0f, 0f, -1f);

		public static Vector3 acceleration { get { return HostAcceleration; } }
		public static int touchCount { get { return s_Fingers.Count; } }

		public static Touch[] touches
		{
			get
			{
				Touch[] result = new Touch[s_Fingers.Count];
				for (int i = 0; i < result.Length; i++)
				{
					result[i] = s_Fingers[i].Touch;
				}
				return result;
			}
		}

		public static Touch GetTouch(int index)
		{
			return s_Fingers[index].Touch;
		}

		/// <summary>The first touch's position (the last one when no finger is down), z = 0.</summary>
		public static Vector3 mousePosition
		{
			get { return s_Fingers.Count > 0 ? (Vector3)s_Fingers[0].Touch.m_Position : s_MousePosition; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_Fingers.Count > 0 && s_Fingers[0].Touch.m_Phase != TouchPhase.Ended
				&& s_Fingers[0].Touch.m_Phase != TouchPhase.Canceled;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_Fingers.Count > 0 && s_Fingers[0].Touch.m_Phase == TouchPhase.Began;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_Fingers.Count > 0 && s_Fingers[0].Touch.m_Phase == TouchPhase.Ended;
		}

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

		/// <summary>
		/// "HorizontalWSAD"/"VerticalWSAD": -1..1 from the arrows or A/D and S/W held; any other axis: 0.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "HorizontalWSAD": return Pair(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
				case "VerticalWSAD": return Pair(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
			}
			return 0f;
		}

		private static float Pair(KeyCode plus1, KeyCode plus2, KeyCode minus1, KeyCode minus2)
		{
			return (GetKey(plus1) || GetKey(plus2) ? 1f : 0f) - (GetKey(minus1) || GetKey(minus2) ? 1f : 0f);
		}

		private static Finger Find(int fingerId)
		{
			return s_Fingers.Find(f => f.Touch.m_FingerId == fingerId);
		}

		/// <summary>Host: a finger goes down at pos (pixels, y up).</summary>
		public static void HostTouchDown(int fingerId, Vector2 pos)
		{
			s_Fingers.RemoveAll(f => f.Touch.m_FingerId == fingerId);
			Finger finger = new Finger();
			finger.Touch.m_FingerId = fingerId;
			finger.Touch.m_Position = pos;
			finger.Touch.m_Phase = TouchPhase.Began;
			s_Fingers.Add(finger);
		}

		/// <summary>Host: a finger moves to pos.</summary>
		public static void HostTouchMove(int fingerId, Vector2 pos)
		{
			Finger finger = Find(fingerId);
			if (finger == null)
			{
				return;
			}
			if (finger.Touch.m_Phase != TouchPhase.Began)
			{
				finger.Touch.m_DeltaPosition += pos - finger.Touch.m_Position;
				finger.Touch.m_Phase = TouchPhase.Moved;
			}
			finger.Touch.m_Position = pos;
		}

		/// <summary>Host: a finger is lifted (if it went down since the last frame, Ended comes a frame after Began).</summary>
		public static void HostTouchUp(int fingerId)
		{
			Finger finger = Find(fingerId);
			if (finger == null)
			{
				return;
			}
			if (finger.Touch.m_Phase == TouchPhase.Began)
			{
				finger.PendingUp = true;
			}
			else
			{
				finger.Touch.m_Phase = TouchPhase.Ended;
			}
		}

		/// <summary>Host: a key goes down or up (a key pressed and released between two frames shows down in the next frame, up in the one after).</summary>
		public static void HostKey(KeyCode key, bool down)
		{
			if (down)
			{
				s_PendingUp.Remove(key);
				if (s_Held.Add(key))
				{
					s_Down.Add(key);
				}
			}
			else if (s_Down.Contains(key))
			{
				s_PendingUp.Add(key);
			}
			else
			{
				s_Held.Remove(key);
			}
		}

		/// <summary>End of frame: touch phases move on, this frame's key downs are cleared and released keys let go.</summary>
		internal static void EndFrame()
		{
			s_Fingers.RemoveAll(f => f.Touch.m_Phase == TouchPhase.Ended || f.Touch.m_Phase == TouchPhase.Canceled);
			foreach (Finger finger in s_Fingers)
			{
				finger.Touch.m_Phase = finger.PendingUp ? TouchPhase.Ended : TouchPhase.Stationary;
				finger.Touch.m_DeltaPosition = Vector2.zero;
				finger.Touch.m_DeltaTime = Time.deltaTime;
				finger.PendingUp = false;
			}
			if (s_Fingers.Count > 0)
			{
				s_MousePosition = s_Fingers[0].Touch.m_Position;
			}
			s_Down.Clear();
			foreach (KeyCode key in s_PendingUp)
			{
				s_Held.Remove(key);
			}
			s_PendingUp.Clear();
		}

		/// <summary>Forgets all input (scene reset).</summary>
		internal static void Reset()
		{
			s_Fingers.Clear();
			s_Held.Clear();
			s_Down.Clear();
			s_PendingUp.Clear();
			s_MousePosition = Vector3.zero;
			HostAcceleration = new Vector3(0f, 0f, -1f);
			TouchScreenKeyboard.Reset();
		}
	}

	/// <summary>The on-screen keyboard (Unity 4 shape); the host types into it.</summary>
	public class TouchScreenKeyboard
	{
		private static TouchScreenKeyboard s_Open;

		private string m_Text;
		private bool m_Done;
		private bool m_Active = true;

		public string text { get { return m_Text; } set { m_Text = value; } }
		public bool done { get { return m_Done; } }
		public bool active { get { return m_Active; } set { m_Active = value; } }

		/// <summary>Opens the keyboard with a starting text.</summary>
		public static TouchScreenKeyboard Open(string text)
		{
			s_Open = new TouchScreenKeyboard();
			s_Open.m_Text = text;
			return s_Open;
		}

		/// <summary>Host: puts the text into the open keyboard and closes it as done; false when none is open.</summary>
		public static bool HostType(string text)
		{
			if (s_Open == null)
			{
				return false;
			}
			s_Open.m_Text = text;
			s_Open.m_Done = true;
			s_Open.m_Active = false;
			s_Open = null;
			return true;
		}

		internal static void Reset()
		{
			s_Open = null;
		}
	}
}
