using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The core game interface
/// </summary>
public class GlobalGameData : GlobalGameDataBase {
   
    /// <summary>
    /// Current levels
    /// </summary>
    public PlayerLevel[] PlayerLevels;

    /// <summary>
    /// Skills in game
    /// </summary>
    public PlayerSkill[] Skills;

    /// <summary>
    /// Use classic sail control (pull)
    /// </summary>
    public bool ClassicSailControl;

    /// <summary>
    /// Use classic steering - rudders
    /// </summary>
    public bool ClassicSteering;

    /// <summary>
    /// Use new skeering method
    /// </summary>
    public bool NewSteeringEnabled;

    public float NewSteeringSteerFriction;
    /// <summary>
    /// Enable new sail method
    /// </summary>
    public bool NewSailEnabled;

    /// <summary>
    /// Sensetivity of new steering control
    /// </summary>
    public float SteerSensetivity;

    /// <summary>
    /// Maximal steer angle, from 0 to 90
    /// </summary>
    public float SteerMaxAngle;

    /// <summary>
    /// Steer angle return speed
    /// </summary>
    public float SteerReturnSpeed;

    /// <summary>
    /// Sail angle return speed
    /// </summary>
    public float SailReturnSpeed;

    /// <summary>
    /// Is a sail bounded by min and max possible angles?
    /// </summary>
    public bool SailBoundsForced;

    public Material MaterialStarActive;
    public Material MaterialStarInactive;
    public Material MaterialMedalGold;
    public Material MaterialMedalSilver;
    public Material MaterialMedalBronze;
    public Material MaterialMedalNone;
    public Material MaterialMedalUnavailable;
    public Material MaterialTextWhite;
    public Material MaterialTextGreen;

    // Current game mode settings
    [NullIsOK]
    public SailboatModeInfo ModeInfo;

    // Current level
    [NullIsOK]
    public SailboatLevelInfo LevelInfo;

    // Loading screens
    public LoadingScreen LoadingScreen, FlashLoadingScreen;

    public float ForcedSailSpeed;

    // Debug wind control
    public bool DebugWindControl;
    public float DebugWindAngle;
    public float DebugWindMultiplier;

    // Texts show in loading screen
    public string[] LoadingScreenTexts;

    #region Classic Control constants

    /// <summary>
    /// Float generic buffer width
    /// </summary>
    public float BufferWidth = 10;

    /// <summary>
    /// Minimal speed of boat
    /// </summary>
    public float MinimumBoatSpeed = 10;

    /// <summary>
    /// Maximal speed of boat
    /// </summary>
    public float MaximumBoatSpeed = 30;

    /// <summary>
    /// Minimal acceleration of boat
    /// </summary>
    public float MinimumBoadAcceleration = .5f;

    /// <summary>
    /// Maximal acceleration of boat
    /// </summary>
    public float MaximumBoatAcceleration = 1.5f;

    /// <summary>
    /// Minimal steering speed switch
    /// </summary>
    public float MinimumBoatSteering = .5f;

    /// <summary>
    /// Minimal steering speed switch
    /// </summary>
    public float MaximumBoatSteering = 1.5f;

    /// <summary>
    /// Minimal penalty caused by increase of boat speed
    /// </summary>
    public float MinYachtsmanPenalty = .8f;

    /// <summary>
    /// Maximal penalty caused by increase of boat speed
    /// </summary>
    public float MaxYachtsmanPenalty = .5f;

    /// <summary>
    /// Minimal boat speed for penalty calculation
    /// </summary>
    public float MinYachtsmanSpeed = 30;

    /// <summary>
    /// Maximal boat speed for penalty calculation
    /// </summary>
    public float MaxYachtsmanSpeed = 90;

    /// <summary>
    /// Time of delay before sailing upwind
    /// </summary>
    public float SailingUpwindDelay = 2;

    #endregion
    
    // Emergency pause support state
    Hashtable m_State = new Hashtable();

    // Singleton
    static GlobalGameData s_Instance = null;

    bool m_bEmergencyPause = false;
    
