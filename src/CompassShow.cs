/*
 * At start, hides the listed compass renderers in speedboat races or when the compass preference
 * is off; ToggleCompass shows or hides them all.
 */
using UnityEngine;

public class CompassShow : MonoBehaviour {
	
	public MeshRenderer[]	_Renderers;
	
	private GlobalGameData	m_Data;

	void Start () {
		m_Data = GlobalGameData.Get();
		
		if (m_Data.LevelInfo.RaceType == SailboatRaceType.Speedboat || !SailboatPrefs.CompasEnabled) {
			ToggleCompass(false);
		}
	}
	
	public void ToggleCompass(bool state) {
		foreach (MeshRenderer renderer in _Renderers) {
			renderer.enabled = state;
		}
	}

}
