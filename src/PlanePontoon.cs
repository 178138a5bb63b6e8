/*
 * Bursts the Landing emitter when the pontoon enters the WaterPane collider and TakingOff when it
 * leaves; other colliders are ignored.
 */
using UnityEngine;

public class PlanePontoon : MonoBehaviour
{
	public ParticleEmitter Landing;
	public ParticleEmitter Trail;
	public ParticleEmitter TakingOff;
	public Collider WaterPane;
	
	private void OnTriggerEnter(Collider collider)
	{
		if (collider == WaterPane)
		{
			print("enter");
			Landing.Emit();
		}
	}

	private void OnTriggerExit(Collider collider)
	{
		if (collider == WaterPane)
		{
			print("leave");
			TakingOff.Emit();
		}
	}
}