    /// <summary>
    /// Get GlobalGameData instance
    /// </summary>
    public static GlobalGameData Instance {
        get {
            // The instance is looked up lazily and cached. The result is null if the scene has no
            // GlobalGameData.
            if (s_Instance == null) s_Instance = FindObjectOfType(typeof(GlobalGameData)) as GlobalGameData;
            return s_Instance;
        }
    }

    /// <summary>
    /// Access to current player's boat name
    /// </summary>
    public string PlayerBoatName {
        get {
            // The boat name depends on the race type, so it can't be chosen without a level.
            if (LevelInfo == null) throw new Exception("Nie ma poziomu, nie można wybrać łódki.");

            if (LevelInfo.RaceType == SailboatRaceType.Speedboat) {
                return "Speedboat";
            } else {
                return SailboatPrefs.PlayerBoatName;
            }
        }
    }

    /// <summary>
    /// Access to player level number
    /// </summary>
    public int CurrentPlayerLevelNo {
        get {
            var lvl = CurrentPlayerLevel;
            // This is a zero-based index, while GetLevelNumber returns a one-based number. It is
            // -1 only when there is no level.
            return lvl != null ? Array.IndexOf(PlayerLevels, lvl) : -1;
        }
    }

    /// <summary>
    /// Player level
    /// </summary>
    public PlayerLevel CurrentPlayerLevel {
        get {
            PlayerLevel current, next;
            GetPlayerLevel(SailboatPrefs.PlayerXP, out current, out next);
            return current;
        }
    }

    #region GlobalGameDataBase implementation

    /// <summary>
    /// Emergency level pause
    /// </summary>
    public override bool EmergencyPause {
        get { return m_bEmergencyPause; }
        set {
            // Only a real change is handled, so a second pause request can't overwrite the saved
            // state with the already-forced values.
            if (m_bEmergencyPause != value) {
                if (value) {
                    // The prior pause and input state is saved before forcing them, so resuming
                    // puts back what was there. If the game was already paused, it stays paused
                    // afterwards.
                    m_State["Pause"] = Pause;
                    m_State["Input"] = PlatformInput.IsEnabled;

                    Pause = true;
                    PlatformInput.IsEnabled = false;
                } else {
                    // These casts rely on the entries written by the pause branch. The change
                    // guard above means this branch only runs after that one.
                    Pause = (bool)m_State["Pause"];
                    PlatformInput.IsEnabled = (bool)m_State["Input"];
                }

                m_bEmergencyPause = value;
            }
        }
    }

    /// <summary>
    /// Pause support
    /// </summary>
    public bool Pause {
        // Pause is read straight from Time.timeScale, so a scale such as 0.5 counts as not paused.
        // Clearing pause always sets the scale to 1, not to any earlier value.
        get { return Time.timeScale == 0f; }
        set { Time.timeScale = value ? 0f : 1f; }
    }

    /// <summary>
    /// Current wind angle
    /// </summary>
    public float WindAngle {
        get {
            // The debug values are used when debug control is on or when no level is loaded.
            if (!DebugWindControl && SailboatLevel.Current != null) {
                return SailboatLevel.Current.WindAngleNormalized;
            }

            return DebugWindAngle;
        }
    }

    /// <summary>
    /// Current wind multiplier
    /// </summary>
    public float WindMultiplier {
        get {
            if (!DebugWindControl && SailboatLevel.Current != null) {
                return SailboatLevel.Current.WindMultiplier;
            }

            return DebugWindMultiplier;
        }
    }

    /// <summary>
    /// Level borders
    /// </summary>
    public Rect MapSize {
        get {
            // Without a loaded level this falls back to a 2000 by 2000 area centred on the origin.
            // The setter does nothing in that case.
            return SailboatLevel.Current ? SailboatLevel.Current.MapSize : new Rect(-1000, -1000, 2000, 2000);
        }
        set {
            if (SailboatLevel.Current != null) {
                SailboatLevel.Current.MapSize = value;
            }
        }
    }

