/*
 * Lists the sailboat game's dialogs for GUIBase, finds itself lazily as Instance, and also hides
 * the game panel on CloseAll. GetDialogs yields nine dialogs; DialogAccept and DialogHelp are not
 * among them.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/GUI/GUISailboat")]
public class GUISailboat : GUIBase 
{
	public SailboatPanel PanelGame;
	
	public GUIDialog3DScript DialogInGame;
	public GUIDialog3DScript DialogPause;
	public GUIDialog3DScript DialogTapToBegin;
	public GUIDialog3DScript DialogTapToBeginDuel;
	public GUIDialog3DScript DialogAccept;
	public GUIDialog3DScript DialogLevelFinished;
	public GUIDialog3DScript DialogCountdown;
	public GUIDialog3DScript DialogHelp;
	public GUIDialog3DScript DialogNextPlayerLevel;
	public GUIDialog3DScript DialogRanking;
	
	public GUIDialog3DScript DialogMiniMap;
	
	/// <summary>
	/// Caches the first GUISailboat found in the scene, and repeats the search only while none has
	/// been found.
	/// </summary>
	public static new GUISailboat Instance
	{get{ 
		if (s_Instance == null)
			s_Instance = FindObjectOfType(typeof(GUISailboat)) as GUISailboat;
		return (GUISailboat)s_Instance;	
	}}
	
	
	public override IEnumerable GetDialogs()
	{
		yield return DialogInGame;
		yield return DialogPause;
		yield return DialogTapToBegin;
		yield return DialogTapToBeginDuel;
		yield return DialogLevelFinished;
		yield return DialogCountdown;
		yield return DialogNextPlayerLevel;
		yield return DialogRanking;
		yield return DialogMiniMap;
	}

	public override IEnumerable GetControls()
	{
		bool bFalse = false;
		if(bFalse) yield return null; // to powoduje ze jest implementacja zerowej dlugosci :)
	}

	/// <summary>
	/// base.CloseAll runs first, then the panel's whole hierarchy is deactivated.
	/// </summary>
	public override void CloseAll()
	{
		base.CloseAll();
		PanelGame.gameObject.SetActiveRecursively(false);
	}
}
