using UnityEngine;

	
// kamera podazajaca za celem

[RequireComponent(typeof(Camera))]
[AddComponentMenu("Camera/Fallow")]
public class FallowCameraScript : MonoBehaviour {
	
	
	// dostep do obiektu ktory przeglada camera
	public Transform LookAt;
	
	// wysokosc kamery nad graczem
	public float Height;
	
	// miedzy jaka odlegloscia od gracza (to to samo co radius)
	public float Distance;
	
	public float TargetFOV = 35;
	public float RotationDamping = 1;
	public float HeightDamping = 1;
	
	// szybkosc dochodzenia FOV do TargetFOV
	public float FOVDamping = 2;
	
	// plynne podazanie za celem
	public bool SmoothLookAt;
	
	// podazaj za celem obracajac sie
	public bool RotateWithTarget;
	
	public bool EnableBoundingRect;

	public Transform LookAtHelper;

	/// <summary>
	/// Fits the rect into view from above: half extents are widened to match the aspect, then
	/// Height = halfWidth / tan(m_fFovX).
	/// </summary>
	public void LookAtRect(Rect rect, float fY)
	{
		float width = (rect.width) / 2;
		float height = (rect.height) / 2;

		if (height * camera.aspect > width)
		{
			width = height * camera.aspect;
			print(width);
		}

		Height = width / Mathf.Tan(m_fFovX * Mathf.Deg2Rad);

		// The rect's y axis maps to world z. The helper sits at its centre at height 0 and becomes
		// the target.
		LookAtHelper.position = new Vector3((rect.xMin + rect.xMax) / 2.0f, 0, (rect.yMin + rect.yMax) / 2.0f);
		LookAtHelper.rotation = Quaternion.Euler(0, 0, 0);

		LookAt = LookAtHelper;
	}
	
	// przechowa transformacje w pamieci
	private Transform m_Transform;
	private float m_fStartAngle;
	private float m_fFovX;
	private Camera m_Camera;
	
	void OnDisable()
	{
		// Resetting fTime makes the next smooth transition grab a fresh start pose.
		fTime = 0;
	}
	
	void Awake()
	{
		// inicjalizacja
		m_Transform = transform;
		m_fStartAngle = 0;
		// This is vertical FOV divided by aspect, used as an angle in LookAtRect. Example: 60 /
		// 1.5 = 40.
		m_fFovX = camera.fov / camera.aspect;
		m_Camera = camera;
	}
	
	float extra_height;
	
	float extra_weight = 0;
	
	float extra_height_timer;
	
	float fTime;
	Quaternion startRot;
	Vector3 startPos;
	
	void LateUpdate()
	{
		Transform lookTarget = LookAt.transform;
		
		float wantedRotationAngle = RotateWithTarget ? lookTarget.eulerAngles.y : m_fStartAngle;
		// The extra height is added on top of Height, so outside writes (the zoom, LookAtRect)
		// are kept.
        float wantedHeight = lookTarget.position.y + Height + extra_height;
        
        float currentHeight = m_Transform.position.y;

        // Damp the height
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, HeightDamping * Time.deltaTime);

		if (SmoothLookAt)
		{
			// fTime of zero marks the first frame of a transition. The start pose is saved then,
			// and both lerps run from it over about one second.
			if (fTime == 0)
			{
				startPos = m_Transform.position;
				startRot = m_Transform.rotation;
			}

			fTime += Time.deltaTime;

			Quaternion rot = Quaternion.Euler(0, wantedRotationAngle, 0);

			// correct y position, required!
			m_Transform.position = new Vector3(m_Transform.position.x, currentHeight, m_Transform.position.z);
	
			Vector3 pos = lookTarget.position;
			pos -= rot * Vector3.forward * Distance;
			pos.y = currentHeight;

			// The extra deltaTime pushes the position one frame ahead of the rotation blend.
			m_Transform.position = Vector3.Lerp(startPos, pos, fTime + Time.deltaTime);

			m_Transform.LookAt(lookTarget.position, Vector3.up);
		
			// Overwrite orientation of the camera
			m_Transform.rotation = Quaternion.Lerp(startRot, m_Transform.rotation, fTime);

			// After one second the camera drops back to the damped follow branch.
			if (fTime >= 1.0f)
			{
				SmoothLookAt = false;
				fTime = 0;
			}
		}
		else
		{
			// Damp the rotation around the y-axis
	        float currentRotationAngle = Mathf.LerpAngle(
	                                            m_Transform.eulerAngles.y,
	                                            wantedRotationAngle,
	                                            RotationDamping * Time.deltaTime);
	
			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
	
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the LookAtion
			m_Transform.position = lookTarget.position;
			m_Transform.position -= currentRotation * Vector3.forward * Distance;
	
			// Set the height of the camera
			m_Transform.position = new Vector3(m_Transform.position.x, currentHeight, m_Transform.position.z);
			
			// Always look at the LookAt
			m_Transform.LookAt(lookTarget.position, Vector3.up);
		}

		if (m_Camera.fov != TargetFOV)
		{
			m_Camera.fov = Mathf.Lerp(m_Camera.fov, TargetFOV, (Time.deltaTime * FOVDamping));
		}
		
		if (extra_height_timer > 0)
		{
			extra_height_timer -= Time.deltaTime;
			
			
			// The 0.2 easing is per frame. extra_height moves toward up to 30 units while the
			// timer, refreshed by the trigger, stays above zero.
			extra_height = Mathf.Lerp(extra_height, extra_weight * 30, 0.2f);
		}
		else
		{
			extra_height = Mathf.Lerp(extra_height, 0, 0.2f);
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if (other.tag == "CameraUP")
		{
			extra_height_timer = 1;
			Vector3 position = transform.position;
			position.y = 0;
			
			Vector3 targtet_position = other.transform.position;
			targtet_position.y = 0;
			float max_dist = 40;
			
			// The weight is 1 at the trigger's centre and falls linearly to 0 at 40 units on the
			// horizontal plane. Example: 10 units away gives 0.75.
			extra_weight = 1- Mathf.Clamp(Vector3.Distance(position, targtet_position), 0, max_dist)/max_dist;
		}
	}
	
	private void ShiftCamera(Vector3 shift) {
	 
		Vector3 pos = m_Transform.position;
	 
		m_Transform.position = pos + m_Transform.right * shift.x +
			m_Transform.up * shift.y + m_Transform.forward * shift.z;
	}
}
