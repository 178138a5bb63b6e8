/*
 * Runs one flight level as a chain of coroutines. Start loads the mode's "_AIR" map additively and
 * builds the current level. GetBeforeGameStartState shows the optional help and mini-map dialogs
 * and a tap-to-begin dialog, then GetCountdownState sets up the game panel and runs the take-off.
 * GetPlayingState polls until the level is finished, and GetGameFinishedState lands the plane,
 * stores score and XP, and drives the results dialog, which can open GetNextPlayerLevelState to
 * spend skill points. Each state starts the next one with StartCoroutine, and every dialog wait
 * loops until PressedButton is non-null. Pause is entered from the in-game dialog's click event,
 * and crashes come in through OnPlaneCrashed, with shared state kept in GlobalGameData,
 * SailboatPrefs and the GUISailboat singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using EnumHelpers;

public class MainLoopFlight : MonoBehaviour
{
	/// <summary>
	/// Groups the camera's distance, height and field-of-view limits so they can be edited as one
	/// block in the inspector. Only the FOV bounds have defaults, 15 and 35.
	/// </summary>
	[Serializable]
	public class CameraParams
	{
		public float MaxDistance;
		public float MinDistance;
		public float MaxHeight;
		public float MinHeight;
		public float MinFOV = 15f;
		public float MaxFOV = 35f;
	}

	/// <summary>
	/// Two parameter sets, one for a stationary camera and one for a rotating camera.
	/// </summary>
	public CameraParams CameraPramsStationary;
	public CameraParams CameraParamsRotating;
    /// <summary>
    /// Played in order by GetApplauseCoroutine: a repeat count of n plays the first n clips, capped
    /// by the array length.
    /// </summary>
    public AudioSource[] Applauses;
    /// <summary>
    /// Seconds waited after each applause clip, so the clips play one after another rather than
    /// together.
    /// </summary>
    public float ApplauseSoundLength;
    /// <summary>
    /// Pause after the first frame of the XP count-up, during which the starting values stay on
    /// screen; the animation clock restarts when the pause ends.
    /// </summary>
    public float XPCountTimeWait;
	public Plane plane;
	/// <summary>
	/// Its Zoom is set to 0 at level start, to 1 during a crash and back to 0 afterwards. ApplyFog
	/// reads its camera component from Awake, so it must be assigned in the inspector.
	/// </summary>
	public SmoothFollow Camera;
    public float CountdownCameraSpeed = 1f;
	/// <summary>
	/// Instantiated at the crash position; no reference to the instance is kept here.
	/// </summary>
	public ParticleKiller ExplosionPrefab;
    /// <summary>
    /// Seconds the plane stays hidden after a crash before it is restored and relaunched.
    /// </summary>
    public float ExplosionRoutineDuration = 0.5f;
    public float ExplosionDuration = 15f;
    /// <summary>
    /// Pushed to shaders as a global value only in Awake, so changing it later has no effect until
    /// ApplyFog runs again.
    /// </summary>
    public float FogDensity;
    public Color FogColor;

	/// <summary>
	/// Cached in Awake; Start still calls GlobalGameData.Get() directly.
	/// </summary>
	private GlobalGameData Data;
	private GUISailboat m_GUI;
    /// <summary>
    /// Checked in HandleAchievements: while it is false, one of two achievements is unlocked,
    /// chosen by SailboatPrefs.ForcedAutoSail.
    /// </summary>
    private bool m_bSailorChanged;
    /// <summary>
    /// Handle of the running XP count-up, which the coroutine sets back to null when it ends. The
    /// finished state waits on it only when the player reached a new level.
    /// </summary>
    private Coroutine m_XPCoroutine;
    /// <summary>
    /// Non-null while a crash sequence runs, so repeated crash callbacks start only one sequence.
    /// </summary>
    private Coroutine m_Explosion;

	/// <summary>
	/// Runs before Start, so Data is ready for every state coroutine.
	/// </summary>
	public void Awake()
	{
		Data = GlobalGameData.Get();
        ApplyFog();
	}

    void OnApplicationQuit()
    {
        StopAllCoroutines();
    }
    
    /// <summary>
    /// Sets up the level and launches the state machine. It throws if the GUI singleton or the
    /// current level is missing.
    /// </summary>
    void Start()
    {
		// In the editor only, fills in missing selections: the first mode if none is set, and the
		// first non-tutorial level of that mode if no level is set or the set level is a tutorial.
		if(Application.isEditor)
		{
			if(GlobalGameData.Get().ModeInfo == null)
			{
				// The foreach with break just takes the first element of Modes. If Modes is empty,
				// ModeInfo stays null and the GetLevels call below throws.
				foreach(SailboatModeInfo mode in SailboatLevelsSettings.Instance.Modes)
				{
					GlobalGameData.Get().ModeInfo = mode;
					break;
				}
			}

			if(GlobalGameData.Get().LevelInfo == null || GlobalGameData.Get().LevelInfo.IsTutorial)
			{
				foreach(SailboatLevelInfo level in GlobalGameData.Get().ModeInfo.GetLevels())
				{
					if(!level.IsTutorial)
					{
						GlobalGameData.Get().LevelInfo = level;
						break;
					}
				}
			}
		}

		// Loads the scene named after the mode's Map with "_AIR" appended, on top of the current
		// scene; ModeInfo must be non-null by now.
		Application.LoadLevelAdditive(GlobalGameData.Get().ModeInfo.Map + "_AIR");
		m_GUI = GUISailboat.Instance;
		if(m_GUI == null) throw new InvalidOperationException("Nie ma GUI.");
		// This subscription is the only way the pause state is entered.
		m_GUI.DialogInGame.ButtonClicked += DialogInGame_ButtonClicked;

		if(GlobalGameData.Get().LevelInfo != null)
		{
			// Builds the level by name and makes it the current level that every state coroutine
			// reads through SailboatLevel.Current.
			SailboatLevel.Current = SailboatLevelsLoader.Instance.LoadLevel(GlobalGameData.Get().LevelInfo.FullName);
			StartCoroutine(GetBeforeGameStartState());
		}
		else throw new InvalidOperationException("Nie ma bieżącego poziomu.");
	}

    /// <summary>
    /// Editor context-menu entries that play one, two or three applause clips in a row.
    /// </summary>
    [ContextMenu("Play bronze applause")]
    void PlayBronzeApplause()
    {
        StartCoroutine(GetApplauseCoroutine(1));
    }

    [ContextMenu("Play silver applause")]
    void PlaySilverApplause()
    {
        StartCoroutine(GetApplauseCoroutine(2));
    }

    [ContextMenu("Play gold applause")]
    void PlayGoldApplause()
    {
        StartCoroutine(GetApplauseCoroutine(3));
    }

    /// <summary>
    /// Plays Applauses[0] to Applauses[n-1] one after another, waiting ApplauseSoundLength after
    /// each. For example, n = 3 with two clips plays both and stops, and n = 0 plays nothing.
    /// </summary>
    private IEnumerator GetApplauseCoroutine(int nRepeatCount)
    {
        for(int i = 0; i < nRepeatCount && i < Applauses.Length; i++)
        {
            Applauses[i].Play();
            yield return new WaitForSeconds(ApplauseSoundLength);
        }
    }

    #region state machine
    /// <summary>
    /// Runs the skill-point dialog. Each Add spends one stored point and upgrades the skill
    /// immediately, and each Sub refunds only upgrades bought in this session. Close becomes
    /// clickable only when no points remain.
    /// </summary>
    private IEnumerator GetNextPlayerLevelState()
    {
        GUIDialog3DScript dialog = m_GUI.DialogNextPlayerLevel;
        PlayerLevel level = GlobalGameData.Get().CurrentPlayerLevel;
        GUICtrlAnim exitAnim = dialog.GetCtrl("ButtonClose").Anim;
        exitAnim.Revert = true;
        // The close button's animation starts reverted at its beginning; below, it is replayed
        // only when its Revert flag disagrees with whether points remain.
        exitAnim.ReturnToBeginning();

        // Counts the upgrades bought per skill in this session only, so Sub can never take a skill
        // below the level the player entered with.
        Hashtable cache = new Hashtable();
        foreach(Skill skill in Enum.GetValues(typeof(Skill)))
        {
            cache[skill] = 0;
        }
        dialog.Anim.Revert = false;
        dialog.Show();
        dialog.GetCtrl("TextLevel").Format(level.Name);
         dialog.GetCtrl("TextLevelNo").Format(Data.CurrentPlayerLevelNo + 1);
        
        // Total upgrades still possible across all skills; for example, skills at levels 3/5 and
        // 5/5 give 2.
        int sumSkill = 0;
		foreach(Skill skill in Enum.GetValues(typeof(Skill)))
        {
            PlayerSkill playerSkill = Data.GetSkill(skill);
            sumSkill += playerSkill.MaxLevel - playerSkill.Level;
        }

        // Clamps stored points to what can still be spent; otherwise, with every skill maxed, the
        // points could never reach zero and Close would stay unclickable.
        if(SailboatPrefs.SkillPoints > sumSkill)
        {
            SailboatPrefs.SkillPoints = sumSkill;
        }

        // Points held on entry, shown as the total next to the remaining count.
        int nSkillPoints = SailboatPrefs.SkillPoints;
        // On the first pass every button animation is reset and marked reverted, so the
        // comparisons below then switch on only the buttons that should be active.
        bool bFirst = true;
        bool bClosed = false;
		while(!bClosed)
        {
			//Update state
			foreach(Skill skill in Enum.GetValues(typeof(Skill)))
			{
				string prefix = "Upgrade" + skill;
				PlayerSkill playerSkill = Data.GetSkill(skill);
				bool bMaxLevel = playerSkill.Level == playerSkill.MaxLevel;
				// Add is active only below the max level and while points remain.
				bool bActive = !bMaxLevel && SailboatPrefs.SkillPoints > 0;
				GUICtrlAnim anim = dialog.GetCtrl(prefix + "/ButtonAdd").SetClickable(bActive);
                if(bFirst)
                {
				    anim.RestartAnimation();
					anim.Revert = true;
                }
				// Revert is treated as "shown inactive": when bActive equals Revert, the button
				// shows the wrong state, so its animation is replayed in the direction of !bActive
				// and re-enabled.
				if(bActive == anim.Revert)
				{
					anim.Restart(!bActive);
					if(!anim.enabled) anim.enabled = true;
				}
					
				// Sub is active only if this session added at least one level to the skill.
				bActive = ((int) cache[skill] > 0);
				anim = dialog.GetCtrl(prefix + "/ButtonSub").SetClickable(bActive);
				if(bFirst)
				{
					anim.RestartAnimation();
                    anim.Revert = true;
                }
                if(bActive == anim.Revert)
				{
					anim.Restart(!bActive);
					if(!anim.enabled) anim.enabled = true;
				}

				dialog.GetCtrl(prefix + "/Current").Format(playerSkill.Value);
				// The increase label is hidden once the skill is at its max level.
				dialog.GetCtrl(prefix + "/Increase").Format(playerSkill.Increment).SetActive(!bMaxLevel);
				dialog.GetCtrl(prefix + "/Name").Format(playerSkill.Name);
			}

			int nCurrentSkillPoints = SailboatPrefs.SkillPoints;
			dialog.GetCtrl("TextPointsLeft").Format(nCurrentSkillPoints, nSkillPoints);
            bFirst = false;

			if(nCurrentSkillPoints == 0)
			{
				dialog.GetCtrl("ButtonClose").SetClickable(true);
				if(exitAnim.Revert)
					exitAnim.Restart(false);
            }
			else
			{
				if(!exitAnim.Revert)
					exitAnim.Restart(true);
				dialog.GetCtrl("ButtonClose").SetClickable(false);
            }

			//Transition
			while(dialog.PressedButton == null)
				yield return null;

			// Resumes once a button is pressed. Repeat and Next start a level load, Close ends the
			// loop, and anything else is an Add or Sub button.
			switch(dialog.PressedButton.name)
			{
				case "ButtonRepeat":
					Data.LoadLevel(SailboatPrefs.Level);
					break;
				case "ButtonNext":
					// The next index is capped at the last loaded level, so on the last level Next
					// replays it.
					Data.LoadLevel(Mathf.Min(SailboatPrefs.Level + 1, (SailboatLevelsLoader.Instance.Count - 1)));
					break;
				case "ButtonClose": 
					bClosed = true;
					break;
				default:
					// Add and Sub sit under a parent named "Upgrade" plus the skill's name.
					// Stripping the prefix gives the enum name for Enum.Parse, so parent names
					// must match the Skill names exactly or Parse throws.
					string prefix = dialog.PressedButton.transform.parent.name;
					string skillName = prefix.Replace("Upgrade", string.Empty);
					Skill skill = (Skill) Enum.Parse(typeof(Skill), skillName);

					if(dialog.PressedButton.name == "ButtonAdd")
					{
						if(SailboatPrefs.SkillPoints > 0)
						{
							cache[skill] = ((int) cache[skill]) + 1;
							SailboatPrefs.SkillPoints--;
							Data.UpgradeSkill(skill);
							// Green marks a skill raised in this session; it turns white again
							// when its session count drops back to zero.
							dialog.GetCtrl(prefix + "/Current").SetMaterial(Data.MaterialTextGreen);
						}
					}
					else
					{
						int nAdded = (int) cache[skill];
						if(nAdded > 0)
						{
							cache[skill] = --nAdded;
							Data.DegradeSkill(skill);
							SailboatPrefs.SkillPoints++;
						}
						if(nAdded == 0)
						{
							dialog.GetCtrl(prefix + "/Current").SetMaterial(Data.MaterialTextWhite);
						}
					}

					// Clears the press so the next pass waits for a new click. The load and Close
					// cases leave it set.
					dialog.ClearResult();
					break;
            }
            // Waits one frame before redrawing the buttons; after Close the loop ends without
            // waiting.
            if(!bClosed)
		        yield return null;
		}

        // Checked after all spending, so it sees the final Speed level.
        if(Data.GetSkill(Skill.Speed).Level >= 10)
            Data.UnlockAchivement(216614);

        // Waits for the dialog's closing animation before closing it.
        yield return StartCoroutine(dialog.WaitForAnimation(true, true));
		dialog.Close();
    }

    /// <summary>
    /// Takes a snapshot of the modes available before the result is saved, then computes score,
    /// medal and XP and submits leaderboards on a new best. After a one-second pause it shows the
    /// results dialog and loops on its buttons.
    /// </summary>
    private IEnumerator GetGameFinishedState()
    {
		m_GUI.PanelGame.PlaneMode = PlaneControlMode.None;
        // Landing runs in parallel; nothing here waits for it.
        StartCoroutine(PlaneLandingCoroutine(plane));

        //Current Results
        SailboatLevelInfo info = Data.LevelInfo;
        // Modes available before this result is saved. Comparing against it after
        // ShowFinishedDialog reveals a mode this run unlocked.
        Hashtable dictAvailable = new Hashtable();
        foreach(SailboatModeInfo mode in SailboatLevelsSettings.Instance.Modes)
        {
            if(mode.IsAvailable)
            {
                dictAvailable[mode] = true;
            }
        }
        // Collected points before this result, used with the new total to find a stage this run
        // unlocked.
        int nOldPoints = SailboatLevelsSettings.Instance.CollectedPoints;
		// The score is the elapsed race time, and SetScore returns true when it is a new best.
		float fScore = SailboatLevel.Current.FinishTime - SailboatLevel.Current.StartTime;
        bool bNewBestScore = info.SetScore(fScore);
        if(bNewBestScore)
        {
            SailboatPrefs.Times[info.Mode, info] = fScore;
        }

        int nPlayerPosition = -1;
		// Time-attack medals come from the time; other modes pass a position, which is -1 here.
		Medal gainedMedal = info.RaceMode == RaceMode.TimeAttack ? info.GetMedal(fScore) : info.GetMedal(nPlayerPosition);
		int nCurrentXP = SailboatPrefs.PlayerXP;
        int nOldXP = nCurrentXP;
        PlayerLevel playerLevel = Data.GetPlayerLevel(nCurrentXP);
		// The XP gain depends only on the medal. For example, 120 XP plus a medal worth 50 gives
		// 170, which is stored before any dialog is shown.
		int nNextXP = nCurrentXP + info.GetXP(gainedMedal);
		SailboatPrefs.PlayerXP = nNextXP;

        if(bNewBestScore)
        {
            // Runs only on a new best, so a run without a record does not update the XP or global
            // rankings.
            Data.SubmitScoreNow(SailboatAchivements.GetLeaderboardIdPRO(info), info.Score, fScore);
            Data.SubmitScoreNow(SailboatAchivements.XPRankingID, SailboatPrefs.PlayerXP);
            Data.SubmitScoreNow(SailboatAchivements.GlobalRankingID, SailboatLevelsSettings.Instance.Score, SailboatLevelsSettings.Instance.TotalTime);
        }

        // The medal's integer value is used as the number of applause clips.
        StartCoroutine(GetApplauseCoroutine((int) gainedMedal));
		
        CloseAllGUI();
        // A one-second delay counted with Time.deltaTime, which follows Unity's time scale.
        float fTimer = 1f;
		while(fTimer > 0f)
        {
            fTimer -= Time.deltaTime;
			yield return null;
		}

		GUIDialog3DScript dialog = m_GUI.DialogLevelFinished;
        
		ShowFinishedDialog(info, fScore, bNewBestScore, gainedMedal, dialog);

		bool bModeUnlocked = false;
        // A mode counts as newly unlocked if it is available now but was not in the earlier
        // snapshot.
        foreach(SailboatModeInfo mode in SailboatLevelsSettings.Instance.Modes)
        {
            if(mode.IsAvailable && !dictAvailable.ContainsKey(mode))
            {
                bModeUnlocked = true;
                break;
            }
        }
        if(!bModeUnlocked)
        {
            // Without a new mode, the unlock button is hidden and its collider disabled.
            dialog["ButtonModeUnlocked"].gameObject.SetActiveRecursively(false);
            dialog.DisableButton(dialog["ButtonModeUnlocked"].collider);
        }

        bool bNextLevel = false;
        // Player levels are compared by reference. A different object means this run crossed a
        // level boundary, which adds that level's UpgradePoints to the skill points and hides both
        // Next buttons.
        if(playerLevel == Data.GetPlayerLevel(nNextXP))
        {
            dialog.FormatLabel("Captain_text", SailboatCaptainTexts.Instance.GetCaptainText(gainedMedal));
            bNextLevel = false;
        }
        else
        {
            dialog.FormatLabel("Captain_text", SailboatCaptainTexts.Instance.GetCaptainTextOnNextLevel());
            SailboatPrefs.SkillPoints += Data.GetPlayerLevel(nNextXP).UpgradePoints;
            playerLevel = Data.GetPlayerLevel(nNextXP);
            dialog.GetCtrl("ButtonNext").SetClickable(false).SetActive(false);
            dialog.GetCtrl("ButtonLastLevel").SetClickable(false).SetActive(false);
            bNextLevel = true;
        }
        // The label uses the XP already stored, so it shows the level after this run.
        PlayerLevel level = Data.GetPlayerLevel(SailboatPrefs.PlayerXP);
        dialog.GetCtrl("XP/TextLevelName").Format(level.Name);
        ShowAndHideButtonsOnFinishDialog(info, nOldPoints, dialog, nNextXP, nOldXP);

		// Animates XP from the old to the new value over one second. It is awaited only after a
		// level-up; otherwise button handling starts while it runs.
		m_XPCoroutine = StartCoroutine(GetXPAnimationCoroutine(nCurrentXP, nNextXP, dialog, 1f));
        if(bNextLevel)
        {
            yield return m_XPCoroutine;
        }
		nCurrentXP = nNextXP;

        // Runs after the XP animation only when a level was gained; otherwise it runs right away.
        HandleAchievements(nOldXP, nCurrentXP, gainedMedal, info);
        SailboatAchivements.OnAfterLevelFinished();

		bool done = false;
		// Each pass handles one press. Only ButtonNextPlayerLevel sets done back to false, and the
		// other cases end the coroutine after starting a load or a menu.
		while(!done)
		{
			done = true;
			while(dialog.PressedButton == null)
				yield return null;

            switch(dialog.PressedButton.name)
            {
                case "ButtonLastLevel":
                case "ButtonExit":
					Data.LoadMenu(MainMenuCameraScript.Dialog.Level);
					break;
				case "ButtonRepeat":
					Data.LoadLevel(SailboatPrefs.Level);
					break;
				case "ButtonNext":
					Data.LoadLevel(Mathf.Min(SailboatPrefs.Level + 1, (SailboatLevelsLoader.Instance.Count - 1)));
					break;
                case "ButtonStageUnlocked":
                    // Loads the stage this run unlocked, found by comparing old and new XP and
                    // points; if none is found, nothing is loaded.
                    SailboatLevelInfo unlocked = info.Mode.GetNewUnlockedLevel(nOldXP, nCurrentXP, nOldPoints, SailboatLevelsSettings.Instance.CollectedPoints);
                    if(unlocked != null)
                        Data.LoadLevel(unlocked.LevelNo);
                    break;
                case "ButtonModeUnlocked":
                    Data.LoadMenu(MainMenuCameraScript.Dialog.Mode);
                    break;
                case "ButtonBoatUnlocked":
                    int boatNo;
                    // boatNo becomes the page the boat menu opens on.
                    SailboatBoatSettings.Instance.IsNewBoatUnlocked(nOldXP, nCurrentXP, out boatNo);
                    SailboatPrefs.SelectBoatDialogPageNumber = boatNo;
                    Data.LoadMenu(MainMenuCameraScript.Dialog.SelectBoat);
                    break;
				case "ButtonNextPlayerLevel":
					// Hides the results dialog, runs the skill dialog to completion, then rebuilds
					// the results with the current XP so the buttons reflect the points spent.
					yield return StartCoroutine(dialog.WaitForAnimation(true, true));
					yield return StartCoroutine(GetNextPlayerLevelState());
					dialog.Close();
					dialog.Anim.Revert = false;
					dialog.Anim.enabled = true;
                    ShowFinishedDialog(info, fScore, bNewBestScore, gainedMedal, dialog);
                    ShowAndHideButtonsOnFinishDialog(info, nOldPoints, dialog, nCurrentXP, nOldXP);
					done = false;
					break;
				default:
					break;
            }
        }
    }

    /// <summary>
    /// Resets every result button and then picks which to show. With skill points left, only the
    /// skill button shows. Otherwise Next shows when the next stage's XP and point needs are met,
    /// and at most one of stage-unlocked, boat-unlocked or next-stage-locked appears, in that
    /// priority.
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
        if(SailboatPrefs.SkillPoints > 0)
        {
            dialog.GetCtrl("ButtonNextPlayerLevel").SetClickable(true).SetActiveRecursively(true);
            dialog.GetCtrl("ButtonExit").SetActiveRecursively(false);
            dialog.GetCtrl("ButtonRepeat").SetActiveRecursively(false);
        }
        else
        {
            int nCurrentPoints = SailboatLevelsSettings.Instance.CollectedPoints;
            SailboatLevelInfo nextLevel = null;
            int xpLeft = -1;
            int pointsLeft = -1;
            // On the last stage no next stage is checked, and xpLeft and pointsLeft stay -1.
            bool bLastLevel = info.LevelNo == (info.Mode.LevelsNo - 1);
            bool bNewBoat = SailboatBoatSettings.Instance.IsNewBoatUnlocked(nOldXP, nCurrentXP);
            bool bStageUnlocked = false;
            bool bNextLevelClickable = false;
            if(!bLastLevel)
            {
                nextLevel = info.Mode[info.LevelNo + 1];
                // For example, if the next stage needs 500 XP and 12 points and the player has 450
                // XP and 12 points, xpLeft is 50 and pointsLeft is 0, so Next stays hidden and the
                // locked notice asks for 50 XP.
                xpLeft = nextLevel.XPRequired - nCurrentXP;
                pointsLeft = nextLevel.PointsRequired - nCurrentPoints;
                bStageUnlocked = info.Mode.GetNewUnlockedLevel(nOldXP, nCurrentXP, nOldPoints, nCurrentPoints) != null;
                bNextLevelClickable = (xpLeft <= 0 && pointsLeft <= 0);
            }
            if(!bLastLevel && bNextLevelClickable)
            {
                dialog.GetCtrl("ButtonNext").SetActiveRecursively(true).SetClickable(true);
            }
            if(bStageUnlocked)
            {
                dialog.GetCtrl("ButtonStageUnlocked").SetActiveRecursively(true);
            }
            else if(bNewBoat)
            {
                dialog.GetCtrl("ButtonBoatUnlocked").SetActiveRecursively(true);
            }
            else if(!bNextLevelClickable && !bLastLevel)
            {
                dialog.GetCtrl("NextStageLocked").SetActiveRecursively(true);
				// The XP shortfall is reported first, then the points shortfall, with the singular
				// label for exactly one.
				if(xpLeft > 0)
					dialog.FormatLabel("NextStageLocked/Text3", xpLeft, "XP");
				else if(pointsLeft == 1)
					dialog.FormatLabel("NextStageLocked/Text3", pointsLeft, "Star");
				else if(pointsLeft > 1)
					dialog.FormatLabel("NextStageLocked/Text3", pointsLeft, "Stars");
				else Debug.LogError("Blad w logice");
            }
        }
    }

    /// <summary>
    /// Called again after the skill dialog, so it reads the current player level rather than values
    /// captured earlier. On a new best the best-time labels are hidden; otherwise the record sprite
    /// is hidden.
    /// </summary>
    private void ShowFinishedDialog(SailboatLevelInfo info, float fScore, bool bNewBestScore, Medal gainedMedal, GUIDialog3DScript dialog)
    {
        dialog.FormatLabel("TextMode", info.Mode.FullName);
        dialog.FormatLabel("TextLevel", info.FullName);
        dialog.FormatLabel("XP/TextLevelName", Data.CurrentPlayerLevel.Name);
        dialog.FormatLabel("XP/TextLevel", Data.CurrentPlayerLevelNo + 1);
        dialog.FormatLabel("TextYourTime", GlobalGameData.FormatTime(fScore));
        if(bNewBestScore)
        {
            dialog.Hide("TextBestTime");
            dialog.Hide("TextBestTime_text");
        }
        else
        {
            dialog.Hide("SpriteNewRecord");
            dialog.FormatLabel("TextBestTime", GlobalGameData.FormatTime(info.BestTime));
        }
        dialog["SpriteMedal"].renderer.material = Data.GetMedal(gainedMedal);
        dialog.Show();
    }

    /// <summary>
    /// Level-up achievements are keyed by the new player level's number and gold ones by stage
    /// index. The remaining checks run on every call.
    /// </summary>
    private void HandleAchievements(int nOldXP, int nCurrentXP, Medal medal, SailboatLevelInfo info)
    {
        PlayerLevel oldLevel = Data.GetPlayerLevel(nOldXP);
        PlayerLevel newLevel = Data.GetPlayerLevel(nCurrentXP);
		if(oldLevel != newLevel)
		{
            // Level numbers 1 to 10 are expected; any other number is logged as an error.
            switch(Data.GetLevelNumber(newLevel))
            {
                case 1: break;
                case 2: Data.UnlockAchivement(216544); break;
                case 3: Data.UnlockAchivement(216554); break;
                case 4: Data.UnlockAchivement(216564); break;
                case 5: Data.UnlockAchivement(216644); break;
                case 6: Data.UnlockAchivement(216654); break;
                case 7: Data.UnlockAchivement(216664); break;
                case 8: Data.UnlockAchivement(216674); break;
                case 9: Data.UnlockAchivement(216744); break;
                case 10: Data.UnlockAchivement(216754); break;
                default: Debug.LogError("Nie ma takiego levelu"); break;
            }
		}
        
        if(medal == Medal.Gold)
        {
            // Only stage indices 0 to 10 unlock an achievement.
            switch(info.LevelNo)
            {
                case 0: Data.UnlockAchivement(216574);break;
                case 1: Data.UnlockAchivement(216594);break;
                case 2: Data.UnlockAchivement(216604);break;
                case 3: Data.UnlockAchivement(216684);break;
                case 4: Data.UnlockAchivement(216694);break;
                case 5: Data.UnlockAchivement(216704);break;
                case 6: Data.UnlockAchivement(216714);break;
                case 7: Data.UnlockAchivement(216764);break;
                case 8: Data.UnlockAchivement(216774);break;
                case 9: Data.UnlockAchivement(216784);break;
                case 10: Data.UnlockAchivement(216794);break;
            }
        }
        if(SailboatLevelsSettings.Instance.IsGoldOnEveryLevel)
        {
            Data.UnlockAchivement(216804);
        }
        if(SailboatLevelsSettings.Instance.TotalTime < SailboatAchivements.PRO_BLITZ_TOTAL_TIME_ACHIEVEMENT)
        {
            Data.UnlockAchivement(216814);
        }
        if(!m_bSailorChanged)
        {
            if(SailboatPrefs.ForcedAutoSail)
                Data.UnlockAchivement(216634);
            else
                Data.UnlockAchivement(216534);
        }
        if(SailboatBoatSettings.Instance.AllBoatsUnlocked(nCurrentXP))
        {
            Data.UnlockAchivement(216724);
        }
    }

    /// <summary>
    /// Counts XP linearly from nCurrentXP to nNextXP over fDuration seconds, filling the bar
    /// between the current and next level thresholds.
    /// </summary>
    private IEnumerator GetXPAnimationCoroutine(int nCurrentXP, int nNextXP, GUIDialog3DScript dialog, float fDuration)
    {
        PlayerLevel currentLevel = null;
        PlayerLevel nextLevel = null;
        Data.GetPlayerLevel(nCurrentXP, out currentLevel, out nextLevel);
        
        bool bFirst = true;
		GUIDialog3DScript.Ctrl textXP = dialog.GetCtrl("XP/TextXP");
		GUIDialog3DScript.Ctrl textXPGained = dialog.GetCtrl("XP/TextXPGained");
		GUICtrlProgressBar progressBar = dialog.GetCtrl("XP/ProgressXP");

        // At the top player level the bar and next-level label are hidden. Otherwise the max-level
        // label is hidden, and the next-level label is also hidden when this gain stays below the
        // next threshold.
        if(nextLevel == null)
        {
            dialog.GetCtrl("XP/ProgressXP").SetVisible(false);
            dialog.GetCtrl("XP/TextXPNextLevel").SetVisible(false);
        }
        else
        {
            dialog.GetCtrl("XP/TextXPMaxLevel").SetVisible(false);
            if(nextLevel.XPRequired > nNextXP)
                dialog.GetCtrl("XP/TextXPNextLevel").SetVisible(false);
        }

        float fStart = Time.time;
        // The first pass draws the starting values, then waits XPCountTimeWait and resets fStart,
        // so the count itself takes fDuration after the wait.
        while(Time.time - fStart <= fDuration)
        {
            float fFactor = (Time.time - fStart) / fDuration;
			float fXP = Mathf.Lerp(nCurrentXP, nNextXP, fFactor);
            int nXP = (int) fXP;

			if(nextLevel != null)
			{
				// For example, levels at 100 and 300 XP with fXP at 200 give 0.5; past 300 the bar
				// stays full.
				if(nXP <= nextLevel.XPRequired)
					progressBar.Value = (fXP - currentLevel.XPRequired) / (nextLevel.XPRequired - currentLevel.XPRequired);
				else progressBar.Value = 1f;
			}
			
			// The gained label counts down what is left while the total counts up.
			textXPGained.Format(nNextXP - nXP);
            textXP.Format(nXP);

            if(bFirst)
            {
                bFirst = false;
                yield return new WaitForSeconds(XPCountTimeWait);
                fStart = Time.time;
            }
            else yield return null;
        }

		// Final values are set directly because the last loop frame can stop short of a factor of
		// 1.
		textXPGained.Format(0);
		// The gained label plays its animation once with no delay and then disables itself.
		textXPGained.Anim.EndType = GUICtrlAnim.FinishedAction.Disable;
		textXPGained.Anim.Delay = 0f;
		textXPGained.Anim.Restart(true);
		textXP.Format(nNextXP);
        m_XPCoroutine = null;
    }

	/// <summary>
	/// Closes every dialog, shows the countdown and configures the game panel from the level info.
	/// It then runs the take-off, starts the playing state, and closes the countdown one second
	/// later.
	/// </summary>
	private IEnumerator GetCountdownState()
	{
        foreach(GUIDialog3DScript dialog in m_GUI.GetDialogs())
        {
            dialog.Close();
        }
		m_GUI.DialogCountdown.Show();

		m_GUI.PanelGame.Zoomer.enabled = false;
		m_GUI.PanelGame.WindMode = Data.LevelInfo.ShowCompass ? WindControlMode.Mast : WindControlMode.None;
		m_GUI.PanelGame.GamePanel = GlobalGameData.Get().LevelInfo.RaceMode;
        // Ordered courses use the OnCheckpoint notify mode; otherwise checkpoints use
        // AlwaysVisible.
        if(SailboatLevel.Current.OrderDoesMatter)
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
        m_GUI.PanelGame.Zoomer.enabled = true;

        // Playing starts only after take-off ends, so physics and steering are already on when
        // OnStartLevel runs.
        yield return StartCoroutine(StartTakingOffCoroutine(plane));
        StartCoroutine(GetPlayingState());

        yield return new WaitForSeconds(1f);
		m_GUI.DialogCountdown.Close();
    }

    /// <summary>
    /// Starts the level and polls IsFinished every 0.2 seconds, so the finish is noticed up to 0.2
    /// seconds late; the score itself comes from the level's own start and finish times.
    /// </summary>
    private IEnumerator GetPlayingState()
    {
		Debug.Log("START LEVEL");
        SailboatLevel level = SailboatLevel.Current;
        level.OnStartLevel();

        while(!level.IsFinished)
        {
			yield return new WaitForSeconds(0.2f); 
		}

        StartCoroutine(GetGameFinishedState());
    }

	private IEnumerator GetBeforeGameStartState()
	{
        CloseAllGUI();

		//LoadModel
		SailboatLevel level = SailboatLevel.Current;
		level.gameObject.SetActiveRecursively(true);
		// The level must have a "#Path" child; its first child gives the plane's start position
		// and rotation.
		Transform path = level.transform.FindChild("#Path");
		plane.StartPosition = path.GetChild(0).position;
		plane.StartRotation = path.GetChild(0).rotation;
		// Physics stays off so the plane holds still at the start until the take-off enables it.
		plane.PhysicsEnabled = false;
		plane.EnginesOn = true;
		plane.PlaceOnStart();
        Camera.Zoom = 0f;

		SailboatLevelInfo info = Data.LevelInfo;
		if(info.ShowRoute || info.Mode.FallowPathEnabled)
		{
            // The route drawer must exist in the scene whenever the route or path following is
            // enabled, and it is placed on the level's path.
            SailboatPathDrawer drawer = (SailboatPathDrawer) Util.FindObjectOfType(typeof(SailboatPathDrawer));
            drawer.transform.position = path.transform.position;
            drawer.Path = Util.GetComponent<RNS>(path);
        }

		// Yields one frame before any dialog is shown.
		yield return null;
		
		// Help appears only on stage 0, on the first attempt, and when the preference allows it.
		if(info.LevelNo == 0 && SailboatPrefs.RepeatCount == 0 && SailboatPrefs.ShowHelpDialog)
		{
			GUIDialog3DScript helpDialog = m_GUI.DialogHelp;
            helpDialog["SpriteHelp"].renderer.material = Data.ModeInfo.HelpMaterial;
            helpDialog.Show();

			while(helpDialog.PressedButton == null)
				yield return null;

			yield return StartCoroutine(helpDialog.WaitForAnimation(true, true));
		}

        if(SailboatPrefs.ShowMiniMap)
        {
            GUIDialog3DScript miniMapDialog = m_GUI.DialogMiniMap;
            miniMapDialog.FormatLabel("TextMode", info.Mode.FullName);
            miniMapDialog.FormatLabel("TextLevel", info.FullName);
            miniMapDialog.FormatLabel("Laps", level.NoOfLaps);
            // Puts the level's mini-map texture on the dialog's material and assigns it back.
            Material m = miniMapDialog.GetCtrl("MiniMap").Material;
            m.mainTexture = level.MiniMapTexture;
            miniMapDialog.GetCtrl("MiniMap").SetMaterial(m);
            miniMapDialog.Show();

            while(miniMapDialog.PressedButton == null)
                yield return null;

            yield return StartCoroutine(miniMapDialog.WaitForAnimation(true, true));
        }

		// Duel mode has its own start dialog, which gets only the best time.
		GUIDialog3DScript dialog = info.RaceMode == RaceMode.Duel ? m_GUI.DialogTapToBeginDuel : m_GUI.DialogTapToBegin;
        dialog.FormatLabel("TextMode", info.Mode.FullName);
        dialog.FormatLabel("TextLevel", info.FullName);
        switch(info.RaceMode)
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
        dialog.Show();
        
		while(dialog.PressedButton == null)
			yield return null;

        // Exit returns to the level menu; any other button waits for the closing animation and
        // starts the countdown.
        switch(dialog.PressedButton.name)
        {
            case "ButtonExit":
                Data.LoadMenu(MainMenuCameraScript.Dialog.Level);
                break;
            default:
                yield return StartCoroutine(dialog.WaitForAnimation(true, true));
	            StartCoroutine(GetCountdownState());
                break;
        }
    }

	/// <summary>
	/// Pauses game data and sound, disables all GUI scripts and polls the pause dialog, then acts
	/// on the button and restores every script's earlier enabled flag.
	/// </summary>
	private IEnumerator GetPauseState()
	{
        GlobalGameData.Get().Pause = true;
        SoundManager.Instance.Pause = true;

        GUIDialog3DScript dialog = m_GUI.DialogPause;
        m_GUI.DialogPause.Show();

        // Each script's enabled flag is saved before it is disabled, so the exact earlier state
        // comes back on exit.
        Hashtable dictEnabled = new Hashtable();
        foreach(MonoBehaviour script in m_GUI.GetDialogsAndControls())
        {
            dictEnabled[script] = script.enabled;
            script.enabled = false;
        }
        m_GUI.PanelGame.Enabled = false;
        
        Data.Pause = true;
        dialog.Show();
        dialog.GetCtrl("MiniMapON").SetClickable(true).SetActiveRecursively(SailboatPrefs.ShowMiniMap);
        dialog.GetCtrl("MiniMapOFF").SetClickable(true).SetActiveRecursively(!SailboatPrefs.ShowMiniMap);
		bool done = false;
		while(!done)
		{
			// Polled every frame. The mini-map buttons flip the preference, swap which toggle is
			// shown and clear the press so the loop keeps waiting; any other button ends the loop.
			if(dialog.PressedButton != null)
            {
				switch(dialog.PressedButton.name)
                {
                    case "MiniMapON":
                    case "MiniMapOFF":
                        SailboatPrefs.ShowMiniMap = !SailboatPrefs.ShowMiniMap;
                        dialog.GetCtrl("MiniMapON").SetActiveRecursively(SailboatPrefs.ShowMiniMap);
                        dialog.GetCtrl("MiniMapOFF").SetActiveRecursively(!SailboatPrefs.ShowMiniMap);
                        dialog.ClearResult();
                        break;
                    default:
                        done = true;
                        break;
                }
			}
			yield return null;
		}

		// Pause flags are cleared before Restart or Exit start a load.
		dialog.Close();
        SoundManager.Instance.Pause = false;
        Data.Pause = false;

        switch(dialog.PressedButton.name)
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

        // Restores the saved flags; this also runs after Restart or Exit.
        foreach(DictionaryEntry script in dictEnabled)
        {
            ((MonoBehaviour) script.Key).enabled = (bool) script.Value;
        }
        m_GUI.PanelGame.Enabled = true;
    }

    /// <summary>
    /// Closes every dialog and deactivates the game panel.
    /// </summary>
    private void CloseAllGUI()
    {
        foreach(GUIDialog3DScript dialog in m_GUI.GetDialogs())
            dialog.Close();
        m_GUI.PanelGame.gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Only ButtonPause is handled; other presses on the in-game dialog are ignored here.
    /// </summary>
    private void DialogInGame_ButtonClicked(GUIDialog3DScript dialog)
    {
        switch(dialog.PressedButton.name)
        {
            case "ButtonPause":
                StartCoroutine(GetPauseState());
                break;
        }
    }
    #endregion

    /// <summary>
    /// Ignored when no level is current or physics is already off, which holds before take-off ends
    /// and once a crash has been taken.
    /// </summary>
    public void OnPlaneCrashed(Plane plane)
    {
        if(SailboatLevel.Current == null || !plane.PhysicsEnabled)
            return;
        plane.PhysicsEnabled = false;
        plane.EnginesOn = false;
        plane.EngineSound.Stop();
        if(m_Explosion == null)
            m_Explosion = StartCoroutine(OnPlaneCrashedCoroutine(plane));
    }

    /// <summary>
    /// Zooms the camera, spawns the explosion and hides the mesh and reflection for
    /// ExplosionRoutineDuration, then restores them. After the finish the plane is just put back on
    /// the start; otherwise the take-off replays, which turns physics back on.
    /// </summary>
    private IEnumerator OnPlaneCrashedCoroutine(Plane plane)
    {
        Camera.Zoom = 1f;
        Instantiate(ExplosionPrefab, plane.Transform.position, Quaternion.identity);
        plane.MeshNode.gameObject.SetActiveRecursively(false);
        if(plane.Reflection != null)
            plane.Reflection.gameObject.SetActiveRecursively(false);
        yield return new WaitForSeconds(ExplosionRoutineDuration);

        Camera.Zoom = 0f;
        plane.MeshNode.gameObject.SetActiveRecursively(true);
        if(plane.Reflection != null)
            plane.Reflection.gameObject.SetActiveRecursively(true);
        if(SailboatLevel.Current.IsFinished)
        {
            Debug.Log("Collision!");
            plane.PlaceOnStart();
            plane.EngineSound.Play();
        }
        else
        {
            Debug.Log("CollisionStart!");
            yield return StartCoroutine(StartTakingOffCoroutine(plane));
        }
        m_Explosion = null;
    }

    /// <summary>
    /// Eases pitch toward 30 at a rate of 5 per second until the plane is on water, then cuts the
    /// engines and waits until its speed is within 0.5 of zero.
    /// </summary>
    public IEnumerator PlaneLandingCoroutine(Plane plane)
    {
        plane.EnginesOn = true;
        while(!plane.IsOnWater)
        {
            plane.Pitch = Mathf.Lerp(plane.Pitch, 30f, 5f * Time.deltaTime);
            yield return null;
        }
        plane.EnginesOn = false;
        while(!Util.Approximately(plane.CurrentSpeed, 0f, 0.5f))
        {
            yield return null;
        }
    }

    /// <summary>
    /// Scripted take-off timed from startTime: straight until 0.7 seconds, climbing until 2.3
    /// seconds, then leveling back to the starting heading until 3 seconds. Physics and player
    /// steering return at the end.
    /// </summary>
    public IEnumerator StartTakingOffCoroutine(Plane plane)
    {
        m_GUI.PanelGame.PlaneMode = PlaneControlMode.None;
        plane.PlaceOnStart();
        plane.PhysicsEnabled = false;
        plane.EnginesOn = true;
        plane.EngineSound.Play();
        float startTime = Time.time;

        //Straight
        float speed = 0f;
        // Speed eases toward half of the plane's Speed; Lerp by deltaTime each frame approaches
        // that value without reaching it exactly.
        float newSpeed = plane.Speed / 2f;
        Transform Transform = plane.Transform;
        plane.CurrentSpeed = 0f;
        Vector3 oldForward = Transform.forward;
        Vector3 newForward = oldForward;
        newForward.Normalize();
        // newForward equals oldForward at this point, so Yaw is set from the angle between two
        // equal vectors.
        plane.Yaw = Util.Angle(oldForward, newForward);
        while(Time.time - startTime < 0.7f)
        {
            Transform.position += Transform.forward * speed * Time.deltaTime;
            speed = Mathf.Lerp(speed, newSpeed, Time.deltaTime);
            Transform.forward = Vector3.Lerp(Transform.forward, newForward, Time.deltaTime).normalized;
            yield return null;
        }

        //Up
        newForward = Transform.forward + new Vector3(0f, 0.5f, 0f);
        newForward.Normalize();
        plane.Pitch = Vector3.Angle(Transform.forward, newForward);
        while(Time.time - startTime < 2.3f)
        {
            Transform.position += Transform.forward * speed * Time.deltaTime;
            speed = Mathf.Lerp(speed, newSpeed, Time.deltaTime);
            Transform.forward = Vector3.Lerp(Transform.forward, newForward, Time.deltaTime).normalized;
            yield return null;
        }

        //Straighten
        newForward = oldForward;
        while(Time.time - startTime < 3f)
        {
            Transform.position += Transform.forward * speed * Time.deltaTime;
            // The doubled rates make the last phase settle faster.
            speed = Mathf.Lerp(speed, newSpeed, Time.deltaTime * 2f);
            Transform.forward = Vector3.Lerp(Transform.forward, newForward, Time.deltaTime * 2f).normalized;
            yield return null;
        }

        plane.PhysicsEnabled = true;
        m_GUI.PanelGame.PlaneMode = SailboatPrefs.PlaneSteering;
	}

    /// <summary>
    /// Sets the global shader values FogColor and FogDensity and gives the camera background the
    /// fog color.
    /// </summary>
    private void ApplyFog()
    {
        Shader.SetGlobalColor("FogColor", FogColor);
        Shader.SetGlobalFloat("FogDensity", FogDensity);
        Camera.camera.backgroundColor = FogColor;
    }
}
