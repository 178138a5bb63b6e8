/*
 * Keeps the scene's list of boats: each child that carries a SailboatBoatInfo is a boat, and those
 * flagged ShowInMenu form the menu list. Every lookup by index, name or XP walks these children in
 * hierarchy order through GetBoats or GetMenuBoats. An index is therefore a position among the
 * matching children, not a child index.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/BOAT/SailboatBoatSettings")]
public class SailboatBoatSettings : MonoBehaviour {

	private static SailboatBoatSettings		s_Instance = null;
	
	private int	m_nBoats = -1;
	
	public	GameObject	GhostHull;
	
	/// <summary>
	/// Found by a scene search on first access and cached; null if no instance exists.
	/// </summary>
	public static SailboatBoatSettings Instance {
		get {
			if (s_Instance == null) {
				s_Instance = (SailboatBoatSettings)FindObjectOfType(typeof(SailboatBoatSettings));
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// Counted on first read and cached, so boats added as children later are not counted.
	/// </summary>
	public int BoatsNo {
		get {
			if (m_nBoats < 0) {
				m_nBoats = 0;
				for (int i=0; i<this.transform.childCount; i++) {
					Transform tNode = transform.GetChild(i);
					SailboatBoatInfo	info = tNode.GetComponent<SailboatBoatInfo>();
					if (info != null) {
						m_nBoats++;
					}
				}
			}
			
			return m_nBoats;
		}
	}
	
	/// <summary>
	/// Recounted on every read by walking the menu enumeration.
	/// </summary>
	public int MenuBoatsNo {
		get {
			int nBoat = 0;
			
			foreach (SailboatBoatInfo info in GetMenuBoats()) {
				Util.NullFunction(info);
				nBoat++;
			}
			
			return nBoat;
		}
	}

	/// <summary>
	/// Throws when nBoatNo is negative or not less than the number of boats.
	/// </summary>
	public SailboatBoatInfo GetBoat(int nBoatNo) {
		int nBoat = 0;
		
		foreach (SailboatBoatInfo info in GetBoats()) {
			if (nBoat == nBoatNo) {
				return info;
			}

			nBoat++;
		}
		
		throw new System.Exception("Nie znaleziono zaglowki nr " + nBoatNo);
	}
	
	public bool IsNewBoatUnlocked(int oldXP, int newXP) {
		int menuBoatNo = 0;
		
		return IsNewBoatUnlocked(oldXP, newXP, out menuBoatNo);
	}
	
	/// <summary>
	/// For each XP value, finds the last menu boat in order whose XPRequired it meets, and reports
	/// whether the two boats differ. Example: requirements 0, 100 and 300 with oldXP 50 and newXP
	/// 150 give boats 0 and 1, so it returns true with menuBoatNo 1.
	/// </summary>
	public bool IsNewBoatUnlocked(int oldXP, int newXP, out int menuBoatNo) {
		menuBoatNo = 0;
		int nBoat = 0;
		SailboatBoatInfo	oldInfo = null;
		SailboatBoatInfo	newInfo = null;
		
		foreach (SailboatBoatInfo info in GetMenuBoats()) {
			if (info.XPRequired <= oldXP) {
				oldInfo = info;
			}
			
			if (info.XPRequired <= newXP) {
				newInfo = info;
				menuBoatNo = nBoat;
			}
			
			nBoat++;
		}
		
		// If no boat qualifies, menuBoatNo stays 0. With no menu boats, the clamp gives -1 and the
		// next line raises it to 0.
		menuBoatNo = System.Math.Min(menuBoatNo, MenuBoatsNo - 1);
		menuBoatNo = System.Math.Max(menuBoatNo, 0);
		
		return newInfo != oldInfo;
	}
	
	public bool AllBoatsUnlocked(int XP) {
		foreach (SailboatBoatInfo info in GetMenuBoats()) {
			if (info.XPRequired > XP) {
				return false;
			}
		}
		
		return true;
	}

	public SailboatBoatInfo GetMenuBoat(int nBoatNo) {
		int nBoat = 0;
		
		foreach (SailboatBoatInfo info in GetMenuBoats()) {
			if (nBoat == nBoatNo) {
				return info;
			}
			
			nBoat++;
		}
		
		throw new System.Exception("Nie znaleziono zaglowki nr " + nBoatNo);
	}
	
	/// <summary>
	/// An unknown name returns 0, the same as the first menu boat.
	/// </summary>
	public int GetMenuBoatNo(string boatName) {
		int nBoat = 0;
		
		foreach (SailboatBoatInfo info in GetMenuBoats()) {
			if (info.Name == boatName) {
				return nBoat;
			}
			nBoat++;
		}
		
		return 0;
	}
	
	/// <summary>
	/// An empty name falls back to a fixed default. An unmatched name returns the first boat with a
	/// warning, and null only when there are no boats.
	/// </summary>
	public SailboatBoatInfo this[string strBoatName] {
		get {
			if (strBoatName == string.Empty) {
				Debug.LogWarning("W playerPrefsach nie ustawiono informacji o zaglowce gracza - ustawiam domyslna");
				strBoatName = "Serenity";
			}
			
			SailboatBoatInfo defInfo = null;
			
			foreach (SailboatBoatInfo info in GetBoats()) {
				if (defInfo == null) {
					defInfo = info;
				}
				
				if (info.Name == strBoatName) {
					return info;
				}
			}
			Debug.LogWarning("Nie znaleziono zaglowki " + strBoatName + ", ustaw nazwe jakiejs w GlobalGameData_PRO -> " );
			
			return defInfo;
		}
	}
	
	public IEnumerable GetBoats() {
		for (int i=0; i<this.transform.childCount; i++) {
			Transform tNode = transform.GetChild(i);
			SailboatBoatInfo	info = tNode.GetComponent<SailboatBoatInfo>();
			if (info != null) {
				yield return info;
			}
		}
	}

	public IEnumerable GetMenuBoats() {
		for (int i=0; i<this.transform.childCount; i++) {
			Transform tNode = transform.GetChild(i);
			SailboatBoatInfo	info = tNode.GetComponent<SailboatBoatInfo>();
			if ((info != null) && info.ShowInMenu) {
				yield return info;
			}
		}
	}
	
}
