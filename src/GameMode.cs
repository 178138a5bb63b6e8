/// <summary>
/// The game modes in menu order; SailboatLevelsSettings lists them in this order.
/// </summary>
public enum GameMode
{
	Default = 0,
	Steerman,
	Yachtsman,
	NewMode,
	Tutorial
}
