/*
 * Unlocks a saved achievement when the player's boat, while at high speed, collides head-on with
 * another boat. The component destroys itself once the achievement unlocks, if it was already
 * unlocked at Start, or in time-attack races, which are checked one frame after Start.
 */
using UnityEngine;
using System.Collections;

public class BanditAchievement : MonoBehaviour
{
	void Start()
	{
		if (SailboatPrefs.BanditAchievementUnlocked)
			Destroy(this);
		
		StartCoroutine(CheckMode());
		playerBoat = GetComponent<SailboatBoat>();
	}
	
	SailboatBoat playerBoat;
	
	IEnumerator CheckMode()
	{
		yield return null;
		SailboatLevelInfo info = GlobalGameData.Get().LevelInfo;
		
		if (info.RaceMode == RaceMode.TimeAttack) // jesli tryb czasowy
		{
			Destroy(this);
		}
	}
	
	void OnCollisionEnter(Collision collisionInfo)
	{
		SailboatBoat otherBoat = collisionInfo.gameObject.GetComponent<SailboatBoat>();

		if (otherBoat != null && playerBoat.IsHighSpeed) // jesli zderzenie i lodz playera porusza sie duza predkoscia
		{
			Vector3 thisVelocity = playerBoat.rigidbody.velocity;
			Vector3 otherVelocity = otherBoat.rigidbody.velocity;

			// A negative dot product means the two velocities point in opposing directions; for
			// example (1,0,0) and (-1,0,0) give -1.
			if (Vector3.Dot(thisVelocity, otherVelocity) < 0) // jesli zderzenie od czola
			{
				SailboatPrefs.BanditAchievementUnlocked = true;
				Destroy(this);
			}
		}
	}
}
