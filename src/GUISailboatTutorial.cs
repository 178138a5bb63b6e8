/*
 * Runs the tutorial scene's GUI. It registers itself as the singleton, listens to the tutorial
 * main loop, and switches between the sail task on level 0 and the steer task on every other
 * level. Awake applies the saved speed and steer modes to the single game panel and takes the
 * controls from it. GetPauseState runs the pause screen as a coroutine: it freezes game and sound,
 * disables the dialogs and controls, handles the compass and sail-mode toggles in place, and
 * restores everything when the dialog closes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Scripts/GUI/GUISailboatTutorial")]
public class GUISailboatTutorial : GUIBase 
{
	public static GUISailboatTutorial singleton;
	
	public GUICtrlRotate CtrlSteer;
	public KineticScroll CtrlSailSlider;
	
	public GUIDialog3DScript DialogTasksYachtsman;
	public GUIDialog3DScript DialogTasksSteersman;
	
	public GUIDialog3DScript DialogPause;
	public GUIDialog3DScript DialogInGame;
	public GUIDialog3DScript DialogSpeed;
	public GUIDialog3DScript DialogBegin;
	public GUIDialog3DScript DialogEnd;
	public GUIDialog3DScript DialogPerfect;
	
	public static event System.Action EventPauseEnded;
	
	public GUIRectC SpriteSpeed;
	public GUIRectC SpriteMaxSpeed;
	
	public SailboatPanel _PanelGame;
	
	public GameObject _PauseDialogSailType, _PauseDialogSteerType;
	
	public Boat _Boat;
	
	SpeedControlMode m_eSailMode;
	
	SailboatBoatController m_COSailModeControler;

	public static new GUISailboatTutorial Instance 
	{get{
		return singleton;
	}}


	public override void Awake() 
	{
 		// Instance returns this field, so it is null until Awake has run.
 		singleton = this;

		// Static events outlive this object, so OnDestroy removes these handlers again.
		SailboatTutorialMainLoop.EventStartGame += EvStartGame;
		SailboatTutorialMainLoop.EventTaskCompleted += EvTaskCompleted;

		// Panel na scenie jest jeden co oznacza ze jesli ktos da speed - to dostanie speed a jesli steer to dostanie steer
		
		_PanelGame.SpeedMode = SailboatPrefs.SpeedControlMode;
		// CtrlSailSlider is looked up after SpeedMode is assigned, the same order the pause loop
		// uses when the mode changes.
		CtrlSailSlider = _PanelGame.SpeedController.GetComponentInChildren<KineticScroll>();
		
		_PanelGame.SteerMode = SailboatPrefs.SteerControlMode;
		CtrlSteer = _PanelGame.SteerController.GetComponentInChildren<GUICtrlRotate>();
	}
	
	void OnDestroy()
	{
		SailboatTutorialMainLoop.EventStartGame -= EvStartGame;
		SailboatTutorialMainLoop.EventTaskCompleted  -= EvTaskCompleted;
	}
	
	protected void EvStartGame()
	{
		// Runs before the Show calls so that CloseAll does not undo them.
		CloseAll();
		DialogInGame.Show();
		DialogSpeed.Show();
		
		SailboatModeInfo modeInfo = GlobalGameData.Get().ModeInfo;
		
		// A missing or non-tutorial mode info is replaced by the tutorial mode, set as the menu sets it.
		if (modeInfo == null || modeInfo.Mode != GameMode.Tutorial)
		{
			SailboatPrefs.GameMode = GameMode.Tutorial;
			modeInfo = GlobalGameData.Get().ModeInfo = SailboatLevelsSettings.Instance[GameMode.Tutorial];
		}
		
		// Level 0 turns on sailing with only the speed controller and the yachtsman tasks shown.
		// Any other level turns on steering with only the steer controller and the steersman
		// tasks.
		if (GlobalGameData.Get().LevelInfo.LevelNo == 0)
		{
			modeInfo.SailEnabled = true;

			_PanelGame.SpeedController.gameObject.SetActiveRecursively(true);
			_PanelGame.SteerController.gameObject.SetActiveRecursively(false);
			
			DialogTasksYachtsman.Show(false);
			DialogTasksSteersman.Close();
			
			DialogTasksYachtsman["Tasks"].gameObject.active = true;
			DialogTasksYachtsman["Tasks/frame"].gameObject.SetActiveRecursively(true);
		}
		else
		{
			modeInfo.SteerEnabled = true;
			
			DialogTasksYachtsman.Close();
			
			_PanelGame.SpeedController.gameObject.SetActiveRecursively(false);
			_PanelGame.SteerController.gameObject.SetActiveRecursively(true);

			DialogTasksSteersman.Show(false);
			
			DialogTasksSteersman["Tasks"].gameObject.active = true;
			DialogTasksSteersman["Tasks/frame"].gameObject.SetActiveRecursively(true);
		}
	}

	protected void EvTaskCompleted()
	{
		// Closing first lets the dialog show again even while an earlier perfect message is still
		// on screen.
		DialogPerfect.Close();
		DialogPerfect.Show();
		
		DialogPerfect.GetComponent<ManagedSound>().Play();
	}

	public override IEnumerable GetDialogs()
	{
		yield return DialogTasksYachtsman;
		yield return DialogTasksSteersman;
		yield return DialogPause;
		yield return DialogInGame;
		yield return DialogSpeed;
		yield return DialogBegin;
		yield return DialogEnd;
		yield return DialogPerfect;
	}
	
	public override IEnumerable GetControls()
	{
		// Yields the current references, so after a sail-mode change in the pause loop the new
		// slider is the one listed.
		yield return CtrlSteer;
		yield return CtrlSailSlider;
	}

	public override void CloseAll()
	{
		base.CloseAll();
		
		_PanelGame.Visible = false;
	}
	
	public override IEnumerator GetPauseState(GUIDialog3DScript pauseDialog)
	{
		GlobalGameData ggData = GlobalGameData.Get();
		ggData.Pause = true;
		SoundManager.Instance.Pause = true;
		
		// Maps each dialog and control to its enabled state before pausing, so the end of the
		// coroutine restores exactly those states.
		var dictEnabled = new Hashtable();
		foreach (MonoBehaviour script in GetDialogsAndControls())
		{
			dictEnabled[script] = script.enabled;
			script.enabled = false;
		}
			
		pauseDialog.Show();
		
		Material textGreen = ggData.MaterialTextGreen;
		Material textWhite = ggData.MaterialTextWhite;
		
		bool bCompasEnabled = SailboatPrefs.CompasEnabled;
		
		// When bSailPro is true (SailVertical), ButtonSailCasual is unclickable with textGreen and
		// ButtonSailPro is clickable with textWhite. When it is false, the reverse holds.
		bool bSailPro = SailboatPrefs.SpeedControlMode == SpeedControlMode.SailVertical;
		if (GlobalGameData.Get().LevelInfo.LevelNo == 0) // pierwszy poziom - trzeba zezwolic na zmiane sterowania
		{

			// activ	ate dedicated panels
			_PauseDialogSailType.SetActiveRecursively(true);
			_PauseDialogSteerType.SetActiveRecursively(true);
			
			// wlacz speed
			pauseDialog.GetCtrl("Sail/ButtonSailCasual").SetClickable(!bSailPro).SetMaterial(bSailPro ? textGreen : textWhite);
			pauseDialog.GetCtrl("Sail/ButtonSailPro").SetClickable(bSailPro).SetMaterial(!bSailPro ? textGreen : textWhite);
			
			// Shakes stays off for the whole pause and is set back to true after the loop,
			// whatever its earlier value.
			_PanelGame.SpeedController.GetComponent<SailboatSailCasual>().Shakes = false;
			
			pauseDialog.GetCtrl("Wheel/WheelON").SetClickable(true).SetActiveRecursively(bCompasEnabled);
			pauseDialog.GetCtrl("Wheel/WheelOFF").SetClickable(true).SetActiveRecursively(!bCompasEnabled);
		}
		else // kazdy inny, nie trzeba zezwalac
		{
			// deactivate dedicated panels
			_PauseDialogSailType.SetActiveRecursively(false);
			_PauseDialogSteerType.SetActiveRecursively(true);
			
			pauseDialog.GetCtrl("Wheel/WheelON").SetClickable(true).SetActiveRecursively(bCompasEnabled);
			pauseDialog.GetCtrl("Wheel/WheelOFF").SetClickable(true).SetActiveRecursively(!bCompasEnabled);
		}

		bool done = false;
		
		while (!done)
		{
			// ClearResult after each toggle empties PressedButton, so the next frame does not
			// handle the same press again. Any other button leaves it set and ends the loop, and
			// the switch after the loop reads it.
			if (pauseDialog.PressedButton != null)
			{
				switch (pauseDialog.PressedButton.name)
				{
					case "WheelON":
					case "WheelOFF":
						bCompasEnabled = !bCompasEnabled;
						
						pauseDialog.GetCtrl("Wheel/WheelON").SetActiveRecursively(bCompasEnabled);
						pauseDialog.GetCtrl("Wheel/WheelOFF").SetActiveRecursively(!bCompasEnabled);
						pauseDialog.ClearResult();
						
						_Boat.GetComponent<CompassShow>().ToggleCompass(bCompasEnabled);
						
						SailboatPrefs.CompasEnabled = bCompasEnabled;
						
						break;
					case "ButtonSailCasual":
					case "ButtonSailPro":
						
						if (bSailPro)
						{
							SailboatPrefs.SpeedControlMode = SpeedControlMode.SailHorizontal;	
						}
						else
						{
							SailboatPrefs.SpeedControlMode = SpeedControlMode.SailVertical;
						}
						
						bSailPro = !bSailPro;
						
						pauseDialog.GetCtrl("Sail/ButtonSailCasual").SetClickable(!bSailPro).SetMaterial(bSailPro ? textGreen : textWhite);
						pauseDialog.GetCtrl("Sail/ButtonSailPro").SetClickable(bSailPro).SetMaterial(!bSailPro ? textGreen : textWhite);
		
						pauseDialog.ClearResult();
						// The old slider is taken out of the saved states and the new one is added
						// as enabled, so it is on when the pause ends.
						dictEnabled.Remove(CtrlSailSlider);
						
							_PanelGame.SpeedMode = SailboatPrefs.SpeedControlMode;
							CtrlSailSlider = _PanelGame.SpeedController.GetComponentInChildren<KineticScroll>();
							dictEnabled.Add(CtrlSailSlider ,true);
						
						break;
					default:
						done = true;
						break;
				}
			}
			
			// Escape also ends the loop. With no button pressed, the switch below does nothing and
			// play simply resumes.
			yield return null;
			
			if (Input.GetKeyDown(KeyCode.Escape))
				done = true;
		}
		
		pauseDialog.Close();
		
		SoundManager.Instance.Pause = false;
		
		ggData.Pause = false;

		// Restart and Exit still go on to the state restore and to EventPauseEnded below.
		if (pauseDialog.PressedButton != null)
		{
			switch (pauseDialog.PressedButton.name)
			{
				case "ButtonResume":
					break;
				case "ButtonRestart":
					ggData.LoadLevel(SailboatPrefs.Level);
					break;
				case "ButtonExit":
					EvExitGame();
					ggData.LoadMenu(MainMenuCameraScript.Dialog.Level);
					break;
			}
		}
		
		_PanelGame.SpeedController.GetComponent<SailboatSailCasual>().Shakes = true;
		
		foreach (DictionaryEntry script in dictEnabled)
			((MonoBehaviour)script.Key).enabled = (bool)script.Value;
		
		if (EventPauseEnded != null)
			EventPauseEnded();
	}
}
