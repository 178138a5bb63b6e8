using UnityEngine;

/// <summary>
/// A path through the scene, parameterised from 0 (start) to 1 (end).
/// </summary>
public abstract class PathBase : MonoBehaviour
{
	/// <summary>
	/// The length of the path in world units.
	/// </summary>
	public abstract float Length
	{
		get;
	}
	
	/// <summary>
	/// One over Length, which turns a speed into a parameter step.
	/// </summary>
	public abstract float LengthInv
	{
		get;
	}
	
	/// <summary>
	/// The world position at parameter t.
	/// </summary>
	public abstract Vector3 GetPosition(float t);
	
	/// <summary>
	/// The heading in degrees at parameter t.
	/// </summary>
	public abstract float GetAngle(float t);
	
	/// <summary>
	/// Builds a strip mesh along the path: a line of the given width, with a dot after each
	/// dotsAfter segments, textured from the two UV rectangles.
	/// </summary>
	public abstract Mesh Generate(float width, float length, int dotsAfter, Rect lineUV, Rect dotUV);
}
