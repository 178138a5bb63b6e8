using UnityEngine;

/// <summary>
/// One sample of a ghost boat: its pose at a time after the level start. Serialised to XML as an
/// item of GhostData.
/// </summary>
public struct BoatData
{
	/// <summary>
	/// The sail's angle in degrees.
	/// </summary>
	public float sailAngle;
	
	/// <summary>
	/// The boat's heading in degrees.
	/// </summary>
	public float angle;
	
	/// <summary>
	/// The boat's world position.
	/// </summary>
	public Vector3 position;
	
	/// <summary>
	/// Seconds since the level start.
	/// </summary>
	public float time;
}
