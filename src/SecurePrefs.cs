using UnityEngine;

/// <summary>
/// The PlayerPrefs of the news id: both calls pass to PlayerPrefs.
/// </summary>
public static class SecurePrefs
{
	/// <summary>
	/// The stored value, or defaultValue when there is none.
	/// </summary>
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}
	
	/// <summary>
	/// Stores the value.
	/// </summary>
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
}
