/// <summary>
/// The game's scenes; the saved one is started by SailboatLoader. Menu is the first launch's. The
/// spelling Turorial is the callers'.
/// </summary>
public enum Scene
{
	Menu = 0,
	Game,
	Turorial,
	Flight
}
