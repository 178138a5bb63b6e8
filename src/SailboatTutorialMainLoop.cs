using System.Collections;
using UnityEngine;

/// <summary>
/// The tutorial scene's main loop, the counterpart of MainLoop on the camera; MainLoop's camera,
/// start placing, applause and results pieces serve it. It loads the lesson's level and shows
/// DialogBegin. A lesson's tasks are its level's checkpoints: each one passed is a task done, and the
/// last one ends the lesson with DialogEnd, the result kept as a race's is. Its events tell the
/// tutorial's GUI and boat what happens.
/// </summary>
public class SailboatTutorialMainLoop : MainLoop
{
	/// <summary>
	/// Raised when the tutorial run starts.
	/// </summary>
	public static event NoArgsMethod EventStartGame;
	
	/// <summary>
	/// Raised when a tutorial task is done.
	/// </summary>
	public static event NoArgsMethod EventTaskCompleted;
	
	/// <summary>
	/// Raised when the tutorial run ends.
	/// </summary>
	public static event NoArgsMethod EventEndGame;
	
	/// <summary>
	/// Raised when the player leaves the tutorial.
	/// </summary>
	public static event NoArgsMethod EventExitGame;
	
	private GUISailboatTutorial m_GUI;
	private bool m_bPlaying;
	private bool m_bPaused;
	
	private void Start()
	{
		CameraZoom = START_CAMERA_ZOOM;
		GlobalGameData data = GlobalGameData.Get();
		Application.LoadLevelAdditive(data.ModeInfo.Map);
		m_GUI = GUISailboatTutorial.Instance;
		m_GUI.DialogInGame.ButtonClicked += DialogInGame_ButtonClicked;
		GUISailboatTutorial.EventPauseEnded += EvPauseEnded;
		SailboatLevel.Current = SailboatLevelsLoader.Instance.LoadLevel(data.LevelInfo.FullName);
		StartCoroutine(GetLessonState(data, data.LevelInfo, SailboatLevel.Current));
	}
	
	private void OnDestroy()
	{
		GUISailboatTutorial.EventPauseEnded -= EvPauseEnded;
	}
	
	/// <summary>
	/// Quitting in the middle of a lesson is leaving it.
	/// </summary>
	private void OnApplicationQuit()
	{
		StopAllCoroutines();
		Raise(EventExitGame);
	}
	
