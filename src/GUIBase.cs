using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GUIBase")]
public abstract class GUIBase : MonoBehaviour {
	
	/// <summary>
	/// Uchwyt do instancji
	/// </summary>
	protected static GUIBase s_Instance = null;
	
	/// <summary>
	/// Wyrzucanie z aplikacji
	/// </summary>
	public static event Action EventExitGame;
	
	/// <summary>
	/// Returns list of dialogs
	/// </summary>
	public abstract IEnumerable GetDialogs();
	
	/// <summary>
	/// Returns list of not dialog controls
	/// </summary>
	public abstract IEnumerable GetControls();

	/// <summary>
	/// Stan w którym została wywołana gra
	/// </summary>
	public virtual IEnumerator GetPauseState( GUIDialog3DScript pauseDialog ) {

		// Pause the game and sound before disabling GUI scripts, and resume them only after the
		// dialog closes.
		GlobalGameData.Get().Pause = true;
		SoundManager.Instance.Pause = true;

		// Remembers each script's prior enabled state, so scripts already disabled stay disabled
		// after restore.
		var	dictEnabled = new Hashtable();
		foreach( MonoBehaviour script in GetDialogsAndControls() ) {
			dictEnabled[ script ] = script.enabled;
			script.enabled = false;
		}

		pauseDialog.Show();

		// Polls once per frame until the dialog reports a pressed button.
		while ( pauseDialog.PressedButton == null ) {
			yield return null;
		}
		pauseDialog.Close();

		SoundManager.Instance.Pause = false;
		GlobalGameData.Get().Pause = false;

		// Button names are matched literally; any other name just resumes.
		switch ( pauseDialog.PressedButton.name ) {

			case "ButtonResume":
				break;

			case "ButtonRestart":
				GlobalGameData.Get().LoadLevel( SailboatPrefs.Level );
				break;

			case "ButtonExit":
				// Listeners are notified before the menu load starts.
				EvExitGame();
				GlobalGameData.Get().LoadMenu( MainMenuCameraScript.Dialog.Level );
				break;
		}
		// Enabled flags are restored even after Restart or Exit have requested a load.
		foreach ( DictionaryEntry entry in dictEnabled ) {
			( entry.Key as MonoBehaviour ).enabled = (Boolean)entry.Value;
		}
	}

	/// <summary>
	/// Wyzwala wyjście z gry
	/// </summary>
	protected void EvExitGame() {
		if ( EventExitGame != null ) {
			EventExitGame();
		}
	}

	/// <summary>
	/// Returns both dialogs and controls
	/// </summary>
	public IEnumerable GetDialogsAndControls() {
		foreach( MonoBehaviour dialog in GetDialogs() ) {
			yield return dialog;
		}
		foreach( MonoBehaviour ctrl in GetControls() ) {
			yield return ctrl;
		}
	}

	/// <summary>
	/// Close all dialogs
	/// </summary>
	public virtual void CloseAll() {
		foreach( GUIDialog3DScript dialog in GetDialogs() ) {
			dialog.Close();
		}
	}

	public virtual void Awake() {
		print( "GUI SAILBOAT AWAKE" );
		// The last GUIBase to wake becomes the static instance.
		s_Instance = this;
	}
}