    /// <summary>
    /// Wind in current level
    /// </summary>
    public Vector3 Wind {
        get {
            // WindNormal has unit length, so the wind's magnitude equals WindMultiplier.
            return WindNormal * WindMultiplier;
        }
    }

    /// <summary>
    /// Normal to wind
    /// </summary>
    public Vector3 WindNormal {
        get {
            // This rotates +X about the up axis by minus the angle. An angle of 0 points along +X,
            // and an angle of 90 points along +Z.
            return Quaternion.AngleAxis(-WindAngle, Vector3.up) * Vector3.right;
        }
    }

    #endregion

    /// <summary>
    /// Get reference to GlobalGameData
    /// </summary>
    /// <returns>A reference</returns>
    public static GlobalGameData Get() {
        // This uses the same lazy lookup as Instance.
        if (s_Instance == null) s_Instance = FindObjectOfType(typeof(GlobalGameData)) as GlobalGameData;
        return s_Instance;
    }

    /// <summary>
    /// Format time as mm::ss::cc
    /// </summary>
    /// <param name="fTime">The time</param>
    /// <returns>Formatted time</returns>
    public static string FormatTime(float fTime) {
        // Negative times give "n/a", while zero is still formatted.
        if (fTime < 0) return "n/a";

        // For 125.37 this gives 125, then 5 from the remainder and 2 from the division, and 37
        // cents, so the text is "02:05:37".
        int nTotalSeconds = (int)fTime;
        int nSeconds = nTotalSeconds % 60;
        int nMinutes = nTotalSeconds / 60;
        int nCents = (int)(fTime * 100f) % 100;

        return new StringBuilder().Append(nMinutes.ToString("00")).Append(":")
            .Append(nSeconds.ToString("00")).Append(":").Append(nCents.ToString("00")).ToString();
    }

    /// <summary>
    /// Format time as mm::ss::cc
    /// </summary>
    /// <param name="fTime">Time</param>
    /// <param name="notAvailable">Text showed when time is invalid or equal to zero</param>
    /// <returns>Formatted time</returns>
    public static string FormatTime(float fTime, string notAvailable) {
        // Unlike the other overload, zero also counts as not available here.
        if (fTime <= 0) return notAvailable;

        int nTotalSeconds = (int)fTime;
        int nSeconds = nTotalSeconds % 60;
        int nMinutes = nTotalSeconds / 60;
        int nCents = (int)(fTime * 100f) % 100;

        return new StringBuilder().Append(nMinutes.ToString("00")).Append(":")
            .Append(nSeconds.ToString("00")).Append(":").Append(nCents.ToString("00")).ToString();
    }

    /// <summary>
    /// Retrieve player level from experience points count
    /// </summary>
    /// <param name="nXP">Experience points</param>
    /// <param name="current">Output, current player level</param>
    /// <param name="next">Output, next player level</param>
    public void GetPlayerLevel(int nXP, out PlayerLevel current, out PlayerLevel next) {
        current = null;
        next = null;

        int index = 0;
        // This expects PlayerLevels sorted by ascending XPRequired and stops at the first level
        // the XP doesn't reach. With requirements 0, 100 and 300 and 150 XP, current is index 1
        // and next is index 2.
        while (index < PlayerLevels.Length && PlayerLevels[index].XPRequired <= nXP) {
            current = PlayerLevels[index];
            index++;
        }

        // This throws rather than returning null, both when no levels are defined and when the
        // first level needs more XP than given.
        if (current == null) {
            if (PlayerLevels.Length == 0) {
                throw new InvalidOperationException("Nie ma zdefiniowanych poziomów gracza");
            } else {
                throw new InvalidOperationException("Pierwszy poziom wymaga za duży");
            }
        }

        // next is null when the player is already at the top level.
        next = (index < PlayerLevels.Length) ? PlayerLevels[index] : null;
    }

    /// <summary>
    /// Get player skill
    /// </summary>
    /// <param name="skill">Skill type</param>
    /// <returns>The skill setup</returns>
    public PlayerSkill GetSkill(Skill skill) {
        for (int i = 0; i < Skills.Length; i++) {
            var item = Skills[i];
            if (item.Type == skill) return item;
        }

        throw new ArgumentException("Nie ma skilla " + skill);
    }

