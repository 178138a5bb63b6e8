/*
 * Picks a random captain line for a medal or for a level-up from arrays set in the inspector.
 * Callers reach it through an Instance found lazily in the scene.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatCaptainTexts")]
public class SailboatCaptainTexts : MonoBehaviour {

	public string[] GoldenMedalTexts = new string[]{"Golden medal text"};
	public string[] SilverMedalTexts = new string[]{"Silver medal text"};
	public string[] BronzeMedalTexts = new string[]{"Bronze medal text"};
	public string[] NoMedalTexts = new string[]{"NoMedal medal text"};
	
	public string[] LevelUpTexts = new string[]{"LevelUP text"};
	
	private static SailboatCaptainTexts s_Instance = null;
	
	public static SailboatCaptainTexts Instance
	{	
		get
		{		
			if (s_Instance == null)
			{
				s_Instance	= FindObjectOfType(typeof(SailboatCaptainTexts)) as SailboatCaptainTexts;
			}

			return s_Instance;
		}
	}
	
	public string GetCaptainTextOnNextLevel()
	{
		return GetRandomString(LevelUpTexts);
	}

	public string GetCaptainText(Medal medal)
	{
		switch (medal)
		{
			case Medal.Gold:
					return GetRandomString(GoldenMedalTexts);
			case Medal.Silver:
					return GetRandomString(SilverMedalTexts);
			case Medal.Bronze:
					return GetRandomString(BronzeMedalTexts);
			case Medal.None:
					return GetRandomString(NoMedalTexts);
		}
		// A medal value without its own case also gets a no-medal line.
		return GetRandomString(NoMedalTexts);
	}
	
	private string GetRandomString(string[] table)
	{
		int nTableLength = table.Length;
		
		// An empty array returns a fixed fallback message instead of throwing.
		if(nTableLength > 0)
		{
			// The int overload of Random.Range excludes its upper bound, so three entries give
			// index 0, 1 or 2.
			int nSelectedElement = Random.Range(0,nTableLength);
			return table[nSelectedElement];
		}
		else
			return "Nie ustawiono tekstow kapitana, lub w ogole go nie ma na scenie";
	}

}
