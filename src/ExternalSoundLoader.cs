using UnityEngine;
using System.Collections;

// pomocniczy skrypt ladujacy sample z katalogu danych do AudioSource

[AddComponentMenu("Audio/External sound loader")]
[RequireComponent(typeof(AudioSource))]
public class ExternalSoundLoader : MonoBehaviour
{
	void Awake()
	{
		StartCoroutine(Load(audio));
	}

	IEnumerator Load(AudioSource source)
	{
		// The file name is the AudioSource object's name plus ".ogg", read from a "sounds" folder
		// under the data path.
		WWW www = new WWW("file://" + Application.dataPath +
			"/sounds/" + source.name + ".ogg");

		// czekamy na zakonczenie ladowania
		yield return www;

		source.clip = www.audioClip;

		// jesli nie ma, tzn ze cos jest popsute
		if (source.clip == null)
		{
			// Thrown inside the coroutine, so it stops only this loader and is logged.
			throw new System.Exception("Brak dźwięku: " + source.name);
		}
	}
}
