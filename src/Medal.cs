/// <summary>
/// The medal won on a level. The number is the stars (points) it is worth and the applause count,
/// so the order is fixed.
/// </summary>
public enum Medal
{
	/// <summary>
	/// No medal.
	/// </summary>
	None = 0,
	Bronze = 1,
	Silver = 2,
	Gold = 3
}
