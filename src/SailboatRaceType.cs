/// <summary>
/// What a level is raced in.
/// </summary>
public enum SailboatRaceType
{
	Sailboat = 0,
	Speedboat,
	Plane
}
