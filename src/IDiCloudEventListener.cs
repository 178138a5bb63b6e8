/*
 * Persists across scene loads and starts a FlurryAndroid session when it wakes.
 */
using UnityEngine;

public class IDiCloudEventListener : MonoBehaviour
{
	void Awake()
	{	
		DontDestroyOnLoad(this);
		FlurryAndroid.onStartSession("FLURRY_API_KEY",false,false);
	
	}
}
