/// <summary>
/// How the boat's speed (the sail or the throttle) is controlled. None is 0, because SailboatPanel
/// acts only on a change.
/// </summary>
public enum SpeedControlMode
{
	None = 0,
	SailHorizontal,
	SailVertical,
	SailYachtsman,
	Thrust,
	/// <summary>
	/// The hired sailor trims the sail: the panel builds the yachtsman controller for it.
	/// </summary>
	Locked = SailYachtsman
}
