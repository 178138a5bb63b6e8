/// <summary>
/// The kind of race a level is, by its number of opponents. None is 0, because SailboatPanel acts
/// only on a change.
/// </summary>
public enum RaceMode
{
	None = 0,
	Race,
	Duel,
	TimeAttack
}
