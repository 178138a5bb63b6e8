/*
 * Abstract base for boat controllers. Each frame, Update passes the scene's Boat and the frame
 * time to the subclass's Control, and Enabled switches this component together with its optional
 * Ctrl.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatBoatController")]
public abstract class SailboatBoatController : MonoBehaviour
{
	
	[NullIsOK]
	public GUICtrlRotate Ctrl;
	
	protected GlobalGameData m_Data;
	SailboatBoat m_Boat;
	
	public abstract void Control(SailboatBoat boat, float timeDelta);
	
	void Awake()
	{
		m_Data = GlobalGameData.Instance;
		m_Boat = (Boat)Util.FindObjectOfType(typeof(Boat));
	}
	
	public virtual void Start()
	{
		if(Ctrl!=null)
		{
			Ctrl.RefreshPosition();
		}	
	}
	
	void Update()

	{
		Control(m_Boat,Time.deltaTime);

	}
	
	public virtual bool Enabled
	{
		set{
			if (Ctrl != null)
				Ctrl.enabled = value;
			enabled = value;
		}
		get{return enabled;}
	}
}
