using UnityEngine;
using System.Collections;

// skrypt do obslugi achievementu
// wymaga referencji do wyspy
public class TouristAchievement : MonoBehaviour
{
	public float ObservationTime = 15f;
	Transform PalmIsland;
	Collider palmIslandCollider;
	
	IEnumerator Start()
	{
		// jesli jest juz zdobyte to skasuj scripta
		if (SailboatPrefs.TouristAchievementUnlocked)
			Destroy(this);
		
		yield return null;
		yield return null;

		// Waits two frames before searching. With no object tagged "TouristCollider" the component
		// removes itself.
		GameObject palmObject = GameObject.FindGameObjectWithTag("TouristCollider");
		PalmIsland =  palmObject != null ? palmObject.transform : null;
		
		if (PalmIsland != null) // pobieranie collidera
		{
			palmIslandCollider = PalmIsland.GetComponent<Collider>();
			Debug.Log("Wyspa znaleziona!");
		}
		else
		{
			Debug.Log("Nie ma wyspy!");
			Destroy(this);
		}
	}
	
	float hitTime = -1;

	void OnCollisionEnter(Collision collisionInfo)
	{
		// jesli wszedl na wyspe
		if (collisionInfo.collider == palmIslandCollider)
		{
			// Only the latest entry time is kept. A second enter before an exit restarts the
			// count.
			hitTime = Time.time;
		}
	}

	void OnCollisionExit(Collision collisionInfo)
	{
		// jesli wyszedl z wyspy
		// An exit with no recorded entry (hitTime -1) counts no stay.
		if (collisionInfo.collider == palmIslandCollider && hitTime >= 0)
		{
			float diff = Time.time - hitTime;
			hitTime = -1;
		
			// i byl tam wystarczajaco dlugo
			if (diff > ObservationTime)
			{
				// osiagniecie odblokowane i wychodzimy
				SailboatPrefs.TouristAchievementUnlocked = true;
				
				GlobalGameData.Get().UnlockAchivement(216624);
				
				Destroy(this);
				return;
			}
		}
	}
}
