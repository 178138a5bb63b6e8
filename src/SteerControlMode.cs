/// <summary>
/// How the boat is steered. None is 0, because SailboatPanel acts only on a change.
/// </summary>
public enum SteerControlMode
{
	None = 0,
	Casual,
	Pro,
	Speedboat
}
