using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Touches and the mouse as "cursors": one Cursor per finger (or the mouse button when no finger
/// is down), from the frame it goes down to the frame it is lifted. A control follows the cursor
/// that went down over its collider; a control that assigns a cursor to itself keeps the other
/// assigning controls from taking the same finger.
/// </summary>
public static class PlatformInput
{
	/// <summary>
	/// The phase of a cursor in this frame. Both naming generations are kept as aliases; the
	/// release phase is last, so "phase >= TouchUp" means released.
	/// </summary>
	public enum ClickPhase
	{
		Began = 0,
		Begin = Began,
		Stationary = 1,
		Moved = 2,
		Move = Moved,
		MOVE = Moved,
		TouchUp = 3,
		End = TouchUp,
		END = TouchUp
	}
	
	/// <summary>
	/// One finger, or the mouse, while it is down and in the frame it is lifted.
	/// </summary>
	public class Cursor
	{
		internal bool m_bAssigned;
		internal bool m_bAlive = true;
		
		int m_nID;
		Vector2 m_vPosition;
		Vector2 m_vDeltaPosition;
		ClickPhase m_ePhase;
		
		internal Cursor(int nID)
		{
			m_nID = nID;
		}
		
		/// <summary>
		/// The finger's ID; -1 for the mouse.
		/// </summary>
		public int ID
		{
			get { return m_nID; }
		}
		
		/// <summary>
		/// The position in screen pixels, y up.
		/// </summary>
		public Vector2 Position
		{
			get { return m_vPosition; }
		}
		
		/// <summary>
		/// The move in pixels since the last frame.
		/// </summary>
		public Vector2 DeltaPosition
		{
			get { return m_vDeltaPosition; }
		}
		
		/// <summary>
		/// The position as a fraction of the screen size, 0 to 1.
		/// </summary>
		public Vector2 NormalizedPosition
		{
			get { return Normalize(m_vPosition); }
		}
		
		/// <summary>
		/// The last frame's position as a fraction of the screen size.
		/// </summary>
		public Vector2 NormalizedPrevPosition
		{
			get { return Normalize(m_vPosition - m_vDeltaPosition); }
		}
		
		/// <summary>
		/// The phase in this frame.
		/// </summary>
		public ClickPhase ClickPhase
		{
			get { return m_ePhase; }
		}
		
		/// <summary>
		/// Set by controls that need the exact touch point rather than one moved clear of the
		/// finger. No such offset is applied here, so positions are always exact.
		/// </summary>
		public bool DisableOffset;
		
		internal void Set(Vector2 vPosition, Vector2 vDelta, ClickPhase ePhase)
		{
			m_vPosition = vPosition;
			m_vDeltaPosition = vDelta;
			m_ePhase = ePhase;
		}
		
		static Vector2 Normalize(Vector2 v)
		{
			return new Vector2(v.x * ScreenInv.width, v.y * ScreenInv.height);
		}
	}
	
	/// <summary>
	/// An analog stick; none exists on a touch screen.
	/// </summary>
	public class Analog
	{
		Vector2 m_vValue;
		
		/// <summary>
		/// The stick's direction, each axis -1 to 1.
		/// </summary>
		public Vector2 Value
		{
			get { return m_vValue; }
		}
	}
	
	/// <summary>
	/// The ID of the mouse cursor.
	/// </summary>
	const int MOUSE_ID = -1;
	
	static bool s_bEnabled = true;
	
	/// <summary>
	/// The cursors of this frame, in touch order.
	/// </summary>
	static List<Cursor> s_Cursors = new List<Cursor>();
	
	/// <summary>
	/// The frame that s_Cursors was read in.
	/// </summary>
	static int s_nFrame = -1;
	
	/// <summary>
	/// The input gate: while false, no cursor is reported and ClickCount is 0.
	/// </summary>
	public static bool IsEnabled
	{
		get { return s_bEnabled; }
		set { s_bEnabled = value; }
	}
	
	/// <summary>
	/// The number of fingers (or the mouse button) down or lifted in this frame.
	/// </summary>
	public static int ClickCount
	{
		get
		{
			Refresh();
			return s_bEnabled ? s_Cursors.Count : 0;
		}
	}
	
	/// <summary>
	/// Follows a cursor that went down over the collider as the camera sees it, until the frame it
	/// is lifted; then null. Pass back the cursor returned last frame to keep following it. The
	/// cursor is not assigned, so other controls may follow it too.
	/// </summary>
	public static Cursor UpdateClick(Cursor current, Collider collider, Camera camera)
	{
		return Find(current, collider, camera, false);
	}
	
	/// <summary>
	/// As UpdateClick, but only a cursor that no other control has assigned is taken, and it is
	/// assigned to the caller until Dispose or until it is lifted.
	/// </summary>
	public static Cursor UpdateClickWithAssigns(Cursor current, Collider collider, Camera camera)
	{
		return Find(current, collider, camera, true);
	}
	
	/// <summary>
	/// Takes any cursor still down that no other control has assigned, wherever it is, and
	/// assigns it to the caller; or keeps following current.
	/// </summary>
	public static Cursor UpdateClickWithAssigns(Cursor current)
	{
		return Find(current, null, null, true);
	}
	
	/// <summary>
	/// Keeps following current while it lives; else finds a cursor that went down over the collider
	/// (any cursor still down when there is no collider), unassigned if bAssign, and assigns it then.
	/// </summary>
	private static Cursor Find(Cursor current, Collider collider, Camera camera, bool bAssign)
	{
		Refresh();
		if (!s_bEnabled)
		{
			return null;
		}
		if (current != null && current.m_bAlive)
		{
			return current;
		}
		foreach (Cursor cursor in s_Cursors)
		{
			bool bFree = !bAssign || !cursor.m_bAssigned;
			bool bOver = collider == null ? cursor.ClickPhase < ClickPhase.TouchUp
				: cursor.ClickPhase == ClickPhase.Began && IsOver(cursor, collider, camera);
			if (bFree && bOver)
			{
				cursor.m_bAssigned = cursor.m_bAssigned || bAssign;
				return cursor;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Gives up the cursor: it is no longer assigned, and c is set to null.
	/// </summary>
	public static void Dispose(ref Cursor c)
	{
		if (c != null)
		{
			c.m_bAssigned = false;
			c = null;
		}
	}
	
	/// <summary>
	/// The analog stick with that ID, or null; a touch screen has none.
	/// </summary>
	public static Analog GetAnalog(int id)
	{
		return null;
	}
	
	/// <summary>
	/// True when the ray through the cursor from the camera hits the collider.
	/// </summary>
	static bool IsOver(Cursor cursor, Collider collider, Camera camera)
	{
		RaycastHit hit;
		return collider.Raycast(camera.ScreenPointToRay(cursor.Position), out hit, float.MaxValue);
	}
	
	/// <summary>
	/// Reads the touches (or the mouse when no finger is down) once a frame: a finger keeps its
	/// cursor while it is down, and a cursor whose finger is gone dies.
	/// </summary>
	static void Refresh()
	{
		if (s_nFrame == Time.frameCount)
		{
			return;
		}
		s_nFrame = Time.frameCount;
		
		List<Cursor> cursors = new List<Cursor>();
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			Cursor cursor = Find(touch.fingerId);
			if (cursor == null || touch.phase == TouchPhase.Began)
			{
				cursor = new Cursor(touch.fingerId);
			}
			cursor.Set(touch.position, touch.deltaPosition, ToClickPhase(touch.phase));
			cursors.Add(cursor);
		}
		
		if (Input.touchCount == 0 && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))
		{
			Vector2 vPosition = Input.mousePosition;
			Cursor cursor = Find(MOUSE_ID);
			if (cursor == null || Input.GetMouseButtonDown(0))
			{
				cursor = new Cursor(MOUSE_ID);
				cursor.Set(vPosition, Vector2.zero, ClickPhase.Began);
			}
			else
			{
				Vector2 vDelta = vPosition - cursor.Position;
				ClickPhase ePhase = ClickPhase.Stationary;
				if (Input.GetMouseButtonUp(0))
				{
					ePhase = ClickPhase.TouchUp;
				}
				else if (vDelta != Vector2.zero)
				{
					ePhase = ClickPhase.Moved;
				}
				cursor.Set(vPosition, vDelta, ePhase);
			}
			cursors.Add(cursor);
		}
		
		foreach (Cursor old in s_Cursors)
		{
			if (!cursors.Contains(old))
			{
				old.m_bAlive = false;
			}
		}
		s_Cursors = cursors;
	}
	
	/// <summary>
	/// The last frame's cursor with that ID, or null.
	/// </summary>
	static Cursor Find(int nID)
	{
		foreach (Cursor cursor in s_Cursors)
		{
			if (cursor.ID == nID)
			{
				return cursor;
			}
		}
		return null;
	}
	
	static ClickPhase ToClickPhase(TouchPhase phase)
	{
		switch (phase)
		{
			case TouchPhase.Began:
				return ClickPhase.Began;
			case TouchPhase.Moved:
				return ClickPhase.Moved;
			case TouchPhase.Stationary:
				return ClickPhase.Stationary;
			default:
				return ClickPhase.TouchUp;
		}
	}
}
