using UnityEngine;

/// <summary>
/// The base of the game's core object: what the platform side needs of it.
/// </summary>
public abstract class GlobalGameDataBase : MonoBehaviour
{
	/// <summary>
	/// Pauses the game and input at once, e.g. when the application is interrupted, and restores
	/// both when cleared.
	/// </summary>
	public abstract bool EmergencyPause
	{
		get;
		set;
	}
}
