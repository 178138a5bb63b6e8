using UnityEngine;

public class CinematicCamera : MonoBehaviour
{
	public Camera _CinematicCamera; /** Cinematic camera */
	public Camera _GuiCamera; /** GUI camera */
	public Skybox _MainCameraSkybox; /** Przypisz z glownej kamery w hierarchji */
	public Transform[] _Dummies; /** Dummies uzytwane do poprawiania kata obrotu */
	
	[System.Serializable]
	public class TargetAndKey
	{
		public Transform _Target; /** Na obiektej cel skupic sie */
		public KeyCode _Key; /** Jaki klawisz uzywac przy wyborze celu */
		
	}
	
	public TargetAndKey[] _Targets; /** Cele do wyboru na ktorej skupic uwage */
	
	public float _OrbitSensitivity = 1.0f;
	public float _PanSensitivity = 1.0f;
	public float _ZoomSensitivity = 1.0f;
	public float _PositionSmoothingSpeed = 0.9f;
	public float _RotationSmoothingSpeed = 0.8f;
	public float _ZoomSmoothingSpeed = 1.0f;
	public float _MaxCameraDistance;
	
	private Transform m_CurrentTarget;
	private Vector3 m_vDummyTranslation;
	private float m_vDummyRotationY;
	private bool m_LockRotation;
	Vector3 m_vLastMousePos;
	Vector3 m_LastMouse;
	
	bool m_EnableCinematic;
	Transform m_CoCameraTransform;
	float m_fCameraPositionRelative;
	float m_fCameraPositionTarget;

	// uruchamianie cinematica
	void Start()
	{
		if (_Targets.Length < 1)
		{
			Debug.LogError("Kogo mam obserwować, Milordzie?");
			return;
		}
		
		// docelowy cel badanai
		m_CurrentTarget = _Targets[0]._Target;
		
		// dodawanie cinematica jako dziecka obrotu
		_Dummies[0].parent = m_CurrentTarget;
		
		// save cinematic camera transform component & current distance relative to the object
		m_CoCameraTransform = _CinematicCamera.transform;
		// Camera distance is stored as a 0..1 fraction of _MaxCameraDistance, so that must be
		// non-zero. Example: z=20 with max 40 gives 0.5.
		m_fCameraPositionRelative = m_CoCameraTransform.localPosition.z / _MaxCameraDistance;
		m_fCameraPositionTarget = m_fCameraPositionRelative;

	}
	
	// kontrolki badania
	void Update()
	{
		// C, G and M toggles work even while the cinematic view is off. Everything after the early
		// return needs it on.
		if (Input.GetKeyDown(KeyCode.C))
		{
			if (!m_EnableCinematic)
			{
				m_EnableCinematic = true;
				_CinematicCamera.enabled = true;
				_CinematicCamera.GetComponent<Skybox>().material = _MainCameraSkybox.material;
			}
			else
			{
				m_EnableCinematic = false;
				_CinematicCamera.enabled = false;
			}
		}
		
		if (Input.GetKeyDown(KeyCode.G))
		{
			if (_GuiCamera.enabled)
			{
				_GuiCamera.enabled = false;
			}
			else
			{
				_GuiCamera.enabled = true;
			}
		}
		
		if (Input.GetKeyDown(KeyCode.M))
		{
			if (Screen.showCursor)
			{
				Screen.showCursor = false;
			}
			else
			{
				Screen.showCursor = true;
			}
		}
		
		if (!m_EnableCinematic)
			return;

		if (_Targets.Length < 1)
		{
			Debug.LogError("Kogo mam obserwować, Milordzie?");
			return;
		}

		foreach (TargetAndKey targetAndKey in _Targets)
		{
			if (Input.GetKeyDown(targetAndKey._Key))
			{
				m_CurrentTarget = targetAndKey._Target;
				
				// only re parent when we are ina follow mode not lock mode
				if(!m_LockRotation)
					_Dummies[0].parent = m_CurrentTarget;
				
				m_vDummyTranslation = Vector3.zero;
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Space))
		{
			m_vDummyTranslation = Vector3.zero;
			
			if (m_LockRotation)
			{
				m_LockRotation = false;
				_Dummies[0].parent = m_CurrentTarget;
			}
			else
			{
				m_LockRotation = true;
				// Unparenting keeps the pivot in world space so target rotation no longer spins
				// the view.
				_Dummies[0].parent = null;
				
			}
		}
		
		// The press position is captured first, so the first drag frame gives no jump.
		if (Input.GetMouseButtonDown(0))
			m_LastMouse = Input.mousePosition;
		
		// sprawdzanie jak sie poruszyl myszka
		if (!m_LockRotation)
		{
			// Smoothing factors are used per frame, not scaled by deltaTime, so the feel depends
			// on frame rate.
			_Dummies[0].localPosition = Vector3.Lerp(_Dummies[0].localPosition, Vector3.zero, _PositionSmoothingSpeed);

			if (Input.GetMouseButton(0))
			{			
				// Yaw is accumulated and then eased in below. Pitch is applied directly to the
				// second dummy.
				m_vDummyRotationY += _OrbitSensitivity * (Input.mousePosition.x - m_LastMouse.x);
				_Dummies[1].Rotate(new Vector3(-_OrbitSensitivity * (Input.mousePosition.y - m_LastMouse.y), 0, 0));
				
				m_LastMouse = Input.mousePosition;
			}
		}
		else
		{
			// keep the first dummy at the target position
			
			_Dummies[0].position = Vector3.Lerp(_Dummies[0].position, m_CurrentTarget.position, _PositionSmoothingSpeed);

			if (Input.GetMouseButton(0))
			{
				m_vDummyRotationY += _OrbitSensitivity * (Input.mousePosition.x - m_LastMouse.x);
				_Dummies[1].Rotate(new Vector3(-_OrbitSensitivity * (Input.mousePosition.y - m_LastMouse.y), 0, 0));
				
				m_LastMouse = Input.mousePosition;
			}
		}
		
		// horizontal and Vertical inputs is for wsad keyboard buttons
		m_vDummyTranslation += _PanSensitivity * new Vector3(Input.GetAxis("HorizontalWSAD"), 0, Input.GetAxis("VerticalWSAD"));
		_Dummies[1].localPosition = Vector3.Lerp(_Dummies[1].localPosition, m_vDummyTranslation, _PositionSmoothingSpeed);
		
		float fCurrentValue = Mathf.LerpAngle(_Dummies[0].localEulerAngles.y, m_vDummyRotationY, _RotationSmoothingSpeed);
		
		_Dummies[0].localEulerAngles = Vector3.up * fCurrentValue;
		
		//add mouse scroll wheel efect (increase or decrese distance)
		m_fCameraPositionTarget -= Input.GetAxis("Mouse ScrollWheel") * _ZoomSensitivity;
		
		// keep positon between 0.0 and 1.0 so it is bettween min and max distance
		m_fCameraPositionTarget = Mathf.Clamp(m_fCameraPositionTarget, 0f, 1f);
		
		m_CoCameraTransform.localPosition = Vector3.Lerp(m_CoCameraTransform.localPosition, Vector3.forward * m_fCameraPositionTarget * _MaxCameraDistance, _ZoomSmoothingSpeed);

	}
}
