using UnityEngine;
using System.Collections;

// opakowuje AudioSource

[AddComponentMenu("Audio/Managed sound")]
[ExecuteInEditMode]
public class ManagedSound : MonoBehaviour
{
	// nazwa pliku audio bez rozszerzenia
	public string SampleName;
	public bool PlayAfterLoad = false;
	
	AudioSource m_Audio; // zrodlo audio
	
	// zwraca zrodlo audio
	public AudioSource Audio
	{
		get { return m_Audio; }
	}
	
	// zwraca glosnosc audio
	public float Volume
	{
		get
		{
			// Returns 0 and ignores writes while no source is found, unlike the lowercase
			// properties, which throw on a null source.
			return Audio != null ? Audio.volume : 0;
		}
		set
		{
			if (Audio != null)
				Audio.volume = value;
		}
	}
	
	// same as upper
	public float volume
	{
		get { return Audio.volume; }
		set { Audio.volume = value; }
	}
	
	// maksymalny zasieg
	public float maxVolume
	{
		// This sets the source's max distance, not its volume.
		get { return Audio.maxDistance; }
		set { Audio.maxDistance = value; }
	}

	// czy dzwiek jest obecnie zagrywany
	public bool IsPlaying
	{
		get { return Audio.isPlaying; }
	}
	
	public bool isPlaying
	{
		get { return Audio.isPlaying; }
	}

	// zawsze zaczyna odtwarzanie
	[ContextMenu("Play")]
	public void Play()
	{	
		// Play and Stop look up the source on first use when called before Start, for example from
		// the context menu.
		if (Audio == null)
			Load();
		
		Audio.Play();
	}
	
	// maksymalnie bezlitosnie zatrzymuje odtwarzanie
	[ContextMenu("Stop")]
	public void Stop()
	{
		if (Audio == null)
			Load();
		
		Audio.Stop();
	}
	
	void Awake()
	{
		// obiekt nie powinien miec wlasnego AudioSource
		if (audio != null)
		{
			Debug.LogError(name + ": Nie powinienem mieć komponentu audio!");
		}
	}
	
	void Start()
	{
		// laduj dzwiek z SoundManagera
		Load();
	}
	
	// ten metoda powinien byc uruchamiana przez StartCoroutine
	public IEnumerator GetFadeCoroutine(float time, bool fadeIn)
	{
		yield return null;
		
		float fStartTime = Time.time;
		// A time of zero makes this infinite, so the loop breaks on the first frame.
		float fDurationInv = 1.0f/time;
		
		// The volume at the start is the endpoint: fading in goes 0 to the current volume, fading
		// out goes the current volume to 0.
		float fStartVolume = fadeIn ? 0 : Volume;
		float fStopVolume = !fadeIn ? 0 : Volume;
	
		while(true)
		{
			float fLerp = (Time.time - fStartTime) * fDurationInv;
			
			Volume = Mathf.Lerp(fStartVolume, fStopVolume, fLerp);
			// The check comes after the assignment, so the last step sets a lerp above 1. Lerp
			// clamps it, so the final volume is exact.
			if(fLerp > 1.0f)
				break;
			
			yield return null;
		}
	}

	// wyszukiwanie zrodla dzwieku w SoundManagerze
	void Load()
	{
		string nameOnly = System.IO.Path.GetFileNameWithoutExtension(SampleName);

		GameObject soundManager = Util.FindGameObjectWithTag("SoundManager");
		// Looks for a child of the SoundManager whose name matches the sample name without
		// extension. soundManager must exist or this throws.
		m_Audio = (AudioSource)Util.FindChildComponent(soundManager.transform, nameOnly, typeof(AudioSource));
	}
}
