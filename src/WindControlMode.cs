/// <summary>
/// How the wind widget is shown. None is 0, because SailboatPanel acts only on a change; Wind, Hide
/// and Mast are the names the main loops use.
/// </summary>
public enum WindControlMode
{
	None = 0,
	DisplayOnly,
	DisplayAndControl,
	/// <summary>
	/// The race shows the wind and lets it be controlled.
	/// </summary>
	Wind = DisplayAndControl,
	/// <summary>
	/// No wind widget.
	/// </summary>
	Hide = None,
	/// <summary>
	/// The flight shows the wind only.
	/// </summary>
	Mast = DisplayOnly
}
