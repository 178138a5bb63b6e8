/*
 * Reports achievements and scores to Game Center through Unity's Social API, turning the game's
 * integer ids into the string ids that Game Center uses. The two maps hold this translation.
 * UnlockAchievement and SubmitScore look an id up and send nothing when it is absent. Both pass a
 * null callback, so success or failure is never seen here. Every entry point is static, so callers
 * need no instance; the MonoBehaviour only keeps its object alive across scenes.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCenterObject : MonoBehaviour
{
	public static int mCheatPoints = 0;
	public static int mCheatTime = 0;
	/// <summary>
	/// Both times start at -1 and both strings start empty until assigned.
	/// </summary>
	static float		m_fPlayerBestTime = -1;
	static float		m_fToBeatFriendTime = -1;
	static string		m_strToBeatLeaderboardID = string.Empty;
	static string		m_strToBeatFriendName = string.Empty;
	
	/// <summary>
	/// Read-only from outside the class; only code inside it can assign the backing fields.
	/// </summary>
	public static string ToBeatFriendName
	{
		get { return m_strToBeatFriendName; }
	}
	public static float ToBeatFriendTime
	{
		get { return m_fToBeatFriendTime; }
	}
	/// <summary>
	/// Keys are the game's leaderboard numbers and values are the Game Center leaderboard ids. The
	/// keys are not in numeric order, so lookups go by key, never by position.
	/// </summary>
	private static Dictionary<int,string> LeaderboardMap = new Dictionary<int, string>
	{
		{206763, "id.SCPro.Rank.Global"},
		{206773, "id.SCPro.Rank.XP"},
		{206783, "id.SCPro.Rank.Stage1"},
		{206793, "id.SCPro.Rank.Stage2"},
		{206803, "id.SCPro.Rank.Stage3"},
		{206813, "id.SCPro.Rank.Stage4"},
		{206823, "id.SCPro.Rank.Stage5"},
		{206843, "id.SCPro.Rank.Stage6"},
		{206853, "id.SCPro.Rank.Stage7"},
		{206863, "id.SCPro.Rank.Stage8"},
		{206873, "id.SCPro.Rank.Stage9"},
		{206833, "id.SCPro.Rescue.Mission1"},
		{206893, "id.SCPro.Rescue.Mission2"},
		{294493, "id.SCPro.Bonus1"},
		{391223, "id.SCPro.Bonus2"},
		{391233, "id.SCPro.Rank.Stage1.Lwr"},
		{391243, "id.SCPro.Rank.Stage2.Lwr"},
		{391263, "id.SCPro.Rank.Stage3.Lwr"},
		{391273, "id.SCPro.Rank.Stage4.Lwr"},
		{391283, "id.SCPro.Rank.Stage5.Lwr"},
		{391313, "id.SCPro.Rank.Stage6.Lwr"},
		{391323, "id.SCPro.Rank.Stage7.Lwr"},
		{391333, "id.SCPro.Rank.Stage8.Lwr"},
		{391343, "id.SCPro.Rank.Stage9.Lwr"},
		{391293, "id.SCPro.Rescue.Mission1.Lwr"}
	};
	
	/// <summary>
	/// Achievements use the same scheme: a game-side number maps to its Game Center id, and a
	/// number missing here is dropped without error.
	/// </summary>
	private static Dictionary<int,string> AchievementsMap = new Dictionary<int, string>
	{
		{216534, "id.SCPro.Ach.01"},
		{216544, "id.SCPro.Ach.02"},
		{216554, "id.SCPro.Ach.03"},
		{216564, "id.SCPro.Ach.04"},
		{216574, "id.SCPro.Ach.05"},
		{216594, "id.SCPro.Ach.06"},
		{216604, "id.SCPro.Ach.07"},
		{216614, "id.SCPro.Ach.08"},
		{216624, "id.SCPro.Ach.09"},
		{216634, "id.SCPro.Ach.10"},
		{216644, "id.SCPro.Ach.11"},
		{216654, "id.SCPro.Ach.12"},
		{216664, "id.SCPro.Ach.13"},
		{216674, "id.SCPro.Ach.14"},
		{216684, "id.SCPro.Ach.15"},
		{216694, "id.SCPro.Ach.16"},
		{216704, "id.SCPro.Ach.17"},
		{216714, "id.SCPro.Ach.18"},
		{216724, "id.SCPro.Ach.19"},
		{216734, "id.SCPro.Ach.20"},
		{216744, "id.SCPro.Ach.21"},
		{216754, "id.SCPro.Ach.22"},
		{216764, "id.SCPro.Ach.23"},
		{216774, "id.SCPro.Ach.24"},
		{216784, "id.SCPro.Ach.25"},
		{216794, "id.SCPro.Ach.26"},
		{216804, "id.SCPro.Ach.27"},
		{216814, "id.SCPro.Ach.28"},
		{216824, "id.SCPro.Ach.S01"},
		{216834, "id.SCPro.Ach.S02"},
		{216844, "id.SCPro.Ach.S03"},
		{216854, "id.SCPro.Ach.S04"},
		{216864, "id.SCPro.Ach.S05"}
	};
	
	
	void Awake()
	{
		// Keeps the object through scene loads so the component exists for the whole session.
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// Reports the achievement as complete under its Game Center id; ids with no entry in the map are skipped.
	/// </summary>
	public static void UnlockAchievement(int nAchievement)
	{
		if (AchievementsMap.ContainsKey(nAchievement))
		{
			// A progress of 100.0 marks the achievement as fully earned; the null callback
			// discards the result.
			Social.ReportProgress(AchievementsMap[nAchievement], 100.0, null);
		}
	}

	/// <summary>
	/// Reports the score to the board under its Game Center id; fTime is not sent, boards with no entry in
	/// the map are skipped.
	/// </summary>
	public static void SubmitScore( int nLeaderboard, int nScore, float fTime ) 
	{
		if (LeaderboardMap.ContainsKey(nLeaderboard))
		{
			Social.ReportScore(nScore, LeaderboardMap[nLeaderboard], null);
		}
	}

	/// <summary>
	/// Opens Game Center's leaderboards.
	/// </summary>
	public static void ShowRankings()
	{
		Social.ShowLeaderboardUI();
	}
	
}