    /// <summary>
    /// Upgrade the skill level
    /// </summary>
    /// <param name="skill">The skill to upgrade</param>
    public void UpgradeSkill(Skill skill) {
        var current = GetSkill(skill);

        if (current.Level >= current.MaxLevel) {
            throw new InvalidOperationException("Skill " + skill + " ma już maksymalny poziom");
        }

        // The in-memory level and the stored preference are updated in the same statement, so they
        // stay equal.
        SailboatPrefs.Skills[skill] = ++current.Level;
    }

    /// <summary>
    /// Decreases the skill level
    /// </summary>
    /// <param name="skill">The skill to degrade</param>
    public void DegradeSkill(Skill skill) {
        var current = GetSkill(skill);

        if (current.Level <= 0) {
            throw new InvalidOperationException("Skill " + skill + " ma już minimalny poziom");
        }

        // The in-memory level and the stored preference are updated together here as well.
        SailboatPrefs.Skills[skill] = --current.Level;
    }

    /// <summary>
    /// Refreshes all skills data from preferences
    /// </summary>
    public void RefreshSkills() {
        for (int i = 0; i < Skills.Length; i++) {
            // GetSkill and these loops expect each Skills entry to have a stored preference for
            // its type.
            Skills[i].Level = SailboatPrefs.Skills[Skills[i].Type];
        }
    }

    /// <summary>
    /// Get current player level
    /// </summary>
    /// <param name="nXP">Experience points</param>
    /// <returns>Current player level</returns>
    public PlayerLevel GetPlayerLevel(int nXP) {
        PlayerLevel playerCurrent, playerNext;

        GetPlayerLevel(nXP, out playerCurrent, out playerNext);
        return playerCurrent;
    }

    /// <summary>
    /// Get level number of a PlayerLevel instance
    /// </summary>
    /// <param name="level">The level</param>
    /// <returns>Level number</returns>
    public int GetLevelNumber(PlayerLevel level) {
        // Levels are matched by reference. The result is one-based, or -1 when the level is not in
        // PlayerLevels.
        for (int i = PlayerLevels.Length - 1; i >= 0; i--) {
            if (level == PlayerLevels[i]) {
                return i + 1;
            }
        }

        return -1;
    }

    /// <summary>
    /// Launch game rankings
    /// </summary>
    public void LaunchRankings() {
        GameCenterObject.ShowRankings();
    }

    /// <summary>
    /// Unlocks achivement
    /// </summary>
    /// <param name="nAchivement">The achivement</param>
    public void UnlockAchivement(int nAchivement) {
        GameCenterObject.UnlockAchievement(nAchivement);
    }

    /// <summary>
    /// Submit score
    /// </summary>
    /// <param name="nLeaderboard">The leaderboard</param>
    /// <param name="nScore">Score</param>
    /// <param name="fTime">Time, or -1 if not applicable</param>
    public void SubmitScore(int nLeaderboard, int nScore, float fTime) {
        GameCenterObject.SubmitScore(nLeaderboard, nScore, fTime);
    }

    /// <summary>
    /// Submit multiple scores batch
    /// </summary>
    /// <param name="scores">The scores</param>
    /// <param name="silent">Silent submit</param>
    public void BatchSubmitScores(IEnumerable scores, bool silent) {
        foreach (HighScoreEntry entry in scores) {
            SubmitScoreNow(entry.LeaderboardID, entry.Score, entry.Time);
        }
    }

    /// <summary>
    /// Submit high score
    /// </summary>
    /// <param name="nLeaderboard">The leaderboard</param>
    /// <param name="nScore">Score</param>
    /// <param name="fTime">Time, or -1 if not applicable</param>
    public void SubmitScoreNow(int nLeaderboard, int nScore, float fTime) {
        GameCenterObject.SubmitScore(nLeaderboard, nScore, fTime);
    }

