/*
 * Points a marker each frame at the current level's checkpoint buoy. ScreenSpace chooses between
 * two modes: a smoothed rotation of this object in the scene, or a sprite placed on the matching
 * screen edge. Update does nothing while there is no current level or checkpoint.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GUISailboatDirectionNotifier")]
public class GUISailboatDirectionNotifier : MonoBehaviour 
{	

	
	public float _CompassReactionSpeed = 0.1f;
	
	public float Width,Height;
	public Renderer Renderer;
	public bool ScreenSpace;
	
	private Transform 		m_Boat;

	private GUICtrlAnim 	m_Anim;
	
	private Transform		m_Transform;

	void Start () 
	{
		// A Boat must exist in the scene when Start runs. Without one the cast gives null and
		// reading transform throws.
		m_Boat = ((Boat)FindObjectOfType(typeof(Boat))).transform;
		m_Anim = Renderer.GetComponent<GUICtrlAnim>();
		m_Transform = transform;
	}

	void Update () 
	{
		SailboatLevel level = SailboatLevel.Current;	
		if (level != null)
		{	
			SailboatBouyCheckpoint checkpoint = level.CurrentCheckpoint;
			if (checkpoint != null)
			{
				if (ScreenSpace)
					OnScreenSpace(checkpoint);
				else
					OnSceneSpace(checkpoint);
			}
		}
	}

	void OnSceneSpace(SailboatBouyCheckpoint checkpoint)
	{
		Vector3 direction = checkpoint.transform.position - m_Boat.position;
		float angle = Quaternion.FromToRotation(m_Boat.forward,direction).eulerAngles.y;
		// LerpAngle with factor _CompassReactionSpeed moves a fixed share of the remaining gap
		// each frame. For example, 0.1 turns 5° of a 50° gap, so how fast the marker turns depends
		// on frame rate.
		m_Transform.localEulerAngles = new Vector3(90,Mathf.LerpAngle(m_Transform.localEulerAngles.y, angle,_CompassReactionSpeed),0);
	}
	
	void OnScreenSpace(SailboatBouyCheckpoint checkpoint)
	{
		// rotate sprite
		Vector3 direction = checkpoint.transform.position - m_Boat.position;
		Vector3 forward =  Camera.mainCamera.transform.forward ;
		forward.y = 0;
		
		Quaternion q = Quaternion.FromToRotation(forward, direction);
		
		Vector3 euler = new Vector3();
		Vector3 position = new Vector3();
		
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		
		float angle = q.eulerAngles.y;
		
		// A yaw within 45° of the camera's forward puts the sprite on the top edge. For example,
		// 330° becomes -30°, giving x = -screenWidth/3. A yaw of 100° goes to the right edge,
		// rotated 90°, with y = -screenHeight/9.
		if (angle < 45f || angle >= 315f)
		{
			if (angle >= 315f)
				angle -= 360f;
			
			position.y = screenHeight/2f;
			position.x = angle/90f * screenWidth;
		}
		else if (angle < 135f)
		{
			euler = new Vector3(0,0,90);
			position.x = screenWidth/2f;
			position.y = -(angle-90)/90f * screenHeight;
		}
		else if (angle < 225f)
		{
			euler = new Vector3(0,0,180);
			position.y = -screenHeight/2f;
			position.x = -(angle-180)/90f * screenWidth;
		}
		else if (angle < 315f)
		{
			euler = new Vector3(0,0,270);
			position.x = -screenWidth/2f;
			position.y = (angle-270)/90f * screenHeight;
		}

		transform.localPosition = position;
		transform.localEulerAngles = euler;
	}
}
