using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Small helpers shared by the game's scripts: component look-ups, float comparisons and angles.
/// </summary>
public static class Util
{
	/// <summary>
	/// The component T on c's object; logs an error when it is missing.
	/// </summary>
	public static T GetComponent<T>(Component c) where T : Component
	{
		T result = c.GetComponent<T>();
		if (result == null)
		{
			Debug.LogError("No " + typeof(T).Name + " on " + c.name);
		}
		return result;
	}
	
	/// <summary>
	/// The first descendant of parent named name, searched depth first, or null.
	/// </summary>
	public static Transform FindChild(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
			{
				return child;
			}
			Transform found = FindChild(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
	
	/// <summary>
	/// The component of type on the first descendant of parent named name, or null.
	/// </summary>
	public static Component FindChildComponent(Transform parent, string name, Type type)
	{
		Transform child = FindChild(parent, name);
		return child != null ? child.GetComponent(type) : null;
	}
	
	/// <summary>
	/// The components of type on the direct children of parent, in child order.
	/// </summary>
	public static IEnumerable GetChildren(Transform parent, Type type)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Component component = parent.GetChild(i).GetComponent(type);
			if (component != null)
			{
				yield return component;
			}
		}
	}
	
	/// <summary>
	/// The first active scene object of type, or null.
	/// </summary>
	public static UnityEngine.Object FindObjectOfType(Type type)
	{
		return UnityEngine.Object.FindObjectOfType(type);
	}
	
	/// <summary>
	/// The first active object tagged tag, or null.
	/// </summary>
	public static GameObject FindGameObjectWithTag(string tag)
	{
		return GameObject.FindGameObjectWithTag(tag);
	}
	
	/// <summary>
	/// Destroys the object at the end of the frame.
	/// </summary>
	public static void Destroy(UnityEngine.Object o)
	{
		UnityEngine.Object.Destroy(o);
	}
	
	/// <summary>
	/// The MeshFilter on c's object.
	/// </summary>
	public static MeshFilter MeshFilter(Component c)
	{
		return GetComponent<MeshFilter>(c);
	}
	
	/// <summary>
	/// Does nothing: it uses a loop variable that is only counted.
	/// </summary>
	public static void NullFunction(object o)
	{
	}
	
	/// <summary>
	/// True when a and b differ by no more than float rounding.
	/// </summary>
	public static bool Approximately(float a, float b)
	{
		return Approximately(a, b, 1e-5f);
	}
	
	/// <summary>
	/// True when a and b differ by no more than tolerance.
	/// </summary>
	public static bool Approximately(float a, float b, float tolerance)
	{
		return Mathf.Abs(a - b) <= tolerance;
	}
	
	/// <summary>
	/// Unclamped linear interpolation: t = 0 gives a, t = 1 gives b, and t beyond 1 goes past b.
	/// </summary>
	public static float Lerp(float a, float b, float t)
	{
		return a + (b - a) * t;
	}
	
	/// <summary>
	/// The signed turn in degrees about the vertical axis from the heading of from to that of to,
	/// -180 to 180; positive turns from forward towards right.
	/// </summary>
	public static float Angle(Vector3 from, Vector3 to)
	{
		float fFrom = Mathf.Atan2(from.x, from.z) * Mathf.Rad2Deg;
		float fTo = Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg;
		return Mathf.DeltaAngle(fFrom, fTo);
	}
}
