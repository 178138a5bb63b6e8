/// <summary>
/// The boat skills that upgrade points raise. The names are those of the scene objects "Upgrade" +
/// name.
/// </summary>
public enum Skill
{
	Acceleration = 0,
	Speed,
	Agility,
	Sails
}
