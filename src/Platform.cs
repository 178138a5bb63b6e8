using UnityEngine;

/// <summary>
/// What the game runs on.
/// </summary>
public static class Platform
{
	/// <summary>
	/// The kind of device, from its model name.
	/// </summary>
	public static Device Device
	{
		get
		{
			return SystemInfo.deviceModel.StartsWith("iPad") ? Device.iPad : Device.Other;
		}
	}
}
