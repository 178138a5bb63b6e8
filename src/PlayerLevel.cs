/*
 * Serializable data for one level: its name, the XP it needs and its upgrade points.
 */
using UnityEngine;

[System.Serializable]
public class PlayerLevel
{
	public string Name;
	public int XPRequired;
	public int UpgradePoints = 3;
}
