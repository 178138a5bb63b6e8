/*
 * Start or finish gate buoy built on SailboatBouy, with IsFinish choosing between the level's
 * StartWidth and FinishWidth. Init calls base.Init, then sets the checkpoint's local x scale to
 * that width and places two BouyPrefab copies at the gate ends under m_Instantized.
 * OnCheckpointEnabled does the same with BouyDecorationPrefab, but only when that prefab is set.
 * OnDrawGizmos previews the checkpoint box and the end points.
 */
using UnityEngine;

internal class SailboatStartFinishBouy : SailboatBouy
{
	[NullIsOK]
	public GameObject BouyPrefab;
	public bool IsFinish;
	[NullIsOK]
	public GameObject BouyDecorationPrefab;


	[ContextMenu("Clean")]
	public override void Clean()
	{
		base.Clean();
	}

	[ContextMenu("Init")]
	public override void Init()
	{
		base.Init();

		float width = 0;
		if(!IsFinish)
		{
			width = Level.StartWidth;
		}
		else
		{
			width = Level.FinishWidth;
		}
		Vector3 checkpointScale = m_Checkpoint.transform.localScale;
		checkpointScale.x = width;
		m_Checkpoint.transform.localScale = checkpointScale;



		if(BouyPrefab != null)
		{
			// The ends sit at local z = -width/2 and +width/2. For width 10, the first copy goes
			// at -5 and the second at -5 + 10 = 5.
			float offset = -width/2;
			for(int i=0; i<2; ++i)
			{
				Vector3 instancePosition = Vector3.zero;
				instancePosition.z = offset;
				// Converts from local to world space, so the copies follow the buoy's position,
				// rotation and scale.
				instancePosition = transform.TransformPoint(instancePosition);
				GameObject instance = (GameObject)Instantiate(BouyPrefab,instancePosition,transform.rotation);

				Transform instanceTransform = instance.transform;
				instanceTransform.parent = m_Instantized;
				offset += width;
			}
		}
	}


	public override void OnCheckpointEnabled()
	{
		base.OnCheckpointEnabled();

		if(BouyDecorationPrefab != null)
		{
			float width = 0;
			if(!IsFinish)
			{
				width = Level.StartWidth;
			}
			else
			{
				width = Level.FinishWidth;
			}
			// This sets the checkpoint scale again, and does so only when a decoration prefab is
			// assigned.
			Vector3 checkpointScale = m_Checkpoint.transform.localScale;
			checkpointScale.x = width;
			m_Checkpoint.transform.localScale = checkpointScale;

			float offset = -width/2;
			for(int i=0; i<2; ++i)
			{
				Vector3 instancePosition = Vector3.zero;
				instancePosition.z = offset;
				instancePosition = transform.TransformPoint(instancePosition);
				GameObject instance = (GameObject)Instantiate(BouyDecorationPrefab,instancePosition,transform.rotation);

				Transform instanceTransform = instance.transform;
				instanceTransform.parent = m_Instantized;
				offset += width;
			}
		}
	}

	public override void OnDrawGizmos()
	{
		// Setting DontDrawGizmos skips the whole preview.
		if(DontDrawGizmos)return;

		float width = 0;
		if(!IsFinish)
		{
			width = Level.StartWidth;
		}
		else
		{
			width = Level.FinishWidth;

		}
		if(Prefab!=null)
		{
			Transform prefabTransform = Prefab.transform;

			for(int i=0; i<prefabTransform.childCount; ++i)
			{
				Transform child = prefabTransform.GetChild(i);
				// Only children of Prefab that carry a SailboatBouyCheckpoint get drawn, and their
				// collider is assumed to be a BoxCollider.
				SailboatBouyCheckpoint bouyCheckpoint = child.GetComponent<SailboatBouyCheckpoint>();
				if(bouyCheckpoint != null)
				{
					BoxCollider childCollider = (BoxCollider)bouyCheckpoint.collider;
					Vector3 scale = child.localScale;
					scale.x = width;

					// The collider size is multiplied by the child's scale with x replaced by
					// width. For size (1,2,1), scale (1,1,3) and width 8 this gives (8,2,3), which
					// is then rotated by the child's local rotation and the buoy's own rotation.
					Vector3 cubeScale = Vector3.Scale(childCollider.size,scale);
					cubeScale = transform.TransformDirection(child.localRotation*cubeScale);

					Gizmos.DrawWireCube(transform.TransformPoint(child.localPosition),cubeScale);
				}
			}
		}

		if(BouyPrefab!=null)
		{
			float offset = -width/2;

			for(int i=0; i<2; ++i)
			{
				Vector3 instancePosition = Vector3.zero;
				instancePosition.z = offset;
				// Draws radius-1 spheres at the same two end points that Init uses, so the gate
				// can be seen before Init runs.
				Gizmos.DrawWireSphere(transform.TransformPoint(instancePosition),1f);
				offset += width;
			}
		}
	}
}
