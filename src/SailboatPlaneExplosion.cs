/*
 * Handles the plane wreck. When it hits water the rigidbody turns kinematic and the inherited time
 * is raised to at least TimeOnWaterTouch. Level geometry it touches gets solid copies, which are
 * removed along with this object. The splash animation fades in, waits FadeOutDelay, fades out and
 * is then destroyed.
 */
using System.Collections;
using UnityEngine;

public class SailboatPlaneExplosion : ParticleKiller
{
	public GUICtrlAnim SplashAnim;
	private float splashTimer;
	public float TimeOnWaterTouch = 9;
	public float FadeOutDelay = 5;
	public float FadeInDuration = 1;
	public float FadeOutDuration = 1;

	private Hashtable colliders = new Hashtable();

	public void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Water"))
		{
			if (rigidbody != null)
			{
				rigidbody.isKinematic = true;

				if (TimeOnWaterTouch > time)
				{
					time = TimeOnWaterTouch;
				}
			}
		}
		else if (!colliders.ContainsKey(collider))
		{
			Transform parent = collider.transform.parent;
			if (collider.CompareTag("LevelColliders") || (parent != null && parent.CompareTag("LevelColliders")))
			{
				Collider newCol = (Collider) Instantiate(collider, collider.transform.position, collider.transform.rotation);
				newCol.isTrigger = false;
				// The copy is keyed by the original collider, so each piece of level geometry is
				// copied only once.
				colliders.Add(collider, newCol);
			}
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();
		splashTimer = 0;

		if (SplashAnim != null)
		{
			// A duration of 0.5 gives a time scale of 2.
			SplashAnim.TimeScale = 1/FadeInDuration;
		}
	}

	public override void OnDestroy()
	{
		foreach (Collider col in colliders.Values)
		{
			DestroyObject(col.gameObject);
		}
		colliders.Clear();
	}

	public override void Update()
	{
		base.Update();
		if (SplashAnim != null)
		{
			splashTimer += Time.deltaTime;
			if (splashTimer > FadeOutDelay)
			{
				if (!SplashAnim.Revert)
				{
					SplashAnim.Revert = true;
					SplashAnim.TimeScale = 1/FadeOutDuration;
					SplashAnim.enabled = false;
					// Turning enabled off and on runs the animation's disable and enable handlers,
					// which restarts it in reverse.
					SplashAnim.enabled = true;
				}
				else if (!SplashAnim.IsAnimating)
				{
					DestroyObject(SplashAnim.transform.parent.gameObject);
					SplashAnim = null;
				}
			}
		}
	}
}
