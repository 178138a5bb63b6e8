/*
 * Maps game modes and levels to numeric achievement and leaderboard IDs, and turns level progress
 * into achievement unlocks and score submissions through GlobalGameData. Regular leaderboards are
 * looked up by a "{mode} Ranking - {level}" name in a Hashtable filled by the static constructor.
 * PRO leaderboards come from a switch on the level's full name. The PRO flag decides which ID
 * scheme GetHighScores uses, and IsPRO reads as true until something assigns it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class SailboatAchivements
{
    public static readonly float PRO_BLITZ_TOTAL_TIME_ACHIEVEMENT = 1800f; // 30 minutes

    /// <summary>
    /// Name-to-ID table filled by the static constructor and read only by GetLeaderboardId.
    /// </summary>
    static Hashtable s_Leaderboards = new Hashtable();

    static int s_nGlobalRankingID = 86444;
    static int s_nGlobalRankingProID = 206763;


    static int s_nGlobalXPRankingProID = 206773;

    /// <summary>
    /// Gets if the PRO is available
    /// </summary>
    private static bool s_bProSet = false;
    private static bool s_bPro = false;

    static SailboatAchivements()
    {
        s_Leaderboards["Yachtsman Ranking - Training Stage"] = 86614;
        s_Leaderboards["Yachtsman Ranking - Easy Stage"] = 86624;
        s_Leaderboards["Yachtsman Ranking - Medium Stage"] = 86634;

        s_Leaderboards["Steersman Ranking - Training Stage"] = 94814;
        s_Leaderboards["Steersman Ranking - Easy Stage"] = 94824;
        s_Leaderboards["Steersman Ranking - Medium Stage"] = 94834;
        s_Leaderboards["Steersman Ranking - Hard Stage"] = 94844;

        s_Leaderboards["Skipper Ranking - Training Stage"] = 94854;
        s_Leaderboards["Skipper Ranking - Easy Stage"] = 94864;
        s_Leaderboards["Skipper Ranking - Medium Stage"] = 94874;
        s_Leaderboards["Skipper Ranking - Hard Stage"] = 94884;
        s_Leaderboards["Skipper Ranking - Bonus - Rescue Mission"] = 94894;
    }

    /// <summary>
    /// Until the setter has run, the getter returns true, so any code that reads IsPRO before it is
    /// assigned takes the PRO paths.
    /// </summary>
    public static bool IsPRO
    {
        get
        {
            if (s_bProSet)
            {
                return s_bPro;
            }
            else
            {
                return true;
            }
        }
        set
        {
            s_bPro = value;
            s_bProSet = true;
        }
    }

    /// <summary>
    /// Yachtsman, NewMode and Tutorial share one ID. Any mode not listed throws ArgumentException.
    /// </summary>
    static int GetAchivementId(GameMode mode)
    {
        switch (mode)
        {
          case GameMode.Default:
            return 100664;
          case GameMode.Yachtsman:
          case GameMode.NewMode:
          case GameMode.Tutorial:
            return 100644;
          case GameMode.Steerman:
            return 100654;
          default:
            throw new System.ArgumentException("Nie ma takiego trybu gry");
        }
    }

    static int GetLeaderboardId(SailboatModeInfo mode, SailboatLevelInfo level)
    {
        // For example, a mode named "Skipper" and a level named "Hard Stage" give "Skipper Ranking
        // - Hard Stage". Names with no entry are logged and return 0, which callers treat as
        // having no leaderboard.
        string sName = string.Format("{0} Ranking - {1}", mode.FullName, level.FullName);
        if(!s_Leaderboards.Contains(sName))
        {
            Debug.Log("Nie ma rankingu " + sName + " dla " + mode.Mode + " i poziomu " + level.FullName);
            return 0;
        }

        return (int)s_Leaderboards[sName];
    }

    public static int GlobalRankingID
    {
        get
        {
          return s_nGlobalRankingProID;
        }
    }

    public static int XPRankingID
    {
        get
        {
            return s_nGlobalXPRankingProID;
        }
    }

    /// <summary>
    /// An unknown name throws instead of returning 0, so in PRO mode every played non-tutorial
    /// level must match a case here or GetHighScores throws partway through enumeration.
    /// </summary>
    public static int GetLeaderboardIdPRO(SailboatLevelInfo level)
    {
        switch (level.FullName)
        {
          case "PRO Stage 1":
            return 206783;
          case "PRO Stage 2":
            return 206793;
          case "PRO Stage 3":
            return 206803;
          case "PRO Stage 4":
             return 206813;
          case "PRO Stage 5":
            return 206823;
          case "Rescue Mission 1":
            return 206833;
          case "PRO Stage 6":
            return 206843;
          case "PRO Stage 7":
            return 206853;
          case "PRO Stage 8":
            return 206863;
          case "PRO Stage 9":
            return 206873;
          case "Rescue Mission 2":
            return 206893;
            case "Bonus":
            return 294493;
            case "Bonus 2":
            return 391223;

            #region LWR LEVELS
            case "LWR Stage 1":
            return 391233;
            case "LWR Stage 2":
            return 391243;
            case "LWR Stage 3":
            return 391263;
            case "LWR Stage 4":
            return 391273;
            case "LWR Stage 5":
            return 391283;
            case "LWR Rescue 1":
            return 391293;
            case "LWR Bonus 1":
            return 391303;
            case "LWR Stage 6":
            return 391313;
            case "LWR Stage 7":
            return 391323;
            case "LWR Stage 8":
            return 391333;
            case "LWR Stage 9":
            return 391343;
            case "LWR Rescue 2":
            return 391353;
            case "LWR Bonus 2":
            return 391363;
            case "LWR Bonus 3":
            return 391373;
            #endregion
          default:
            throw new System.Exception("OF - Nie ma identyfikatora dla levelu: " + level.FullName);
        }

    }

    /// <summary>
    /// The castaway achievement needs a race type other than Plane and more than 100 rescued. The
    /// mode-completion and overall achievements are checked only when IsPRO is false, and the mode
    /// one also requires that the level just finished is not a tutorial.
    /// </summary>
    public static void OnAfterLevelFinished()
    {
        if (GlobalGameData.Get().LevelInfo.RaceType != SailboatRaceType.Plane && SailboatPrefs.CastawaysRescued > 100)
        {
            GlobalGameData.Get().UnlockAchivement(216734);
        }

        if (!IsPRO)
        {
            // Completed all levels (with medal, do not fill with tutorials)
            SailboatModeInfo mode = GlobalGameData.Get().ModeInfo;
            if (mode.CollectedPoints == mode.MaxPoints && !GlobalGameData.Get().LevelInfo.IsTutorial)
            {
                GlobalGameData.Get().UnlockAchivement(SailboatAchivements.GetAchivementId(mode.Mode));
            }

            // Check overall ACE
            SailboatLevelsSettings settings = SailboatLevelsSettings.Instance;
            if (settings.CollectedPoints == settings.MaxPoints)
            {
                GlobalGameData.Get().UnlockAchivement(100674);
            }
        }
    }

    /// <summary>
    /// This is an iterator, so nothing runs until it is enumerated. Levels with no best time are
    /// skipped, and entries whose ID is 0 are built but not yielded.
    /// </summary>
    public static IEnumerable GetHighScores(bool PRO)
    {
        // Submit best times for levels
        foreach (SailboatModeInfo mode in SailboatLevelsSettings.Instance.Modes)
        {
            foreach (SailboatLevelInfo level in mode.GetNonTutorialLevels())
            {
                // Some levels may not be completed or be unavailable so skip them
                if (level.BestTime <= 0)
                {
                    continue;
                }

                HighScoreEntry entry = new HighScoreEntry();
                entry.LeaderboardID = PRO ? GetLeaderboardIdPRO(level) : GetLeaderboardId(mode, level);
                entry.Score = level.Score;
                entry.Time = level.BestTime;

                if (entry.LeaderboardID != 0)
                {
                    yield return entry;
                }
            }
        }

        // Submit this information anyway because it can change as I don't store most recently played level
        HighScoreEntry globalEntry = new HighScoreEntry();
        globalEntry.LeaderboardID = PRO ? s_nGlobalRankingProID : s_nGlobalRankingID;
        globalEntry.Score = SailboatLevelsSettings.Instance.Score;
        globalEntry.Time = SailboatLevelsSettings.Instance.TotalTime;
        yield return globalEntry;
    }

    /// <summary>
    /// In PRO mode the XP is submitted first. The coroutine then waits a third of a second before
    /// opening the rankings and re-enabling input.
    /// </summary>
    public static IEnumerator GetSubmitScoresCoroutine()
    {
        if (IsPRO)
        {
            GlobalGameData.Get().SubmitScoreNow(s_nGlobalXPRankingProID, SailboatPrefs.PlayerXP);
        }

        yield return new WaitForSeconds(0.33f);

        GlobalGameData.Get().LaunchRankings();
        PlatformInput.IsEnabled = true;
    }

    /// <summary>
    /// Submits right away using only the non-PRO name-based IDs, whatever IsPRO is.
    /// </summary>
    public static void OnRankingClicked()
    {
        foreach (SailboatModeInfo mode in SailboatLevelsSettings.Instance.Modes)
        {
            foreach (SailboatLevelInfo level in mode.GetNonTutorialLevels())
            {
                // Zero IDs and unplayed levels are skipped, as in GetHighScores.
                int nLeaderboard = GetLeaderboardId(mode, level);
                if (level.BestTime > 0 && nLeaderboard != 0)
                    GlobalGameData.Get().SubmitScoreNow(nLeaderboard, level.Score, level.BestTime);
            }
        }
    }

    /// <summary>
    /// These two menu buttons each unlock their own achievement.
    /// </summary>
    public static void OnHelpClicked()
    {
        GlobalGameData.Get().UnlockAchivement(216834);
    }

    public static void OnMoreGamesClicked()
    {
        GlobalGameData.Get().UnlockAchivement(216844);
    }
} // SailboatAchivements
