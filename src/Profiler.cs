/// <summary>
/// The game's own sampling profiler. No code is sampled in this build, so there is nothing to
/// report.
/// </summary>
public static class Profiler
{
	/// <summary>
	/// Prints the samples taken, called on quit. With nothing sampled it prints nothing.
	/// </summary>
	public static void PrintResults()
	{
	}
}
