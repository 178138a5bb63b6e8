using UnityEngine;

/// <summary>
/// Tamper-resistant PlayerPrefs: each value is stored with a check value under a second key, and a
/// value whose check does not match reads as the default.
/// </summary>
public static class SecurePrefs
{
	/// <summary>
	/// Appended to a key to name the key of its check value.
	/// </summary>
	const string CHECK_SUFFIX = ".check";
	
	/// <summary>
	/// The stored value, or defaultValue when there is none or it was changed outside this class.
	/// </summary>
	public static int GetInt(string key, int defaultValue)
	{
		int value = PlayerPrefs.GetInt(key, defaultValue);
		if (PlayerPrefs.GetInt(key + CHECK_SUFFIX, 0) != Check(key, value))
		{
			return defaultValue;
		}
		return value;
	}
	
	/// <summary>
	/// Stores the value and its check value.
	/// </summary>
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.SetInt(key + CHECK_SUFFIX, Check(key, value));
	}
	
	/// <summary>
	/// A check value that depends on the key and the value, never 0 for a stored pair.
	/// </summary>
	static int Check(string key, int value)
	{
		unchecked
		{
			int check = value * 7919 + 17;
			foreach (char c in key)
			{
				check = check * 31 + c;
			}
			return check != 0 ? check : 1;
		}
	}
}
