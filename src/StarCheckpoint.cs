/*
 * A collectible checkpoint: any trigger entry reports it to the level, and Free swaps it for
 * CollectedPrefab.
 */
using UnityEngine;

class StarCheckpoint : SailboatBouyCheckpoint
{
	public GameObject CollectedPrefab;

	public override void Free()
	{
		GameObject.Instantiate(CollectedPrefab, transform.position, transform.rotation);
		Destroy(gameObject);
	}

	protected override void OnTriggerEnter(Collider collider)
	{
		SailboatLevel.Current.OnCheckpoint(this);
	}
}