    /// <summary>
    /// Submit score
    /// </summary>
    /// <param name="nLeaderboard">The leaderboard</param>
    /// <param name="nScore">Score</param>
    public void SubmitScoreNow(int nLeaderboard, int nScore) {
        GameCenterObject.SubmitScore(nLeaderboard, nScore, -1);
    }


    // Load appropriate level
    /// <summary>
    /// Load a level
    /// </summary>
    /// <param name="nLevel">Zero based level number</param>
    public void LoadLevel(int nLevel) {
        if (nLevel < 0) throw new ArgumentOutOfRangeException("Numer poziomu musi być >= 0!");

        // The upper bound of nLevel is left to the ModeInfo indexer.
        SailboatLevelInfo level = ModeInfo[nLevel];

        // Set the proper scene
        if (level.IsTutorial) {
            // SwitchScene has to run before any loading screen is chosen. A changed scene requests
            // the full loading screen, and the same scene requests the flash one.
            SwitchScene(Scene.Turorial);
        } else if (level.RaceType == SailboatRaceType.Plane) {
            SwitchScene(Scene.Flight);
        } else {
            SwitchScene(Scene.Game);
        }

        // Set the proper level
        if (SailboatPrefs.Level == nLevel) {
            SailboatPrefs.RepeatCount++;
        } else {
            SailboatPrefs.Level = nLevel;
            SailboatPrefs.RepeatCount = 0;
        }

        // Prepare a delegate
        NoArgsMethod levelLoad = null;

        if (level.RaceType == SailboatRaceType.Plane) {
            levelLoad = delegate() {
                Application.LoadLevel("SailboatRacing_flight_PRO");
            };
        } else if (level.IsTutorial) {
            levelLoad = delegate() {
                Application.LoadLevel("SailboatRacing_tutorial");
            };
        } else {
            levelLoad = delegate() {
                Application.LoadLevel("SailboatRacing_game_PRO");
            };
        }

        // Pick up a quote
        if (LoadingScreenTexts.Length > 0) {
            // The integer Random.Range excludes its maximum, so any index into the array can be
            // picked.
            var nIndex = UnityEngine.Random.Range(0, LoadingScreenTexts.Length);
            SailboatPrefs.LoadingScreenText = LoadingScreenTexts[nIndex];
        }

        // Show a loading screen
        if (SailboatPrefs.ShowLoadingScreen) {
            ((LoadingScreen)Instantiate(LoadingScreen)).FadeOut(levelLoad);
        } else if (SailboatPrefs.ShowFlashLoadingScreen) {
            ((LoadingScreen)Instantiate(FlashLoadingScreen)).FadeOut(levelLoad);
        }
    }

    /// <summary>
    /// Load main menu screen
    /// </summary>
    public void LoadMenu(MainMenuCameraScript.Dialog dialog) {
        // Only leaving a non-menu scene forces the full loading screen and pauses sound.
        if (SailboatPrefs.Scene != Scene.Menu) {
            SailboatPrefs.ShowLoadingScreen = true;

            SoundManager.Instance.Pause = true;

            SailboatPrefs.Scene = Scene.Menu;
        }

        // A level of -1 makes the next Awake leave LevelInfo null.
        SailboatPrefs.Level = -1;
        SailboatPrefs.RepeatCount = 0;
        SailboatPrefs.MainMenuDialog = dialog;

        NoArgsMethod level = delegate() {
            Application.LoadLevel("SailboatRacing_menu_PRO");
        };

        // Show a loading screen
        if (SailboatPrefs.ShowLoadingScreen) {
            ((LoadingScreen)Instantiate(LoadingScreen)).FadeOut(level);
        } else {
            // Without a loading screen the menu scene loads at once.
            level();
        }
    }

    /// <summary>
    /// Get material for medal
    /// </summary>
    /// <param name="medal">The medal</param>
    /// <returns>The material</returns>
    public Material GetMedal(Medal medal) {
        switch (medal) {
            case Medal.Gold:
                return MaterialMedalGold;
            case Medal.Silver:
                return MaterialMedalSilver;
            case Medal.Bronze:
                return MaterialMedalBronze;
            default:
                return MaterialMedalNone;
        }
    }

