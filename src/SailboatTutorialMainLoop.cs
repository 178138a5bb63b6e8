using UnityEngine;

/// <summary>
/// The tutorial scene's main loop, the counterpart of MainLoop. Its events tell the tutorial's
/// GUI and boat what happens.
/// </summary>
public class SailboatTutorialMainLoop : MonoBehaviour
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
}
