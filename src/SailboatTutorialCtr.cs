using UnityEngine;

public class SailboatTutorialCtr : MonoBehaviour
{
	public Boat _Boat;
	public Transform _WaterPane;
	public GUICtrlRotate _CtrSail;
	public GUICtrlRotate _CtrSteer;
	public GUICtrlRotate _CtrWind;
	public GUICtrlRotate _CtrCompas;
	public KineticScroll _CtrSailSlider;

	bool m_bForceAutoSail = false;
	bool m_bEnded = false;
	GameMode m_eGameMode = GameMode.Tutorial;
	string m_strPrevBoatName = "Serenity";

	void Awake ()
	{
		// Saves the player's boat before swapping in the tutorial boat, so every exit path can put
		// it back.
		m_strPrevBoatName = SailboatPrefs.PlayerBoatName;
		SailboatPrefs.PlayerBoatName = "SerenityTut";
		SailboatTutorialMainLoop.EventStartGame += EvStartGame;
		SailboatTutorialMainLoop.EventEndGame += EvEndGame;
		SailboatTutorialMainLoop.EventExitGame += EvEndGame;
		// Any exit from the general GUI also restores the boat; OnDestroy must remove every one of
		// these static handlers.
		GUIBase.EventExitGame += EvEndGame;
	}

	void OnDestroy()
	{
		SailboatTutorialMainLoop.EventStartGame -= EvStartGame;
		SailboatTutorialMainLoop.EventEndGame -= EvEndGame;
		SailboatTutorialMainLoop.EventExitGame -= EvEndGame;
		GUIBase.EventExitGame -= EvEndGame;
	}

	/// <summary>
	/// Restores the real boat while paused, so the tutorial boat is not what is kept if the app is
	/// closed then, and swaps back on resume while the tutorial has not ended.
	/// </summary>
	void OnApplicationPause (bool bPause)
	{
		if(bPause)
		{
			SailboatPrefs.PlayerBoatName = m_strPrevBoatName;
		}
		else if(!m_bEnded)
		{
			SailboatPrefs.PlayerBoatName = "SerenityTut";
		}
	}

	void EvStartGame ()
	{
		_Boat.IsAnchored = false;
		// A very large map rect, presumably so the tutorial water imposes no practical bound.
		GlobalGameData.Get().MapSize = new Rect(-10000,-10000, 20000, 20000);
	}

	void EvEndGame ()
	{
		SailboatPrefs.PlayerBoatName = m_strPrevBoatName;
		m_bEnded = true;
	}
}
