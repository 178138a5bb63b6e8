using UnityEngine;

/// <summary>
/// The inverse screen size, to turn pixels into fractions of the screen.
/// </summary>
public static class ScreenInv
{
	/// <summary>
	/// 1 / Screen.width.
	/// </summary>
	public static float width
	{
		get { return 1f / Screen.width; }
	}
	
	/// <summary>
	/// 1 / Screen.height.
	/// </summary>
	public static float height
	{
		get { return 1f / Screen.height; }
	}
}
