/// <summary>
/// The kind of boat: the sailing yacht (the player's boat and its rivals) or the motor boat.
/// </summary>
public enum SailboatBoatType
{
	Yacht = 0,
	Speedboat
}