	/// <summary>
	/// The lesson from DialogBegin to DialogEnd.
	/// </summary>
	private IEnumerator GetLessonState(GlobalGameData data, SailboatLevelInfo info, SailboatLevel level)
	{
		m_GUI.CloseAll();
		level.gameObject.SetActiveRecursively(true);
		SetBoatAngleAndPosition(Boat, level.transform.FindChild("#Path"));
		UpdateCamera();
		// The level's Start queues its checkpoints before they are counted.
		yield return null;
		
		GUIDialog3DScript dialog = m_GUI.DialogBegin;
		dialog.FormatLabel("TextMode", info.Mode.FullName);
		dialog.FormatLabel("TextLevel", info.FullName);
		dialog.Show();
		while (dialog.PressedButton == null && !Input.GetKeyDown(KeyCode.Escape))
			yield return null;
		if (Input.GetKeyDown(KeyCode.Escape) || dialog.PressedButton.name == "ButtonExit")
		{
			Raise(EventExitGame);
			data.LoadMenu(MainMenuCameraScript.Dialog.Level);
			yield break;
		}
		dialog.Close();
		
		level.OnStartLevel();
		Boat.Mute = false;
		m_bPlaying = true;
		Raise(EventStartGame);
		
		// Each task is a line "Tasks/Task<n>" of the lesson's list; its "Done" child shows once it is done.
		Transform tasks = (info.LevelNo == 0 ? m_GUI.DialogTasksYachtsman : m_GUI.DialogTasksSteersman)["Tasks"];
		int nTasks = level.CheckpointsCount;
		for (int i = 1; i <= nTasks; i++)
			tasks.FindChild("Task" + i).gameObject.active = true;
		for (int nDone = 0; nDone < nTasks; )
		{
			yield return null;
			for ( ; nDone < level.CurrentCheckpointNo; nDone++)
			{
				tasks.FindChild("Task" + (nDone + 1) + "/Done").gameObject.active = true;
				Raise(EventTaskCompleted);
			}
		}
		
		m_bPlaying = false;
		Boat.Mute = true;
		Raise(EventEndGame);
		
		// The result is kept as a race's is: the best time, its medal, the XP and a new rank's achievement.
		float fScore = level.FinishTime - level.StartTime;
		bool bNewBestTime = info.SetScore(fScore);
		if (bNewBestTime)
			SailboatPrefs.Times[info.Mode, info] = info.BestTime;
		Medal medal = info.GetMedal(fScore);
		StartCoroutine(GetApplauseCoroutine((int)medal));
		int nOldXP = SailboatPrefs.PlayerXP;
		int nNextXP = nOldXP + info.GetXP(medal);
		SailboatPrefs.PlayerXP = nNextXP;
		if (data.GetPlayerLevel(nOldXP) != data.GetPlayerLevel(nNextXP))
		{
			SailboatPrefs.SkillPoints += data.GetPlayerLevel(nNextXP).UpgradePoints;
			HandlePlayerLevelAchievements(data.GetPlayerLevel(nNextXP));
		}
		
		yield return new WaitForSeconds(2.0f);
		m_GUI.CloseAll();
		dialog = m_GUI.DialogEnd;
		ShowFinishedDialog(info, fScore, bNewBestTime, medal, dialog);
		dialog.FormatLabel("Captain_text", SailboatCaptainTexts.Instance.GetCaptainText(medal));
		dialog.GetCtrl("ButtonNext").SetActiveRecursively(info.LevelNo < info.Mode.LevelsNo - 1);
		StartCoroutine(GetXPAnimationCoroutine(nOldXP, nNextXP, dialog, 1.0f));
		while (dialog.PressedButton == null && !Input.GetKeyDown(KeyCode.Escape))
			yield return null;
		if (Input.GetKeyDown(KeyCode.Escape) || dialog.PressedButton.name == "ButtonExit")
			data.LoadMenu(MainMenuCameraScript.Dialog.Level);
		else
			data.LoadLevel(SailboatPrefs.Level + (dialog.PressedButton.name == "ButtonNext" ? 1 : 0));
	}
	
	private void Update()
	{
		if (!m_bPlaying)
			return;
		if (Input.GetKeyDown(KeyCode.Escape) && !m_bPaused)
			Pause();
		// The steering lesson leaves the sail to the hired sailor.
		if (GlobalGameData.Get().LevelInfo.LevelNo != 0)
			Boat.UpdateYachtsman();
		// The speed bar: SpriteMaxSpeed is the boat's top speed, SpriteSpeed fills its share of it.
		m_GUI.SpriteSpeed.Wymiary.x = m_GUI.SpriteMaxSpeed.Wymiary.x * Mathf.Clamp01(Boat.NormalizedVelocity);
		m_GUI.SpriteSpeed.UpdateSize();
	}
	
	private void Pause()
	{
		m_bPaused = true;
		StartCoroutine(m_GUI.GetPauseState(m_GUI.DialogPause));
	}
	
	/// <summary>
	/// Restart and Exit of the pause menu leave the lesson.
	/// </summary>
	private void EvPauseEnded()
	{
		m_bPaused = false;
		Collider button = m_GUI.DialogPause.PressedButton;
		if (button != null && (button.name == "ButtonExit" || button.name == "ButtonRestart"))
		{
			m_bPlaying = false;
			Raise(EventExitGame);
		}
	}
	
	private void DialogInGame_ButtonClicked(GUIDialog3DScript dialog)
	{
		if (dialog.PressedButton.name == "ButtonPause" && m_bPlaying && !m_bPaused)
			Pause();
	}
	
	private static void Raise(NoArgsMethod ev)
	{
		if (ev != null)
			ev();
	}
}
