using System.Collections;
using UnityEngine;

/// <summary>
/// Text input through the device's on-screen keyboard: a coroutine opens it and waits until the
/// player is done, and the typed text is then read from the one instance.
/// </summary>
public class PlatformKeyboard
{
	static readonly PlatformKeyboard s_Instance = new PlatformKeyboard();
	
	string m_InputString = string.Empty;
	
	/// <summary>
	/// The one keyboard.
	/// </summary>
	public static PlatformKeyboard Instance
	{
		get { return s_Instance; }
	}
	
	/// <summary>
	/// The text typed so far, never longer than the limit given to GetInput.
	/// </summary>
	public string InputString
	{
		get { return m_InputString; }
	}
	
	/// <summary>
	/// Opens the keyboard with initialText and yields each frame until it is done; InputString
	/// follows the typed text, cut to maxLength characters.
	/// </summary>
	public static IEnumerator GetInput(string initialText, int maxLength)
	{
		s_Instance.m_InputString = Cut(initialText, maxLength);
		TouchScreenKeyboard keyboard = TouchScreenKeyboard.Open(s_Instance.m_InputString);
		while (!keyboard.done)
		{
			s_Instance.m_InputString = Cut(keyboard.text, maxLength);
			yield return null;
		}
		s_Instance.m_InputString = Cut(keyboard.text, maxLength);
	}
	
	static string Cut(string text, int maxLength)
	{
		if (text == null)
		{
			return string.Empty;
		}
		return text.Length > maxLength ? text.Substring(0, maxLength) : text;
	}
}