    /// <summary>
    /// Gets material for given medal
    /// </summary>
    /// <param name="level">The level description</param>
    /// <returns>The medal material</returns>
    public Material GetMedal(SailboatLevelInfo.Description level) {
        return level.IsAvailable ? GetMedal(level.Medal) : MaterialMedalUnavailable;
    }

    public void GetMedalUV(Medal medal, out Vector2 vStart, out Vector2 vEnd) {
        vStart.y = 0;
        vEnd.y = 1;
        // The medal texture is read as four quarter-width cells: gold, silver, bronze, then none.
        if (medal == Medal.Gold) vStart.x = 0f;
        else if (medal == Medal.Silver) vStart.x = 0.25f;
        else if (medal == Medal.Bronze) vStart.x = 0.5f;
        else vStart.x = 0.75f;
        vEnd.x = vStart.x + 0.25f;
    }

    /// <summary>
    /// Restore the game data
    /// </summary>
    public void Restore() {
        // Restore failures are only logged, so Awake goes on with whatever settings are present.
        try {
            SailboatLevelsSettings.Instance.Restore();
        } catch (Exception e) {
            Debug.Log(e);
        }
    }

    #region Unity

    /// <summary>
    /// Restore data and prepare current mode and level
    /// </summary>
    void Awake() {

        // Restore from backup
        Restore();

        // Prepare level and mode
        int nLevel = SailboatPrefs.Level;
        GameMode nMode = SailboatPrefs.GameMode;

        ModeInfo = SailboatLevelsSettings.Instance[nMode];

        // LevelInfo stays null when there is no mode or the stored level is negative, as it is in
        // the menu.
        LevelInfo = ModeInfo != null && nLevel >= 0 ? ModeInfo[nLevel] : null;

        // Refresh skills from preferences
        for (int i = 0; i < Skills.Length; i++) {
            Skills[i].Level = SailboatPrefs.Skills[Skills[i].Type];
        }
    }

    /// <summary>
    /// Cleanup
    /// </summary>
    void OnDestroy() {
    }

    /// <summary>
    /// Show the loading screen fade in
    /// </summary>
    void Start() {
        // -1 is Unity's never-sleep value, which keeps the screen on during play.
        Screen.sleepTimeout = -1;

        if (SailboatPrefs.ShowLoadingScreen) {
            var screen = (LoadingScreen)Instantiate(LoadingScreen);
            screen.FadeIn(
                delegate() {
                    Destroy(screen.gameObject);
                }
            );
        } else if (SailboatPrefs.ShowFlashLoadingScreen) {
            var screen = (LoadingScreen)Instantiate(FlashLoadingScreen);
            screen.FadeIn(
                delegate() {
                    Destroy(screen.gameObject);
                }
            );
        }

        // The flags are cleared once the fade-in starts, so a later Start shows nothing unless a
        // new load sets them again.
        SailboatPrefs.ShowFlashLoadingScreen = SailboatPrefs.ShowLoadingScreen = false;
    }

    /// <summary>
    /// Quitting
    /// </summary>
    void OnApplicationQuit() {


        Profiler.PrintResults();
    }

    /// <summary>
    /// Support for screenshots
    /// </summary>
    /// <returns>Coroutine</returns>
    IEnumerator GetScreenshotCoroutine() {
        int nScreenShotNo = 0;
        while (true) {
            // Waiting for the end of the frame makes the capture include the fully rendered frame.
            // Each capture gets the next number in its file name.
            yield return new WaitForEndOfFrame();
            if (Input.GetKey(KeyCode.F1)) {
                Application.CaptureScreenshot(string.Format("screenshot_{0:000}.png", nScreenShotNo++));
            }
        }
    }

    #endregion

    // Support for scene switch
    void SwitchScene(Scene scene) {
        if (SailboatPrefs.Scene != scene) {
            SailboatPrefs.ShowLoadingScreen = true;
            SailboatPrefs.Scene = scene;
        } else {
            SailboatPrefs.ShowFlashLoadingScreen = true;
        }
    }
}
