/// <summary>
/// One score to submit to a leaderboard.
/// </summary>
public class HighScoreEntry
{
	/// <summary>
	/// The leaderboard's ID; 0 means none.
	/// </summary>
	public int LeaderboardID;
	
	/// <summary>
	/// The score in the leaderboard's unit.
	/// </summary>
	public int Score;
	
	/// <summary>
	/// The time in seconds, or -1 if the leaderboard has none.
	/// </summary>
	public float Time;
}
