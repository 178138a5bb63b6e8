/*
 * Runs one race from setup to the results screen as a Unity component on the camera object. Start
 * loads the map and the level, then a chain of coroutines shows the pre-race dialogs, flies the
 * countdown camera, waits through gameplay and runs the finish screens; each state starts the next
 * one with StartCoroutine. m_eGameState is shared by these coroutines, Update, the pause menu, the
 * app-pause handler and SaveData: pausing by Escape only opens during GAMEPLAY, and saving only
 * writes while END_MENU. Results flow from the player's lap counter into the level info, into XP
 * and skill points in SailboatPrefs, and then into the results dialog and achievement unlocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SailboatCommons;
using UnityEngine;

/// <summary>
/// Also owns the camera zoom: height, distance and field of view are recomputed from CameraZoom
/// whenever the zoomer or a scripted camera move changes it.
/// </summary>
public class MainLoop : MonoBehaviour
{
    /// <summary>
    /// Two ends of a range that UpdateCamera interpolates between, using CameraZoom as the factor:
    /// zoom 0 gives the Min values and zoom 1 gives the Max values.
    /// </summary>
    [Serializable]
    public class CameraParams
    {
        public float MaxDistance;
        public float MinDistance;
        public float MaxHeight;
        public float MinHeight;
        /// <summary>
        /// Field of view limits in degrees; with these defaults a zoom of 0.5 gives a target FOV of
        /// 25.
        /// </summary>
        public float MinFOV = 15, MaxFOV = 35;
    }
    /// <summary>
    /// Zoom factor applied in Start, so the camera begins at the Max end of every range.
    /// </summary>
    public const float START_CAMERA_ZOOM = 1.0f;

    /// <summary>
    /// Raised by GetGameFinishedState once the medal is decided and the applause has started, with
    /// the finish time and the level that was just raced.
    /// </summary>
    public static event Action<float, SailboatLevelInfo> EventGameFinished;
    /// <summary>
    /// Raised before SetScore is called on the level info, so listeners still see the level's
    /// earlier best time.
    /// </summary>
    public static event Action<float, SailboatLevelInfo> EventFinishLine;

    /// <summary>
    /// UpdateCamera picks between these by whether the follow camera rotates with its target.
    /// </summary>
    public CameraParams CameraPramsStationary, CameraParamsRotating;
    /// <summary>
    /// Used as a Lerp factor, and Mathf.Lerp clamps it to 0..1. GetGameFinishedState overwrites it
    /// for one UpdateCamera call per frame during the closing camera move and puts it back right
    /// after.
    /// </summary>
    public float CameraZoom;
    /// <summary>
    /// Its children, inactive ones included, become the NPC boats that are filled into opponent
    /// slots in order.
    /// </summary>
    public Transform OpponentsContainer;
    /// <summary>
    /// Played one after another by GetApplauseCoroutine; the array length caps how many clips a
    /// medal can trigger.
    /// </summary>
    public AudioSource[] Applauses;
    /// <summary>
    /// Seconds waited after each applause clip before the next one starts.
    /// </summary>
    public float ApplauseSoundLength;
    public Boat Boat;
    /// <summary>
    /// Multiplier on each segment's interpolation factor during the countdown camera flight; the
    /// camera reaches a point once fDelta times this value reaches 1.
    /// </summary>
    public float CountdownCameraSpeed = 1.0f;
    /// <summary>
    /// Seconds the XP counter holds its first frame before it starts counting up.
    /// </summary>
    public float XPCountTimeWait;
    public Renderer _Vignette;

    /// <summary>
    /// Copy of the NPC boats found under OpponentsContainer; SetOpponent uses the index into this
    /// array as the opponent slot number.
    /// </summary>
    private SailboatBoatNPC[] opponents;

    private GlobalGameData Data;
    private FallowCameraScript m_Camera;
    private GUISailboat m_GUI;
    private SailboatGhost m_GhostRecorder;
    private SailboatGhostPlayer m_GhostPlayer;
    /// <summary>
    /// Set when the auto-sail option is toggled in the pause menu; HandleAchievements grants the
    /// auto-sail achievements only while it is still false.
    /// </summary>
    private bool m_bSailorChanged;
    /// <summary>
    /// Guards SaveData and StopGhostsCoroutine so the records and the ghost are written once per
    /// finish; GetGameFinishedState resets it when it starts.
    /// </summary>
    private bool m_bDataSaved;
    /// <summary>
    /// Result of SetScore for this finish; SaveData stores the best time only when it is true.
    /// </summary>
    private bool m_bNewBestTime;
    /// <summary>
    /// Result of SetPosition for this finish; SaveData stores the place only when it is true.
    /// </summary>
    private bool m_bNewBestPosition;
    /// <summary>
    /// Finishing place in Duel and Race modes, -1 in other modes; it also picks which ranking row
    /// blinks.
    /// </summary>
    private int m_nPlayerPosition;
    /// <summary>
    /// Handle of the running XP count-up; GetXPAnimationCoroutine sets it back to null when it
    /// ends.
    /// </summary>
    private Coroutine m_XPCoroutine;

    /// <summary>
    /// PAUSE_MENU is entered by GetPauseState and replaced by the earlier state when the menu
    /// closes.
    /// </summary>
    private enum EGameState { START_MENU, GAMEPLAY, END_MENU, PAUSE_MENU };
    private EGameState m_eGameState;
    /// <summary>
    /// Lets code outside the skill loop end it; EvRefreshSkills sets it, and
    /// GetNextPlayerLevelState clears it on entry.
    /// </summary>
    private bool m_bForceCloseSkillMenu = false;

    /// <summary>
    /// Caches the global data and the follow camera on this same object before Start runs, because
    /// Start and every state coroutine use both.
    /// </summary>
    public void Awake()
    {
        Data = GlobalGameData.Get();
        m_Camera = GetComponent<FallowCameraScript>();
    }

    private void OnDestroy()
    {
    }

    private void OnApplicationQuit()
    {
        // Stops the state chain so no coroutine keeps running while the application shuts down.
        StopAllCoroutines();
    }

    /// <summary>
    /// Prepares the race scene and hands control to GetBeforeGameStartState. It throws if there is
    /// no GUI or no level info, so in those cases the state chain never starts.
    /// </summary>
    private void Start()
    {
        // Reset before the zoomer is given this value below.
        CameraZoom = START_CAMERA_ZOOM;
        m_GhostRecorder = (SailboatGhost)FindObjectOfType(typeof(SailboatGhost));
        m_GhostPlayer = (SailboatGhostPlayer)FindObjectOfType(typeof(SailboatGhostPlayer));
        // The true argument includes inactive children, so disabled NPC boats still get a slot.
        SailboatBoatNPC[] opponents_in_scene = OpponentsContainer.GetComponentsInChildren<SailboatBoatNPC>(true);
        this.opponents = new SailboatBoatNPC[opponents_in_scene.Length];
        for (int i = 0; i < opponents_in_scene.Length; ++i)
        {
            this.opponents[i] = opponents_in_scene[i];
        }
        //WYbieranie challengu domyslnego
        if (Application.isEditor)
        {
            // In the editor the scene can be played directly, so the first mode in the settings is
            // taken when none was chosen.
            if (GlobalGameData.Get().ModeInfo == null)
            {
                foreach (SailboatModeInfo info in SailboatLevelsSettings.Instance.Modes)
                {
                    GlobalGameData.Get().ModeInfo = info;
                    break;
                }
            }
            // A tutorial level is replaced as well, by the first non-tutorial level of the mode;
            // if every level is a tutorial, a null selection stays null and Start throws below.
            if ((GlobalGameData.Get().LevelInfo == null) || GlobalGameData.Get().LevelInfo.IsTutorial)
            {
                foreach (SailboatLevelInfo level_info in GlobalGameData.Get().ModeInfo.GetLevels())
                {
                    if (!level_info.IsTutorial)
                    {
                        GlobalGameData.Get().LevelInfo = level_info;
                        break;
                    }
                }
            }
        }
        //laduj mape
        Application.LoadLevelAdditive(GlobalGameData.Get().ModeInfo.Map);
        //cacheuj GUI
        m_GUI = GUISailboat.Instance;
        // Every dialog and the game panel are reached through this instance, so the race cannot
        // run without it.
        if (m_GUI == null)
        {
            throw new InvalidOperationException("Nie ma GUI.");
        }
        // In-game dialog buttons are routed to DialogInGame_ButtonClicked, which acts only on the
        // pause button.
        m_GUI.DialogInGame.ButtonClicked += DialogInGame_ButtonClicked;
        // The zoomer is optional here; when present it starts at CameraZoom and reports every
        // change to Zoomer_ZoomChanged.
        if (m_GUI.PanelGame.Zoomer != null)
        {
            m_GUI.PanelGame.Zoomer.Zoom = CameraZoom;
            m_GUI.PanelGame.Zoomer.ZoomChanged += Zoomer_ZoomChanged;
        }
        //wybiernaie levelu
        if (GlobalGameData.Get().LevelInfo != null)
        {
            // Loads the level by its full name and publishes it as SailboatLevel.Current, which
            // every later state reads.
            SailboatLevel.Current = SailboatLevelsLoader.Instance.LoadLevel(Data.LevelInfo.FullName);
            // First state of the chain; each state coroutine starts the one after it.
            StartCoroutine(GetBeforeGameStartState());
        }
        else
        {
            throw new InvalidOperationException("Nie ma bieżącego poziomu.");
        }
    }

    /// <summary>
    /// Editor context-menu entries that play one, two or three applause clips for testing.
    /// </summary>
    [ContextMenu("Play bronze applause")]
    private void PlayBronzeApplause()
    {
        StartCoroutine(GetApplauseCoroutine(1));
    }

    [ContextMenu("Play silver applause")]
    private void PlaySilverApplause()
    {
        StartCoroutine(GetApplauseCoroutine(2));
    }

    [ContextMenu("Play gold applause")]
    private void PlayGoldApplause()
    {
        StartCoroutine(GetApplauseCoroutine(3));
    }

    /// <summary>
    /// Plays the first nRepeatCount clips in order and waits ApplauseSoundLength after each. A
    /// count of 0 plays nothing, and a count above the array length stops at the last clip.
    /// Example: a medal value of 2 with three clips plays clips 0 and 1 over two waits.
    /// </summary>
    protected IEnumerator GetApplauseCoroutine(int nRepeatCount)
    {
        for (int i = 0; i < nRepeatCount && i < Applauses.Length; ++i)
        {
            Applauses[i].Play();
            yield return new WaitForSeconds(ApplauseSoundLength);
        }
    }


    /// <summary>
    /// Runs the skill-upgrade dialog until the player spends all points and closes it, presses
    /// Escape while Close is clickable, or picks Repeat or Next. A per-skill tally of points spent
    /// in this session limits the minus buttons to those points, so earlier upgrades cannot be
    /// undone here.
    /// </summary>
    private IEnumerator GetNextPlayerLevelState()
    {
        GUIDialog3DScript dialog = m_GUI.DialogNextPlayerLevel;
        PlayerLevel level = GlobalGameData.Get().CurrentPlayerLevel;
        //Jesli level danego skilla wzrosl to wyswietl level up...
        Hashtable cache = new Hashtable();
        foreach (Skill skill in Enum.GetValues(typeof(Skill)))
        {
            cache[skill] = 0;
        }

        //wyswietlanie
        dialog.Anim.Revert = false;
        dialog.Show();
        GUIDialog3DScript.Ctrl textLevel = dialog.GetCtrl("TextLevel");
        textLevel.Format(level.Name);
        GUIDialog3DScript.Ctrl textLevelNo = dialog.GetCtrl("TextLevelNo");
        // CurrentPlayerLevelNo counts from zero, so 1 is added for display.
        textLevelNo.Format(Data.CurrentPlayerLevelNo + 1);
        GUIDialog3DScript.Ctrl close = dialog.GetCtrl("ButtonClose");
        GUICtrlAnim exitAnim = close.Anim;
        // The Close button animation starts reverted at phase -1; the loop plays it forward once
        // no points remain.
        exitAnim.Revert = true; exitAnim.Phase = -1.0f;

        // Total levels still open across all skills. Stored points are clamped to it so the player
        // never holds more points than can be spent. Example: two skills at 3/5 and 5/5 give 2, so
        // 4 stored points become 2.
        int sumSkill = 0;
        foreach (Skill skill in Enum.GetValues(typeof(Skill)))
        {
            PlayerSkill playerSkill = Data.GetSkill(skill);
            sumSkill += (playerSkill.MaxLevel - playerSkill.Level);
        }
        if (SailboatPrefs.SkillPoints > sumSkill)
            SailboatPrefs.SkillPoints = sumSkill;

        // Points at the start of the session, shown as the total next to the points left.
        int nSkillPoints = SailboatPrefs.SkillPoints;
        bool bFirst = true;
        bool bClosePressed = false;
        m_bForceCloseSkillMenu = false;
        while (!m_bForceCloseSkillMenu)
        {
            foreach (Skill skill in Enum.GetValues(typeof(Skill)))
            {
                string prefix = "Upgrade" + skill;
                PlayerSkill playerSkill = Data.GetSkill(skill);
                // The plus button is active only when the skill is below its maximum and points
                // remain.
                bool bMaxLevel = playerSkill.Level == playerSkill.MaxLevel;
                bool bActive = !bMaxLevel && SailboatPrefs.SkillPoints > 0;
                GUIDialog3DScript.Ctrl button = dialog.GetCtrl(prefix + "/ButtonAdd").SetClickable(bActive);
                GUICtrlAnim anim = button;
                // On the first pass every animation is restarted and set reverted, so the check
                // below then plays it toward its true state.
                if (bFirst)
                {
                    anim.RestartAnimation(); anim.Revert = true;
                }
                // Revert equal to bActive means the button shows the opposite state, so its
                // animation is replayed toward the new one; enabling it lets a finished animation
                // run again.
                if (bActive == anim.Revert)
                {
                    anim.Restart(!bActive);
                    if (!anim.enabled)
                        anim.enabled = true;

                }
                // The minus button is active only for skills that received points in this session.
                bActive = ((int)cache[skill]) > 0;
                button = dialog.GetCtrl(prefix + "/ButtonSub").SetClickable(bActive);
                anim = button;
                if (bFirst)
                {
                    anim.RestartAnimation(); anim.Revert = true;
                }
                if (bActive == anim.Revert)
                {
                    anim.Restart(!bActive);
                    if (!anim.enabled)
                        anim.enabled = true;
                }
                dialog.GetCtrl(prefix + "/Current").Format(playerSkill.Value);
                // The increment label is hidden once the skill is at its maximum level.
                dialog.GetCtrl(prefix + "/Increase").Format(playerSkill.Increment).SetActive(!bMaxLevel);
                dialog.GetCtrl(prefix + "/Name").Format(playerSkill.Name);
            }
            int nCurrentSkillPoints = SailboatPrefs.SkillPoints;
            dialog.GetCtrl("TextPointsLeft").Format(nCurrentSkillPoints, nSkillPoints);
            bFirst = false;
            // Close becomes clickable only when no points are left; while points remain it stays
            // disabled and its animation reverted.
            if (nCurrentSkillPoints == 0)
            {
                close = dialog.GetCtrl("ButtonClose"); close.SetClickable(true);
                if (exitAnim.Revert)
                {
                    exitAnim.Restart(false);
                }
            }
            else
            {
                if (!exitAnim.Revert)
                {
                    exitAnim.Restart(true);
                }
                dialog.GetCtrl("ButtonClose").SetClickable(false);
            }

            // Waits frame by frame for a button press or Escape.
            while (dialog.PressedButton == null && !Input.GetKeyDown(KeyCode.Escape))
                yield return null;
            // Escape leaves only when Close is already clickable; otherwise the loop repeats and
            // redraws the dialog.
            if (!Input.GetKeyDown(KeyCode.Escape))
                switch (dialog.PressedButton.name)
                {
                    case "ButtonRepeat":
                        Data.LoadLevel(SailboatPrefs.Level);
                        break;
                    case "ButtonNext":
                        // Clamped to the last level index, so on the final level Next reloads that
                        // same level. Example: level 5 with Count 6 loads 5, as does level 5 with
                        // Count 5... clamped to 4.
                        Data.LoadLevel(Mathf.Min(SailboatPrefs.Level + 1, SailboatLevelsLoader.Instance.Count - 1));
                        break;
                    case "ButtonClose":
                        bClosePressed = true;
                        break;
                    default:
                        // Upgrade buttons are named ButtonAdd or ButtonSub under a parent named
                        // Upgrade followed by the Skill name, so the parent name gives the skill.
                        // A parent whose rest is not a Skill value makes Enum.Parse throw.
                        string prefix = dialog.PressedButton.transform.parent.name;
                        string skillName = prefix.Replace("Upgrade", String.Empty);
                        Skill skill = (Skill)Enum.Parse(typeof(Skill), skillName);
                        if (dialog.PressedButton.name == "ButtonAdd")
                        {
                            // Adding spends one stored point, raises the skill and turns its
                            // current value green.
                            if (SailboatPrefs.SkillPoints > 0)
                            {
                                cache[skill] = ((int)cache[skill]) + 1;
                                SailboatPrefs.SkillPoints--;
                                Data.UpgradeSkill(skill);
                                dialog.GetCtrl(prefix + "/Current").SetMaterial(Data.MaterialTextGreen);
                            }
                        }
                        else
                        {
                            // Removing only takes back points added in this session; the value
                            // turns white again once none remain added to that skill.
                            int nAdded = (int)cache[skill];
                            if (nAdded > 0)
                            {
                                cache[skill] = nAdded = (int)cache[skill] - 1;
                                Data.DegradeSkill(skill);
                                SailboatPrefs.SkillPoints++;
                            }
                            if (nAdded == 0)
                                dialog.GetCtrl(prefix + "/Current").SetMaterial(Data.MaterialTextWhite);
                        }
                        // Clears the press so the next wait sees a new one; the Repeat, Next and
                        // Close cases leave the press in place.
                        dialog.ClearResult();
                        break;
                }
            else
                if (dialog.GetCtrl("ButtonClose").Clickable)
                    break;
            if (bClosePressed)
                break;
            yield return null;
        }
        //osiagnięcie: „Sail me rich”
        //Reward: Oyster-Pye Island (and all following islands) will be populated with people! Also learn: Captain Luffy will show up.
        if (Data.GetSkill(Skill.Speed).Level >= 10)
            Data.UnlockAchivement(216614);
        // Waits for the dialog's closing animation before closing it.
        yield return StartCoroutine(dialog.WaitForAnimation(true, true));
        dialog.Close();
    }

    /// <summary>
    /// Ends the ghost recording and the ghost playback after a 1.5 second delay, at most once per
    /// finish, guarded by m_bDataSaved.
    /// </summary>
    private IEnumerator StopGhostsCoroutine(bool bNewBestScore)
    {
        if (!m_bDataSaved)
        {
            yield return new WaitForSeconds(1.5f); //nie wiem dlaczego jak tu daje wiecej to fizyka jest inajczej
            m_GhostRecorder.EndGhost(bNewBestScore);
            m_GhostPlayer.EndGhost();
            m_bDataSaved = true;
        }
    }

    /// <summary>
    /// Counts finished rivals with a smaller finish time than the player's, plus one. Example:
    /// rivals finished at 60 s and 70 s plus one still racing, player at 65 s, gives position 2.
    /// Ties do not push the player down, and unfinished rivals do not count.
    /// </summary>
    private int GetPositionAtFinishCrossed(UnityEngine.Object[] counters, SailboatLapCounter player)
    {
        int nPosition = 1;
        foreach (SailboatLapCounter counter in counters)
        {
            if (counter == player) continue;
            if (counter.Finished && counter.FinishTime < player.FinishTime) ++nPosition;
        }
        return nPosition;
    }
    /// <summary>
    /// Finish state: records the result, awards XP, plays the closing camera move, shows the
    /// ranking in races and then the results dialog, and loops on its buttons until one loads a
    /// scene. The next-player-level path closes the results, runs GetNextPlayerLevelState and
    /// reopens them, which is why the button loop can repeat.
    /// </summary>
    private IEnumerator GetGameFinishedState()
    {
        // END_MENU has to be set before SaveData will write anything.
        m_eGameState = EGameState.END_MENU;
        m_bDataSaved = false;
        m_bNewBestTime = false;
        m_bNewBestPosition = false;
        m_nPlayerPosition = -1;
        SailboatLapCounter playerCounter = Boat.GetComponent<SailboatLapCounter>();
        // Forcing the finish keeps FinishTime valid for the score and the ranking below.
        if (!playerCounter.Finished)
        {
            Debug.LogError("Bledny stan -> liczenie lapCounter playera nie dostal informacji o zakonczeinu wyscigu");
            playerCounter.ForceFinish();
        }

        SailboatLevelInfo level_info = Data.LevelInfo;
        //zatrażymaj ghost
        m_GhostRecorder.StopRecording(false);
        //wyłącz tekst
        if (this.Boat.TurnAroundText != null)
        {
            this.Boat.TurnAroundText.enabled = false;
            this.Boat.TurnAroundText = null;
        }

        //sprawdź dostępne tryby
        Hashtable dictAvailable = new Hashtable();
        // Snapshot of the modes available before the result is stored; it is compared later to
        // detect a newly unlocked mode.
        foreach (SailboatModeInfo mode in SailboatLevelsSettings.Instance.Modes)
            if (mode.IsAvailable) dictAvailable[mode] = true;

        //punkty
        int nOldPoints = SailboatLevelsSettings.Instance.CollectedPoints;
        float fScore = Boat.GetComponent<SailboatLapCounter>().FinishTime;

        if(EventFinishLine != null)
        {
            EventFinishLine(fScore, level_info);
        }
        //czy padł rekord, wstaw nowy wynik
        m_bNewBestTime = level_info.SetScore(fScore);
        float fBestTime = level_info.BestTime;

        //sprawdz, ktore miejsce w listingu - jezeli w wyscigu
        UnityEngine.Object[] counters = null;
        RaceMode raceMode = level_info.RaceMode;
        // Place is computed only for Duel and Race; TimeAttack keeps position -1 and takes its
        // medal from the time.
        if (raceMode == RaceMode.Duel || raceMode == RaceMode.Race)
        {
            counters = FindObjectsOfType(typeof(SailboatLapCounter));
            SailboatLapCounter playerLapCounter = Boat.GetComponent<SailboatLapCounter>();
            m_nPlayerPosition = GetPositionAtFinishCrossed(counters, playerLapCounter);
            m_bNewBestPosition = level_info.SetPosition(m_nPlayerPosition);
        }

        //sprawdź czy wyścig powominal - i odpowiedni medal
        Medal gainedMedal = level_info.RaceMode == RaceMode.TimeAttack ? level_info.GetMedal(fScore) : level_info.GetMedal(m_nPlayerPosition);

        //ODTWARZANIE OKLASKOW
        StartCoroutine(GetApplauseCoroutine((int)gainedMedal));

        // Raised after the applause starts and before the first one-second wait.
        if(EventGameFinished != null)
        {
            EventGameFinished(fScore, level_info);
        }

        //czekaj chwilę
        yield return new WaitForSeconds(1.0f);
        //XP
        int nCurrentXP = SailboatPrefs.PlayerXP;
        // XP before this race, kept for level-up detection, achievements and unlock checks.
        int nOldXP = nCurrentXP;
        // Level for the old XP, compared further down with the level for the new total to detect a
        // level-up.
        PlayerLevel playerLevel = Data.GetPlayerLevel(nCurrentXP);
        // The XP reward depends on the medal; the new total is written to the prefs at once,
        // before any dialog opens.
        int nNextXP = nCurrentXP + level_info.GetXP(gainedMedal);
        SailboatPrefs.PlayerXP = nNextXP;

        yield return new WaitForSeconds(1.0f);

        // ukryj gui
        CloseAllGUI();

        // One-second wind-down: sail and steer angles decay toward zero, and the zoom eases toward
        // 0.2 for the camera only, while CameraZoom is put back every frame so the player's zoom
        // setting survives.
        float fTimer = 1.0f;
        float fZoom = CameraZoom;
        float fRealZoom = CameraZoom;
        while (fTimer > 0.0f)
        {
            // Lerp from 0 to the current angle multiplies the angle by the remaining time each
            // frame, so the factors stack. Example: timer 1.0, then 0.98, then 0.96 leaves about
            // 94% after three frames.
            Boat.SailAngle = Mathf.Lerp(0.0f, Boat.SailAngle, fTimer);
            Boat.SteerAngle = Mathf.Lerp(0.0f, Boat.SteerAngle, fTimer);
            fZoom = Mathf.Lerp(0.2f, fZoom, fTimer);

            CameraZoom = fZoom;
            fTimer -= Time.deltaTime;
            UpdateCamera();
            CameraZoom = fRealZoom;

            yield return null;
        }
        // Set to zero after the loop because the loop's last factor is usually above 0.
        Boat.SailAngle = 0.0f;
        // Speedboats also lose their thrust.
        if (Data.LevelInfo.RaceType == SailboatRaceType.Speedboat)
            Boat.Thrust = 0.0f;

        //zaprezentuj wynik w zależności od trybu gry
        if (raceMode == RaceMode.Duel || raceMode == RaceMode.Race)
        {
            //wyświetl listing

            GUIDialog3DScript ranking = m_GUI.DialogRanking;
            // Rows are filled before Show so the dialog opens with the final ranking.
            FillRankingTable(ranking, counters);
            ranking.Show();
            ranking.FormatLabel("StageName", level_info.FullName);
            float t = 0.0f;
            while (ranking.PressedButton == null)
            {
                // The player's row blinks: alpha is 0.25·sin(t)+0.75, moving between 0.5 and 1.0,
                // with t going up by 0.1 each frame. The colour is written into the row's
                // material.
                GUIDialog3DScript.Ctrl pos = ranking.GetCtrl("Pos" + m_nPlayerPosition);
                Material mat = pos.Material;
                Color color = mat.color;
                float alpha = 0.25f * Mathf.Sin(t) + 0.75f;
                color.a = alpha;
                mat.color = color;

                GUIDialog3DScript.Ctrl time = ranking.GetCtrl("Time" + m_nPlayerPosition);
                mat = time.Material;
                color = mat.color;
                color.a = alpha;
                mat.color = color;

                t += 0.1f;
                yield return null;
            }
            yield return StartCoroutine(ranking.WaitForAnimation(true, true));
            ranking.Close();
        }

        yield return null; //Proba zniwelowania premature opening of dialog
        yield return null;
        //wyświetl panel z wynikami
        GUIDialog3DScript dialog = m_GUI.DialogLevelFinished;
        // Fills and opens the results dialog with the time, best time and medal.
        ShowFinishedDialog(level_info, fScore, m_bNewBestTime, gainedMedal, dialog);

        //sprawdź czy nowy poziom
        bool bModeUnlocked = false;
        // A mode counts as unlocked when it is available now but was not in the snapshot taken
        // before the score was stored.
        foreach (SailboatModeInfo mode in SailboatLevelsSettings.Instance.Modes)
            if (mode.IsAvailable && !dictAvailable.ContainsKey(mode)) { bModeUnlocked = true; break; }

        //chowam animację mody, gdy żadna nie została odblokowana
        if (!bModeUnlocked)
        {
            // The mode-unlocked button is deactivated and its collider disabled so it cannot be
            // pressed.
            dialog["ButtonModeUnlocked"].gameObject.SetActiveRecursively(false);
            dialog.DisableButton(dialog["ButtonModeUnlocked"].collider);
        }

        /*XP*/
        bool bNextLevel = false;
        // The same level object for old and new XP means no level-up. Otherwise the new level's
        // upgrade points are added and ButtonNext and ButtonLastLevel are removed, so the player
        // goes through the skill dialog.
        if (playerLevel == Data.GetPlayerLevel(nNextXP))
        {
            dialog.FormatLabel("Captain_text", SailboatCaptainTexts.Instance.GetCaptainText(gainedMedal));
            bNextLevel = false;
        }
        else
        {
            dialog.FormatLabel("Captain_text", SailboatCaptainTexts.Instance.GetCaptainTextOnNextLevel());
            // Added once per finish, and only the UpgradePoints of the level finally reached
            // count.
            SailboatPrefs.SkillPoints += Data.GetPlayerLevel(nNextXP).UpgradePoints;
            playerLevel = Data.GetPlayerLevel(nNextXP);
            dialog.GetCtrl("ButtonNext").SetClickable(false).SetActive(false);
            dialog.GetCtrl("ButtonLastLevel").SetClickable(false).SetActive(false);
            bNextLevel = true;
        }

        // The label shows the level for the stored XP, which is already the new total.
        PlayerLevel level = Data.GetPlayerLevel(SailboatPrefs.PlayerXP);
        dialog.GetCtrl("XP/TextLevelName").Format(level.Name);

        //sprawdz które z przycisków ma być widoczny - ze względu na warunki kolejnego poziomu
        ShowAndHideButtonsOnFinishDialog(level_info, nOldPoints, dialog, nNextXP, nOldXP);

        // The XP count runs alongside the button wait; only on a level-up does this state wait for
        // the count to end first.
        m_XPCoroutine = StartCoroutine(GetXPAnimationCoroutine(nCurrentXP, nNextXP, dialog, 1.0f));
        if (bNextLevel)
        {
            yield return m_XPCoroutine;
        }

        nCurrentXP = nNextXP;
        // Achievements are judged on the XP before and after this race.
        HandleAchievements(nOldXP, nCurrentXP, gainedMedal, level_info);
        SailboatAchivements.OnAfterLevelFinished();

        bool done = false;
        while (!done)
        {
            done = true;
            while (dialog.PressedButton == null && !Input.GetKeyDown(KeyCode.Escape))
                yield return null;

            // Saving happens on the first button press or Escape, before any of the scene loads
            // below.
            if (!m_bDataSaved)
            {
                SaveData();
            }
            //odczytaj wciśnięty przycisk
            if (!Input.GetKeyDown(KeyCode.Escape))
            {
                print("Jestem w Get Game Finished - 2 -> " + dialog.PressedButton.name);
                switch (dialog.PressedButton.name)
                {
                    // Both buttons return to the level menu.
                    case "ButtonLastLevel":
                    case "ButtonExit":
                        Data.LoadMenu(MainMenuCameraScript.Dialog.Level);
                        break;
                    case "ButtonRepeat":
                        Data.LoadLevel(SailboatPrefs.Level);
                        break;
                    case "ButtonNext":
                        Data.LoadLevel(Mathf.Min(SailboatPrefs.Level + 1, SailboatLevelsLoader.Instance.Count - 1));
                        break;
                    case "ButtonStageUnlocked":
                        // The stage is found from the XP and point totals before and after this
                        // race; if none is found, nothing is loaded.
                        SailboatLevelInfo unlocked = level_info.Mode.GetNewUnlockedLevel(nOldXP, nCurrentXP, nOldPoints, SailboatLevelsSettings.Instance.CollectedPoints);
                        if (unlocked != null)
                            Data.LoadLevel(unlocked.LevelNo);
                        break;
                    case "ButtonModeUnlocked":
                        Data.LoadMenu(MainMenuCameraScript.Dialog.Mode);
                        break;
                    case "ButtonBoatUnlocked":
                        int boatNo;
                        // Finds which boat became available between the old and new XP, so the
                        // boat menu opens on its page.
                        SailboatBoatSettings.Instance.IsNewBoatUnlocked(nOldXP, nCurrentXP, out boatNo);
                        SailboatPrefs.SelectBoatDialogPageNumber = boatNo;
                        Data.LoadMenu(MainMenuCameraScript.Dialog.SelectBoat);
                        break;
                    // Runs the skill dialog and then reopens the results with the buttons
                    // recomputed; done is cleared so the loop waits for another press.
                    case "ButtonNextPlayerLevel":
                        bNextLevel = false;
                        print("Jestem w Get Game Finished - 5");
                        yield return StartCoroutine(dialog.WaitForAnimation(true, true));
                        print("Jestem w Get Game Finished - 6");
                        yield return StartCoroutine(GetNextPlayerLevelState());
                        dialog.Close();
                        dialog.Anim.Revert = false; dialog.Anim.enabled = true;
                        ShowFinishedDialog(level_info, fScore, m_bNewBestTime, gainedMedal, dialog);
                        ShowAndHideButtonsOnFinishDialog(level_info, nOldPoints, dialog, nCurrentXP, nOldXP);
                        done = false;
                        break;
                }
            }
            else
            {
                // Escape goes to the level menu unless a level-up is pending, in which case it
                // opens the skill dialog just as ButtonNextPlayerLevel does.
                print("Jestem w Get Game Finished - 3");
                //w przypadku wcisniecia ESC
                if (!bNextLevel)
                {
                    print("Jestem w Get Game Finished - 4");
                    Data.LoadMenu(MainMenuCameraScript.Dialog.Level);
                }
                else
                {
                    bNextLevel = false;
                    print("Jestem w Get Game Finished - 5");
                    yield return StartCoroutine(dialog.WaitForAnimation(true, true));
                    print("Jestem w Get Game Finished - 6");
                    yield return StartCoroutine(GetNextPlayerLevelState());
                    dialog.Close();
                    dialog.Anim.Revert = false; dialog.Anim.enabled = true;
                    ShowFinishedDialog(level_info, fScore, m_bNewBestTime, gainedMedal, dialog);
                    ShowAndHideButtonsOnFinishDialog(level_info, nOldPoints, dialog, nCurrentXP, nOldXP);
                    done = false;
                }
            }
        }
    }
    /// <summary>
    /// Writes a new best time and place to the prefs and ends the ghost. It acts only in END_MENU;
    /// in any other state it returns without setting m_bDataSaved, so a later call can still save.
    /// </summary>
    private void SaveData()
    {
        if (m_eGameState == EGameState.END_MENU)
        {
            SailboatLevelInfo info = Data.LevelInfo;
            RaceMode mode = info.RaceMode;
            //sprawdź czy padł rekord
            if (m_bNewBestTime)
            {
                // Times and Positions are indexed by mode and level.
                SailboatPrefs.Times[info.Mode, info] = info.BestTime;
            }
            //sprawdz czy jest nowe miejsce
            if (m_bNewBestPosition)
            {
                SailboatPrefs.Positions[info.Mode, info] = m_nPlayerPosition;
            }
            //zapisz ghosta
            m_GhostRecorder.EndGhost(m_bNewBestTime);
            m_GhostPlayer.EndGhost();
            m_bDataSaved = true;
        }
    }

    /// <summary>
    /// Resets the results buttons to Exit and Repeat only, then picks the extras. Pending skill
    /// points replace Exit and Repeat with the next-player-level button. Otherwise Next appears
    /// when the next level's XP and star needs are met, and at most one of stage-unlocked,
    /// boat-unlocked or the locked-stage notice appears, in that order of priority.
    /// </summary>
    private static void ShowAndHideButtonsOnFinishDialog(SailboatLevelInfo info, int nOldPoints, GUIDialog3DScript dialog, int nCurrentXP, int nOldXP)
    {
        dialog.GetCtrl("ButtonModeUnlocked").SetActiveRecursively(false);
        dialog.GetCtrl("ButtonStageUnlocked").SetActiveRecursively(false);
        dialog.GetCtrl("ButtonBoatUnlocked").SetActiveRecursively(false);
        dialog.GetCtrl("ButtonLastLevel").SetActiveRecursively(false);
        dialog.GetCtrl("NextStageLocked").SetActiveRecursively(false);
        dialog.GetCtrl("ButtonNext").SetActiveRecursively(false);
        dialog.GetCtrl("ButtonNextPlayerLevel").SetActiveRecursively(false);

        dialog.GetCtrl("ButtonExit").SetActiveRecursively(true);
        dialog.GetCtrl("ButtonRepeat").SetActiveRecursively(true);

        //sprawdź czy nowy poziom gracza
        if (SailboatPrefs.SkillPoints > 0)
        {
            //wyświetl animację
            dialog.GetCtrl("ButtonNextPlayerLevel").SetClickable(true).SetActiveRecursively(true);
            dialog.GetCtrl("ButtonExit").SetActiveRecursively(false);
            dialog.GetCtrl("ButtonRepeat").SetActiveRecursively(false);
        }
        else
        {
            //sprawdź wszystkie warunki wejścia na następny poziom (pkt, xp)
            int nPoints = SailboatLevelsSettings.Instance.CollectedPoints; //pkt
            SailboatLevelInfo nextLevel = null;
            int nNextXP = -1, nReqPoints = -1;
            // On the mode's final level there is no next level to check.
            bool bLast = info.LevelNo == info.Mode.LevelsNo - 1;
            bool bNextBoat = SailboatBoatSettings.Instance.IsNewBoatUnlocked(nOldXP, nCurrentXP);
            bool bNewModeReachable = false;
            bool bNewLevelReachable = false;
            if (!bLast)
            {
                nextLevel = info.Mode[info.LevelNo + 1]; //xp
                // XP and stars still missing; zero or below means the requirement is met. Example:
                // next level needs 500 XP and the player has 420, so 80 XP remain.
                nNextXP = nextLevel.XPRequired - nCurrentXP;
                nReqPoints = nextLevel.PointsRequired - nPoints;
                //sprawdzam, czy nowy etap osiagalny
                bNewModeReachable = info.Mode.GetNewUnlockedLevel(nOldXP, nCurrentXP, nOldPoints, nPoints) != null;
                bNewLevelReachable = (nNextXP <= 0 && nReqPoints <= 0);
            }
            //jezeli osiagalny poziom miedzy misjami 
            if (!bLast && bNewLevelReachable)
            {
                //pozwalam ominąć time performance
                dialog.GetCtrl("ButtonNext").SetActiveRecursively(true).SetClickable(true);
                ((dialog.GetCtrl("ButtonRepeat").GetComponent(typeof(GUICtrlAnim))) as GUICtrlAnim).EndType = GUICtrlAnim.FinishedAction.Disable;
            }
            else
                ((dialog.GetCtrl("ButtonRepeat").GetComponent(typeof(GUICtrlAnim))) as GUICtrlAnim).EndType = GUICtrlAnim.FinishedAction.Loop;
            // A stage unlock takes priority over a boat unlock, which takes priority over the
            // locked-stage notice.
            if (bNewModeReachable)
                dialog.GetCtrl("ButtonStageUnlocked").SetActiveRecursively(true);
            else if (bNextBoat)
                dialog.GetCtrl("ButtonBoatUnlocked").SetActiveRecursively(true);
            else
                if (!bNewLevelReachable && !bLast)
                {
                    // Shows the first unmet need: XP first, then stars, singular for one star.
                    // Example: 0 XP and 3 stars missing shows 3 Stars. With both met this branch
                    // is not reached, so the error log marks an unexpected state.
                    dialog.GetCtrl("NextStageLocked").SetActiveRecursively(true);
                    //wyswietlić set requirements
                    if (nNextXP > 0)
                        dialog.FormatLabel("NextStageLocked/Text3", nNextXP, "XP");
                    else if (nReqPoints == 1)
                        dialog.FormatLabel("NextStageLocked/Text3", nReqPoints, "Star");
                    else if (nReqPoints > 1)
                        dialog.FormatLabel("NextStageLocked/Text3", nReqPoints, "Stars");
                    else Debug.LogError("Blad w logice");
                }
        }
    }
    /// <summary>
    /// Fills the results labels and shows the dialog. With a new best the best-time labels are
    /// hidden; otherwise the new-record sprite is hidden and the stored best is shown. It is called
    /// again after the skill dialog, so the player-level labels pick up changes.
    /// </summary>
    protected void ShowFinishedDialog(SailboatLevelInfo info, float fScore, bool bNewBestScore, Medal gainedMedal, GUIDialog3DScript dialog)
    {
        dialog.FormatLabel("TextMode", info.Mode.FullName);
        dialog.FormatLabel("TextLevel", info.FullName);
        dialog.FormatLabel("XP/TextLevelName", Data.CurrentPlayerLevel.Name);
        // Plus one for a display that counts from 1.
        dialog.FormatLabel("XP/TextLevel", Data.CurrentPlayerLevelNo + 1);
        dialog.FormatLabel("TextYourTime", GlobalGameData.FormatTime(fScore));
        //jesli nowy czas to wstaw nowy rekord
        if (bNewBestScore)
        {
            dialog.Hide("TextBestTime");
            dialog.Hide("TextBestTime_text");
        }
        else
        {
            dialog.Hide("SpriteNewRecord");
            dialog.FormatLabel("TextBestTime", GlobalGameData.FormatTime(info.BestTime));
        }
        // The medal sprite takes the material GlobalGameData gives for the medal won.
        dialog["SpriteMedal"].renderer.material = Data.GetMedal(gainedMedal);
        dialog.Show();

        dialog.SetLabelVisible("TextNameGC", false);
        dialog.SetLabelVisible("TextTimeGC", false);
    }

    /// <summary>
    /// The achievement of the player level just reached.
    /// </summary>
    protected void HandlePlayerLevelAchievements(PlayerLevel currentLevel)
    {
        // Maps the number from GetLevelNumber to a single achievement; number 1 unlocks nothing,
        // and numbers outside 1 to 10 log an error.
        switch (Data.GetLevelNumber(currentLevel))
        {
            case 1:
                break;
            case 2:
                //nazwa: cast off
                Data.UnlockAchivement(216544);
                break;
            case 3:
                //nazwa: Shipping
                Data.UnlockAchivement(216554);
                break;
            case 4:
                //nazwa: Set for sail
                Data.UnlockAchivement(216564);
                break;
            case 5:
                //nazwa: Trusty Seadog
                Data.UnlockAchivement(216644);
                break;
            case 6:
                //nazwa: Sadly Asail
                Data.UnlockAchivement(216654);
                break;
            case 7:
                //nazwa: Aristocatsailor
                Data.UnlockAchivement(216664);
                break;
            case 8:
                //nazwa: Seamaster
                Data.UnlockAchivement(216674);
                break;
            case 9:
                //nazwa: Lord of the Jungle
                Data.UnlockAchivement(216744);
                break;
            case 10:
                //nazwa: The Need for seed
                Data.UnlockAchivement(216754);
                break;
            default:
                Debug.LogError("Nie ma takiego levelu");
                break;
        }
    }

    /// <summary>
    /// Unlocks achievements after a finish: one for a new player level, one per level index on
    /// gold, and others for gold on every level, a total time under
    /// PRO_BLITZ_TOTAL_TIME_ACHIEVEMENT, an auto-sail setting left alone, and all boats unlocked.
    /// The checks run on every finish, so any condition that still holds calls UnlockAchivement
    /// again.
    /// </summary>
    private void HandleAchievements(int nOldXP, int nCurrentXP, Medal medal, SailboatLevelInfo info)
    {
        //osiągnięcia przy wejściu na nowy poziom gracza
        PlayerLevel oldLevel = Data.GetPlayerLevel(nOldXP);
        PlayerLevel currentLevel = Data.GetPlayerLevel(nCurrentXP);
        // Level objects are compared, and only the level reached is awarded, so jumping past a
        // level skips its achievement.
        if (oldLevel != currentLevel)
        {
            HandlePlayerLevelAchievements(currentLevel);
        }

        //odblokowywanie dodatkowych celow w danych levelach
        if (medal == Medal.Gold)
        {
            // Gold on level indexes 0 to 10 unlocks that level's achievement; other indexes unlock
            // none.
            switch (info.LevelNo)
            {
                case 0:
                    Data.UnlockAchivement(216574); //nazwa: Showing your true colours
                    break;
                case 1:
                    //nazwa: Marvelous Mark
                    Data.UnlockAchivement(216594);
                    break;
                case 2:
                    //nazwa: Top Of The Shop
                    Data.UnlockAchivement(216604);
                    break;
                case 3:
                    //nazwa: Rock Star
                    Data.UnlockAchivement(216684);
                    break;
                case 4:
                    //nazwa: Mission accomplished
                    Data.UnlockAchivement(216694);
                    break;
                case 5:
                    //nazwa: On top of the world
                    Data.UnlockAchivement(216704);
                    break;
                case 6:
                    //nazwa: Jungle King
                    Data.UnlockAchivement(216714);
                    break;
                case 7:
                    //nazwa: Yesss!
                    Data.UnlockAchivement(216764);
                    break;
                case 8:
                    //nazwa: Treasure Hunter
                    Data.UnlockAchivement(216774);
                    break;
                case 9:
                    //nazwa: Jack of all trades
                    Data.UnlockAchivement(216784);
                    break;
                case 10:
                    //nazwa: The Bronze Trilogy
                    Data.UnlockAchivement(216794);
                    break;
            }
        }

        //nazwa: Goldsetter
        if ( SailboatLevelsSettings.Instance.IsGoldOnEveryLevel )
        {
            Data.UnlockAchivement(216804);
        }

        //nazwa: worlds fasters sailor
        if ( SailboatLevelsSettings.Instance.TotalTime < SailboatAchivements.PRO_BLITZ_TOTAL_TIME_ACHIEVEMENT )
        {
            Data.UnlockAchivement(216814);
        }

        //jeżeli bez tych dwóch są silniki
        if (!m_bSailorChanged)
        {
            // Reached only when auto-sail was not toggled during this race; the stored setting
            // then picks which of the two achievements is unlocked.
            if (SailboatPrefs.ForcedAutoSail)
            {
                //Achievement name: We don’t want to do this
                Data.UnlockAchivement(216634);
            }
            else
            {
                //nazwa: Only Pleasing Yourself
                Data.UnlockAchivement(216534);
            }
        }

        //Achievement name: Sailing in style
        if (SailboatBoatSettings.Instance.AllBoatsUnlocked(nCurrentXP))
            Data.UnlockAchivement(216724);
    }
    /// <summary>
    /// Sorts the lap counters and writes names and times into rows Pos1 and Time1 onward, then
    /// hides the rows up to 4 that have no boat. Example: three counters fill rows 1 to 3 and hide
    /// row 4. List.Sort uses the counters' IComparable implementation and throws without one.
    /// </summary>
    private void FillRankingTable(GUIDialog3DScript ranking, UnityEngine.Object[] counters)
    {
        List<UnityEngine.Object> list = new List<UnityEngine.Object>(counters);
        list.Sort();
        int nPosition = 1;
        foreach (SailboatLapCounter counter in list)
        {
            string posName = "Pos" + nPosition;
            string timeName = "Time" + nPosition;
            ranking.FormatLabel(posName, counter.Name);
            ranking.FormatLabel(timeName, GlobalGameData.FormatTime(counter.FinishTime));
            ++nPosition;
        }
        for (int i = nPosition; i <= 4; i++)
        {
            ranking.GetCtrl("Pos" + i).SetVisible(false);
            ranking.GetCtrl("Time" + i).SetVisible(false);
        }
    }

    /// <summary>
    /// Counts the XP labels and the progress bar from nCurrentXP to nNextXP over fDuration seconds.
    /// Progress is the share of the span between the current and next level thresholds and stays at
    /// 1 once the next threshold is passed. Example: thresholds 100 and 300 with 200 XP shown give
    /// 0.5. With no next level the bar is hidden.
    /// </summary>
    protected IEnumerator GetXPAnimationCoroutine(int nCurrentXP, int nNextXP, GUIDialog3DScript dialog, float fDuration)
    {
        PlayerLevel currentLevel = null;
        PlayerLevel nextLevel = null;
        Data.GetPlayerLevel(nCurrentXP, out currentLevel, out nextLevel);

        bool bFirst = true;
        GUIDialog3DScript.Ctrl textXP = dialog.GetCtrl("XP/TextXP");
        GUIDialog3DScript.Ctrl textXPGained = dialog.GetCtrl("XP/TextXPGained");
        GUICtrlProgressBar progressBar = dialog.GetCtrl("XP/ProgressXP");

        // The max-level label shows only when there is no next level, and the next-level label
        // only when this gain reaches the next threshold.
        if (nextLevel == null)
        {
            dialog.GetCtrl("XP/ProgressXP").SetVisible(false);
            dialog.GetCtrl("XP/TextXPNextLevel").SetVisible(false);
        }
        else
        {
            dialog.GetCtrl("XP/TextXPMaxLevel").SetVisible(false);
            if (nextLevel.XPRequired > nNextXP)
                dialog.GetCtrl("XP/TextXPNextLevel").SetVisible(false);
        }

        float fStart = Time.time;
        while ((Time.time - fStart) <= fDuration)
        {
            float fFactor = (Time.time - fStart) / fDuration;
            float fXP = Mathf.Lerp(nCurrentXP, nNextXP, fFactor);
            int nXP = (int)fXP;

            if (nextLevel != null)
            {
                if (nXP <= nextLevel.XPRequired)
                    progressBar.Value = (fXP - currentLevel.XPRequired) / (nextLevel.XPRequired - currentLevel.XPRequired);
                else
                    progressBar.Value = 1.0f;
            }

            textXPGained.Format(nNextXP - nXP);
            textXP.Format(nXP);

            // The first frame shows the start value and then holds for XPCountTimeWait; fStart is
            // reset so the full count runs after the hold.
            if (bFirst)
            {
                bFirst = false;
                yield return new WaitForSeconds(XPCountTimeWait);
                fStart = Time.time;
            }
            else
                yield return null;
        }
        // Final values are set exactly because the last frame's factor is usually below 1.
        textXPGained.Format(0);
        textXPGained.Anim.EndType = GUICtrlAnim.FinishedAction.Disable;
        textXPGained.Anim.Delay = 0.0f;
        textXPGained.Anim.Restart(true);
        textXP.Format(nNextXP);
        m_XPCoroutine = null;
    }

    /// <summary>
    /// Sets the game panel controls for the boat type, shows the countdown, then either waits three
    /// seconds or flies the camera through the #CameraPath points before starting GetPlayingState.
    /// The countdown dialog closes one second after play begins.
    /// </summary>
    private IEnumerator GetCountdownState()
    {
        // wyłącz wszystkie okna
        foreach (GUIDialog3DScript dialog in m_GUI.GetDialogs())
        {
            dialog.Close();
        }

        m_GUI.DialogCountdown.Show();
        m_GUI.PanelGame.Zoomer.enabled = false;

        // Yachts use the stored control modes, with speed locked when auto-sail is forced; other
        // boats get thrust, speedboat steering and no sail control.
        if (this.Boat.Type == SailboatBoatType.Yacht)
        {
            m_GUI.PanelGame.SpeedMode = SailboatPrefs.ForcedAutoSail ? SpeedControlMode.Locked : SailboatPrefs.SpeedControlMode;
            m_GUI.PanelGame.SailEnabled = Data.LevelInfo.ShowCompass;
            m_GUI.PanelGame.SteerMode = SailboatPrefs.SteerControlMode;
        }
        else
        {
            m_GUI.PanelGame.SpeedMode = SpeedControlMode.Thrust;
            m_GUI.PanelGame.SteerMode = SteerControlMode.Speedboat;
            m_GUI.PanelGame.SailEnabled = false;
        }

        m_GUI.PanelGame.WindMode = Data.LevelInfo.ShowCompass ? WindControlMode.Wind : WindControlMode.Hide;
        m_GUI.PanelGame.GamePanel = GlobalGameData.Get().LevelInfo.RaceMode;

        // The checkpoint display mode depends on whether the level requires checkpoints in order.
        if (SailboatLevel.Current.OrderDoesMatter)
        {
            m_GUI.PanelGame.CheckpointMode = CheckpointNotifyMode.OnCheckpoint;
        }
        else
        {
            m_GUI.PanelGame.CheckpointMode = CheckpointNotifyMode.AlwaysVisible;
        }

        m_GUI.PanelGame.Enabled = true;
        m_GUI.DialogInGame.Show();
        m_GUI.PanelGame.gameObject.SetActiveRecursively(true);

        // kamera i zooming
        Transform cameraPositions = SailboatLevel.Current.transform.FindChild("#CameraPath");
        // Without a #CameraPath child the follow camera targets the boat at once.
        if (cameraPositions == null)
        {
            m_Camera.LookAt = this.Boat.LookAtMe;
            m_GUI.PanelGame.Zoomer.enabled = true;
            UpdateCamera();
            yield return new WaitForSeconds(3.0f);
        }
        else
        {
            // The follow camera is turned off so it does not override the scripted flight.
            m_Camera.enabled = false;

            // Three points are expected; any other count only logs an error, and the flight uses
            // whatever children exist.
            if (cameraPositions.childCount != 3)
            {
                Debug.LogError("Powinny być trzy pozycje kamery.");
            }

            // fDelta carries across segments: subtracting 1 after each one passes its time
            // overshoot on to the next.
            float fDelta = 0.0f;

            for (int nPos = 0; nPos < cameraPositions.childCount; ++nPos)
            {
                Transform newCamPos = cameraPositions.GetChild(nPos);
                Vector3 vStart = this.transform.position;
                Quaternion qStart = this.transform.rotation;
                // Each segment runs from where the camera was when it began. With
                // CountdownCameraSpeed 2 the point is reached at fDelta 0.5, but the segment still
                // lasts until fDelta reaches 1.
                while (fDelta < 1.0f)
                {
                    fDelta += Time.deltaTime;
                    this.transform.position = Vector3.Lerp(vStart, newCamPos.position, fDelta * CountdownCameraSpeed);
                    this.transform.rotation = Quaternion.Slerp(qStart, newCamPos.rotation, fDelta * CountdownCameraSpeed);

                    yield return null;
                }
                fDelta -= 1.0f;
            }
            UpdateCamera();
            m_Camera.enabled = true;
            m_Camera.LookAt = this.Boat.LookAtMe;
            m_Camera.SmoothLookAt = true;
            m_GUI.PanelGame.Zoomer.enabled = true;
        }

        // Gameplay starts here in parallel, while this coroutine waits one more second before
        // closing the countdown.
        StartCoroutine(GetPlayingState());

        yield return new WaitForSeconds(1.0f);

        m_GUI.DialogCountdown.Close();

        yield break;
    }

    /// <summary>
    /// Releases the player's and the opponents' anchors, starts ghost recording and playback, then
    /// polls the level's finished flag every 0.2 s before handing over to GetGameFinishedState.
    /// </summary>
    private IEnumerator GetPlayingState()
    {
        m_eGameState = EGameState.GAMEPLAY;
        SailboatLevel level = SailboatLevel.Current;
        level.OnStartLevel();
        m_Camera.LookAt = this.Boat.LookAtMe;
        //powiadomienie że można grac
        this.Boat.Mute = false;
        this.Boat.IsAnchored = false;
        // Opponents without a path stay as they are; see SetAnchor.
        foreach (SailboatBoatNPC opponent in this.opponents)
        {
            SetAnchor(opponent, false);
        }
        m_GhostRecorder.StartGhost();
        m_GhostPlayer.StartPlayBack(level.StartTime);
        m_GhostPlayer.Visible = SailboatPrefs.ShowGhost;

        while (!level.IsFinished)
        {
            yield return new WaitForSeconds(0.2f);
        }

        // Sailboats are muted; other race types lose their thrust instead.
        if(GlobalGameData.Instance.LevelInfo.RaceType == SailboatRaceType.Sailboat)
            this.Boat.Mute = true;
        else
            this.Boat.Thrust = 0.0f;

        // The finish state runs as a new coroutine, and this one ends.
        StartCoroutine(GetGameFinishedState());
    }

    /// <summary>
    /// Places the player, the ghost and the opponents, draws the route if asked, then shows the
    /// optional help, mini-map and tap-to-begin dialogs in turn. Exit or Escape on the last dialog
    /// returns to the level menu instead of starting the countdown.
    /// </summary>
    private IEnumerator GetBeforeGameStartState()
    {
        CloseAllGUI();
        SailboatLevel level = SailboatLevel.Current;
        level.gameObject.SetActiveRecursively(true);
        
        Transform path = level.transform.FindChild("#Path");
        // The player starts on the first point of #Path, facing the path's start angle.
        this.SetBoatAngleAndPosition(this.Boat, path);
        m_GhostPlayer.SetGhostData();
        m_GhostPlayer.ColorGhost(Color.white); 
        SailboatLevelInfo info = Data.LevelInfo;
        // Opponent slots are filled in order; slots past info.Opponents keep their scene state.
        int nUsedOpponents = info.Opponents.Length;
        for (int i = 0; i < nUsedOpponents; ++i)
        {
            SetOpponent(info.Opponents[i], level, i);
        }

        //Display drawing - and set for mode FallowPath - Set boat to path
        if (info.ShowRoute || info.Mode.FallowPathEnabled)
        {
            // The drawer is placed at the path and given its RNS component; in follow-path modes
            // the player boat also takes that path.
            SailboatPathDrawer drawer = (SailboatPathDrawer)Util.FindObjectOfType(typeof(SailboatPathDrawer));
            drawer.transform.position = path.transform.position;
            drawer.Path = Util.GetComponent<RNS>(path);
            if (info.Mode.FallowPathEnabled)
                this.Boat.Path = drawer.Path;
        }

        //aktualziacja komponentów - niektóre rzeczy nie maja bieżacej wartości
        yield return null;

        // pokaż help dla pierwotnego leveli
        if (info.LevelNo == 0 && SailboatPrefs.RepeatCount == 0 && SailboatPrefs.ShowHelpDialog)
        {
            // Help shows only on the first level, when it has not been repeated and the preference
            // allows it; only a button closes it, not Escape.
            GUIDialog3DScript helpDialog = m_GUI.DialogHelp;
            helpDialog["SpriteHelp"].renderer.material = Data.ModeInfo.HelpMaterial;

            helpDialog.Show();
            while (helpDialog.PressedButton == null)
            {
                yield return null;
            }
            yield return StartCoroutine(helpDialog.WaitForAnimation(true, true));
        }

        if (SailboatPrefs.ShowMiniMap)
        {
            GUIDialog3DScript miniMapDialog = m_GUI.DialogMiniMap;
            miniMapDialog.FormatLabel("TextMode", info.Mode.FullName);
            miniMapDialog.FormatLabel("TextLevel", info.FullName);
            miniMapDialog.FormatLabel("Laps", level.NoOfLaps);

            // The mini-map material gets this level's texture before it is assigned back to the
            // control.
            Material m = miniMapDialog.GetCtrl("MiniMap").Material;
            m.mainTexture = level.MiniMapTexture;
            miniMapDialog.GetCtrl("MiniMap").SetMaterial(m);

            miniMapDialog.Show();
            while (miniMapDialog.PressedButton == null && !Input.GetKeyDown(KeyCode.Escape))
            {
                yield return null;
            }
            yield return StartCoroutine(miniMapDialog.WaitForAnimation(true, true));
        }

        // Duels use their own tap-to-begin dialog.
        GUIDialog3DScript dialog = info.RaceMode == RaceMode.Duel ? m_GUI.DialogTapToBeginDuel : m_GUI.DialogTapToBegin;
        dialog.FormatLabel("TextMode", info.Mode.FullName);
        dialog.FormatLabel("TextLevel", info.FullName);
        // Medal targets are times in TimeAttack and places in Race; Duel shows only the best time.
        switch (info.RaceMode)
        {
            case RaceMode.TimeAttack:
                dialog.FormatLabel("TextGold", GlobalGameData.FormatTime(info.TimeGold));
                dialog.FormatLabel("TextSilver", GlobalGameData.FormatTime(info.TimeSilver));
                dialog.FormatLabel("TextBronze", GlobalGameData.FormatTime(info.TimeBronze));
                dialog.FormatLabel("TextBestTime", GlobalGameData.FormatTime(info.BestTime));
                break;
            case RaceMode.Race:
                dialog.FormatLabel("TextGold", "1st Place");
                dialog.FormatLabel("TextSilver", "2nd Place");
                dialog.FormatLabel("TextBronze", "3rd Place");
                dialog.FormatLabel("TextBestTime", GlobalGameData.FormatTime(info.BestTime));
                break;
            case RaceMode.Duel:
                dialog.FormatLabel("TextBestTime", GlobalGameData.FormatTime(info.BestTime));
                break;
        }
        //wywietl - poczekaj na Interakcję
        dialog.Show();
        while (dialog.PressedButton == null && !Input.GetKeyDown(KeyCode.Escape))
        {
            yield return null;
        }
        // Any button other than ButtonExit starts the countdown after the dialog's closing
        // animation.
        if (!Input.GetKeyDown(KeyCode.Escape))
            switch (dialog.PressedButton.name)
            {
                case "ButtonExit":
                    Data.LoadMenu(MainMenuCameraScript.Dialog.Level);
                    break;
                default:
                    yield return StartCoroutine(dialog.WaitForAnimation(true, true));
                    StartCoroutine(GetCountdownState());
                    break;
            }
        else
            Data.LoadMenu(MainMenuCameraScript.Dialog.Level);
    }
    /// <summary>
    /// Only opponents that have a path are changed; one without a path keeps its anchor state.
    /// </summary>
    private void SetAnchor(SailboatBoatNPC opponent, bool anchor)
    {
        if (opponent != null && opponent.Path != null)
        {
            opponent.IsAnchored = anchor;
        }
    }
    /// <summary>
    /// Fills slot opponentObjectNo from the level info: the boat is activated on path #PathEnemy
    /// followed by PathNo, given the boat type's stats scaled by SpeedRatio, and named for its lap
    /// counter. Without that path in the level the boat is deactivated; a slot past the scene's
    /// boats logs an error and returns.
    /// </summary>
    private void SetOpponent(SailboatLevelInfo.OpponentInfo opponentInfo, SailboatLevel level, int opponentObjectNo)
    {
        if (this.opponents.Length <= opponentObjectNo)
        {
            Debug.LogError("Enemies nie zawiera odpowiedniej liczby zaglowek!!");
            return;
        }
        SailboatBoatNPC boat = this.opponents[opponentObjectNo];
        string name = "#PathEnemy" + opponentInfo.PathNo;
        Transform path = level.transform.FindChild(name);
        if (path != null)
        {
            boat.gameObject.SetActiveRecursively(true);
            boat.Path = path.GetComponent<RNS>();
            this.SetBoatAngleAndPosition(boat, path);
            SailboatBoatInfo boatInfo = SailboatLevelInfo.OpponentInfo.GetOpponentInfo(opponentInfo.BoatType);
            boat.SetBoatInfo(boatInfo, 0.0f, 0.0f, 0.0f, 0.0f, false, true);
            // Example: SpeedRatio 0.9 leaves speed and acceleration at 90% of the values set just
            // before.
            boat.BoatSpeed *= opponentInfo.SpeedRatio;
            boat.BoatAcceleration *= opponentInfo.SpeedRatio;
            boat.CachePhysics();
            SailboatLapCounter lap_counter = boat.GetComponent<SailboatLapCounter>();
            if (lap_counter != null)
            {
                lap_counter.Name = opponentInfo.Name;
            }
        }
        else
        {
            boat.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Moves the boat to the path's first child and sets only its yaw to the RNS StartAngle,
    /// keeping pitch and roll.
    /// </summary>
    protected void SetBoatAngleAndPosition(SailboatBoat boat, Transform path)
    {
        Transform boatT = boat.transform;
        boatT.position = path.GetChild(0).position;
        RNS rnsPath = path.GetComponent<RNS>();
        Quaternion rotation = boatT.rotation;
        Vector3 euler = boatT.rotation.eulerAngles;
        euler.y = rnsPath.StartAngle;
        rotation.eulerAngles = euler;
        boatT.rotation = rotation;
    }

    /// <summary>
    /// Pause menu: freezes game data and sound, turns off every dialog and control while
    /// remembering their enabled flags, and handles option toggles in place until Resume, Restart,
    /// Exit or Escape. Afterwards it restores each remembered flag and the earlier game state.
    /// </summary>
    private IEnumerator GetPauseState()
    {
        // The state before the pause comes back after it, so a pause on the results keeps END_MENU and saves.
        EGameState ePrevState = m_eGameState;
        m_eGameState = EGameState.PAUSE_MENU;
        GlobalGameData.Get().Pause = true;
        SoundManager.Instance.Pause = true;

        GUIDialog3DScript dialog = m_GUI.DialogPause;

        m_GUI.DialogPause.Show();
        // wyłącz wszystkie okna i jej kontrolery
        Hashtable dictEnabled = new Hashtable();
        // Flags are stored before being turned off so each one is restored exactly, including
        // scripts that were already off.
        foreach (MonoBehaviour script in m_GUI.GetDialogsAndControls())
        {
            dictEnabled[script] = script.enabled; script.enabled = false;
        }
        // wyszarz panel do

        m_GUI.PanelGame.Enabled = false;

        Data.Pause = true;
        dialog.Show();

        dialog.GetCtrl("GhostON").SetClickable(true).SetActiveRecursively(SailboatPrefs.ShowGhost);
        dialog.GetCtrl("GhostOFF").SetClickable(true).SetActiveRecursively(!SailboatPrefs.ShowGhost);

        dialog.GetCtrl("MiniMapON").SetClickable(true).SetActiveRecursively(SailboatPrefs.ShowMiniMap);
        dialog.GetCtrl("MiniMapOFF").SetClickable(true).SetActiveRecursively(!SailboatPrefs.ShowMiniMap);

        dialog.GetCtrl("SailorON").SetClickable(true).SetActiveRecursively(SailboatPrefs.ForcedAutoSail);
        dialog.GetCtrl("SailorOFF").SetClickable(true).SetActiveRecursively(!SailboatPrefs.ForcedAutoSail);

        Material textGreen = GlobalGameData.Get().MaterialTextGreen;
        Material textWhite = GlobalGameData.Get().MaterialTextWhite;

        bool bCompasEnabled = SailboatPrefs.CompasEnabled;
        bool bSailPro = SailboatPrefs.SpeedControlMode == SpeedControlMode.SailVertical;

        // Speedboats have no sailor, sail or wheel options.
        if (Data.LevelInfo.RaceType == SailboatRaceType.Speedboat)
        {
            dialog.GetCtrl("Sailor").SetActiveRecursively(false);
            dialog.GetCtrl("SailorON").SetActiveRecursively(false);
            dialog.GetCtrl("SailorOFF").SetActiveRecursively(false);
            dialog.GetCtrl("Sail").SetActiveRecursively(false);

            dialog.GetCtrl("Wheel").SetActiveRecursively(false);
        }
        else
        {
            dialog.GetCtrl("Wheel/WheelON").SetClickable(true).SetActiveRecursively(bCompasEnabled);
            dialog.GetCtrl("Wheel/WheelOFF").SetClickable(true).SetActiveRecursively(!bCompasEnabled);

            dialog.GetCtrl("Sail/ButtonSailCasual").SetClickable(!bSailPro).SetMaterial(bSailPro ? textGreen : textWhite);
            dialog.GetCtrl("Sail/ButtonSailPro").SetClickable(bSailPro).SetMaterial(!bSailPro ? textGreen : textWhite);

            dialog.GetCtrl("Sail").SetActiveRecursively(!SailboatPrefs.ForcedAutoSail);
        }

        bool done = false;

        while (!done)
        {
            // Toggle buttons are handled without leaving the menu; any other button ends the loop
            // and is acted on after closing.
            if (dialog.PressedButton != null)
            {
                switch (dialog.PressedButton.name)
                {
                    case "GhostON":
                    case "GhostOFF":
                        {
                            SailboatPrefs.ShowGhost = !SailboatPrefs.ShowGhost;

                            dialog.GetCtrl("GhostON").SetActiveRecursively(SailboatPrefs.ShowGhost);
                            dialog.GetCtrl("GhostOFF").SetActiveRecursively(!SailboatPrefs.ShowGhost);
                            dialog.ClearResult();
                            m_GhostPlayer.Visible = SailboatPrefs.ShowGhost;
                            print("Ghost Visible = " + SailboatPrefs.ShowGhost);
                        }
                        break;

                    case "MiniMapON":
                    case "MiniMapOFF":
                        {
                            SailboatPrefs.ShowMiniMap = !SailboatPrefs.ShowMiniMap;

                            dialog.GetCtrl("MiniMapON").SetActiveRecursively(SailboatPrefs.ShowMiniMap);
                            dialog.GetCtrl("MiniMapOFF").SetActiveRecursively(!SailboatPrefs.ShowMiniMap);
                            dialog.ClearResult();
                        }
                        break;

                    case "WheelON":
                    case "WheelOFF":
                        {
                            bCompasEnabled = !bCompasEnabled;

                            dialog.GetCtrl("Wheel/WheelON").SetActiveRecursively(bCompasEnabled);
                            dialog.GetCtrl("Wheel/WheelOFF").SetActiveRecursively(!bCompasEnabled);
                            dialog.ClearResult();
                            (Boat.GetComponent<CompassShow>()).ToggleCompass(bCompasEnabled);
                            SailboatPrefs.CompasEnabled = bCompasEnabled;
                        }
                        break;

                    case "SailorON":
                    case "SailorOFF":
                        {
                            SailboatPrefs.ForcedAutoSail = !SailboatPrefs.ForcedAutoSail;

                            if (this.Boat.Type == SailboatBoatType.Yacht)
                                m_GUI.PanelGame.SpeedMode = SailboatPrefs.ForcedAutoSail ? SpeedControlMode.Locked : SailboatPrefs.SpeedControlMode;

                            dialog.GetCtrl("SailorON").SetActiveRecursively(SailboatPrefs.ForcedAutoSail);
                            dialog.GetCtrl("SailorOFF").SetActiveRecursively(!SailboatPrefs.ForcedAutoSail);
                            dialog.GetCtrl("Sail").SetActiveRecursively(!SailboatPrefs.ForcedAutoSail);

                            dialog.ClearResult();

                            // The player's boat is rebuilt with the skill values and the new
                            // auto-sail flag so the change applies at once.
                            SailboatBoatInfo playerBoat = SailboatBoatSettings.Instance[GlobalGameData.Instance.PlayerBoatName];
                            this.Boat.SetBoatInfo(playerBoat, Data.GetSkill(Skill.Acceleration).Value, Data.GetSkill(Skill.Speed).Value,
                                Data.GetSkill(Skill.Agility).Value, Data.GetSkill(Skill.Sails).NormalizedValue,
                                SailboatPrefs.ForcedAutoSail, false);

                            m_bSailorChanged = true;
                        }
                        break;

                    case "ButtonSailCasual":
                    case "ButtonSailPro":
                        {
                            // bSailPro tracks the chosen mode; pressing either button switches to
                            // the other mode.
                            if (bSailPro)
                            {
                                SailboatPrefs.SpeedControlMode = SpeedControlMode.SailHorizontal;
                            }
                            else
                            {
                                SailboatPrefs.SpeedControlMode = SpeedControlMode.SailVertical;
                            }
                            bSailPro = !bSailPro;

                            dialog.GetCtrl("Sail/ButtonSailCasual").SetClickable(!bSailPro).SetMaterial(bSailPro ? textGreen : textWhite);
                            dialog.GetCtrl("Sail/ButtonSailPro").SetClickable(bSailPro).SetMaterial(!bSailPro ? textGreen : textWhite);
                            dialog.ClearResult();
                            if (!SailboatPrefs.ForcedAutoSail && this.Boat.Type == SailboatBoatType.Yacht)
                                m_GUI.PanelGame.SpeedMode = SailboatPrefs.SpeedControlMode;
                        }
                        break;

                    default:
                        done = true;
                        break;
                }
            }

            yield return null;

            // Checked after the yield so the Escape press that opened the menu from Update does
            // not close it in the same frame.
            if (Input.GetKeyDown(KeyCode.Escape))
                done = true;
        }
        dialog.Close();
        SoundManager.Instance.Pause = false;
        Data.Pause = false;

        //wznów wszystkie okna i jej kontrolery
        if (dialog.PressedButton != null)
            switch (dialog.PressedButton.name)
            {
                case "ButtonResume":
                    break;
                case "ButtonRestart":
                    Data.LoadLevel(SailboatPrefs.Level);
                    break;
                case "ButtonExit":
                    Data.LoadMenu(MainMenuCameraScript.Dialog.Level);
                    break;
            }
        // Flags are restored even after Restart or Exit, once their load calls have been made.
        foreach (DictionaryEntry script in dictEnabled)
            ((MonoBehaviour)script.Key).enabled = (bool)script.Value;

        m_GUI.PanelGame.Enabled = true;
        // Returning to the earlier state lets Update open the pause menu again only if that state
        // was GAMEPLAY.
        m_eGameState = ePrevState;
    }

    /// <summary>
    /// Frames the level rectangle, widened to include the origin and padded by 5 units on each
    /// side. Example: x from 10 to 50 becomes x from -5 to 55.
    /// </summary>
    private void LookAtPlane()
    {
        Rect dimensions = SailboatLevel.Current.Dimensions;
        dimensions.xMin = Mathf.Min(dimensions.xMin, 0.0f);
        dimensions.yMin = Mathf.Min(dimensions.yMin, 0.0f);
        dimensions.xMax = Mathf.Max(dimensions.xMax, 0.0f);
        dimensions.yMax = Mathf.Max(dimensions.yMax, 0.0f);
        dimensions.xMin -= 5.0f;
        dimensions.yMin -= 5.0f;
        dimensions.xMax += 5.0f;
        dimensions.yMax += 5.0f;

        m_Camera.LookAtRect(dimensions, 0.1f);
        m_Camera.Distance = 0.0f;
    }

    private void Update()
    {
        // Escape opens the pause menu only during gameplay.
        if (Input.GetKeyDown(KeyCode.Escape) && m_eGameState == EGameState.GAMEPLAY)
        {
            StartCoroutine(GetPauseState());
        }
    }

    /// <summary>
    /// Example: stationary params with MinHeight 10, MaxHeight 30 and CameraZoom 0.25 give a height
    /// of 15.
    /// </summary>
    protected void UpdateCamera()
    {
        CameraParams camParams = m_Camera.RotateWithTarget ? CameraParamsRotating : CameraPramsStationary;

        m_Camera.Height = Mathf.Lerp(camParams.MinHeight, camParams.MaxHeight, CameraZoom);
        m_Camera.Distance = Mathf.Lerp(camParams.MinDistance, camParams.MaxDistance, CameraZoom);
        m_Camera.TargetFOV = Mathf.Lerp(camParams.MinFOV, camParams.MaxFOV, CameraZoom);
        camParams = null;
    }

    private void CloseAllGUI()
    {
        // Closes every dialog and hides the game panel, before the race and during the finish.
        foreach (GUIDialog3DScript dialog in m_GUI.GetDialogs())
        {
            dialog.Close();
        }
        m_GUI.PanelGame.gameObject.SetActiveRecursively(false);
    }

    private void EvRefreshSkills()
    {
        // The skill loop ends at its next check of the flag.
        m_bForceCloseSkillMenu = true;
    }

    private void DialogInGame_ButtonClicked(GUIDialog3DScript dialog)
    {
        // Only ButtonPause is acted on.
        switch (dialog.PressedButton.name)
        {
            case "ButtonPause":
                StartCoroutine(GetPauseState());
                break;
        }
    }

    /// <summary>
    /// Returning to the app during gameplay opens the pause menu; leaving it calls SaveData, which
    /// writes only in END_MENU.
    /// </summary>
    private void OnApplicationPause(bool bPause)
    {
        if (!bPause && m_eGameState == EGameState.GAMEPLAY)
        {
            StartCoroutine(GetPauseState());
        }
        if (bPause && !m_bDataSaved)
        {
            SaveData();
        }
    }

    void Zoomer_ZoomChanged(GUICtrlZoomer zoomer, float prevZoom)
    {
        // Keeps CameraZoom in step with the zoomer and applies it at once.
        this.CameraZoom = zoomer.Zoom;
        this.UpdateCamera();
    }
}
