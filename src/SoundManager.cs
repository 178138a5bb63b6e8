using UnityEngine;
using System.Collections;

// dodaj to na scenie aby uzywac

// definicja managera
[AddComponentMenu("Audio/SoundManager")]
public class SoundManager : MonoBehaviour
{
	// singleton
	private static SoundManager s_Instance;
	
	
	// zwraca singleton
	public static SoundManager Instance
	{
		get
		{
			// laduj instancje i sprawdz czy jest tylko jedna
			if (s_Instance == null)
			{
				// Searches the scene lazily, only while no instance is cached. With duplicates the
				// first one found wins and an error is logged.
				Object[] managers = FindObjectsOfType(typeof(SoundManager));
				
				if (managers.Length > 1)
				{
					Debug.LogError("Wielu managerów dźwięku na scenie.");
				}
				
				if (managers.Length > 0)
					s_Instance = (SoundManager)managers[0];
			}
			
			return s_Instance;
		}
	}
	
	// zwraca wszystko w podhierarchji co jest AudioSource
	public IEnumerable Sources
	{
		get
		{
			return transform.GetComponentsInChildren<AudioSource>();
		}
	}

	// zwraca czy dzwiek jest wyciszony
	// można też ustawiać wyciszenie
	public bool Pause
	{
		get
		{
			// Pausing sets the volume to 0.001, not 0, and the getter treats anything up to that
			// value as paused.
			return AudioListener.volume <= 0.001f;
		}
		set
		{
			AudioListener.volume = value ? 0.001f : 1;
		}
	}
	
	void Start()
	{
		Instance.Pause = false;
	}
}
