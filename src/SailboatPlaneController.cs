/*
 * Abstract base for plane input. Awake caches the global data and finds the scene's Plane, and
 * Update hands it with the frame time to Control while enabled.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatPlaneController")]
public abstract class SailboatPlaneController
	: MonoBehaviour
{
	#region API

	public virtual bool Enabled
	{
		get
		{
			return base.enabled;
		}
		set
		{
			base.enabled = value;
		}
	}
	
	public abstract void Control(Plane plane, float timeDelta);

	#endregion

	#region unity API
	
	protected GlobalGameData data;

	private Plane plane;

	void
	Awake()
	{
		data = GlobalGameData.Instance;
	
		plane = (Plane)Util.FindObjectOfType(typeof(Plane));
	}

	private void
	Update()
	{
		Control(plane, Time.deltaTime);
	}

	#endregion
}
