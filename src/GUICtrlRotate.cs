using System;
using System.Linq;
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GUICtrlRotate")]
public class GUICtrlRotate : MonoBehaviour
{
	/// <summary>
	/// Minimalny kąt odchylenia
	/// </summary>
	public float MinAngle = -180.0f;

	/// <summary>
	/// Maksymalny kąt odchylenia
	/// </summary>
	public float MaxAngle = 180.0f;

	/// <summary>
	/// Powrót natychmiastowy (lub względnie) natychmiastowy (speed = 50)
	/// </summary>
	public float		ReturnSpeed;
	
	/// <summary>
	/// Ile czasu trzeba przetrzymać, aby rozpocząć rotację
	/// </summary>
	public float 	TouchRotateWaitTime = 0.2f;
	
	/// <summary>
	/// True jeśli ma być odgrywany dźwięk tylko, jeśli rotujemy
	/// </summary>
	public bool		SoundOnlyIfRotating;
	
	/// <summary>
	/// Maksymalny kąt odchylenia (na sekundę) przy rotacji ręką
	/// </summary>
	public float 	MaxAnglePerSecond = 360.0f;
	
	/// <summary>
	/// Szybkość rotacji przy przytrzymaniu dotyku
	/// </summary>
	public float		TouchRotateSpeed;

	/// <summary>
	/// Region ekranu w ktorym poszukujemy kursora dotykowego.
	/// </summary>
	public Rect ScreenScanRect = new Rect( 0, 0, 1, 1 );
	
	/// <summary>
	/// Wskaźnik dotykowy
	/// </summary>
	PlatformInput.Cursor	m_Touch;

	/// <summary>
	/// Set only on Began; the stored touch position follows just that touch ID.
	/// </summary>
	private int m_nTouchID = -1;
	
	/// <summary>
	/// Flaga stanu ktora informuje czy kontrolka porusza sie wzgledem dotkniecia
	/// </summary>
	bool	m_bStationary = false;
	
	/// <summary>
	/// Dlugosc czasu przetrzymania
	/// </summary>
	float 	m_fStationaryWaitTime;
	
	/// <summary>
	/// Kamerka
	/// </summary>
	Camera m_Camera;
	
	/// <summary>
	/// Odwołania do parametrów transforom kontrolki
	/// </summary>
	Transform m_ControlTransform;
	
	/// <summary>
	/// Pozycja względem którego obliczamy kąt ustawienia
	/// </summary>
	Vector3 m_vScreenPosition;
	
	/// <summary>
	/// Ostatnia zmiana kąta
	/// </summary>
	float 	m_fLastDelta;
	
	/// <summary>
	/// Aktualna zmiana kąta
	/// </summary>
	float 	m_fDelta;
	
	/// <summary>
	/// Dźwięk
	/// </summary>
	ManagedSound	m_Audio;
	
	/// <summary>
	/// Ręcznie z rozpędu kontynuujemy rotowanie
	/// </summary>
	float	m_fDeltaAccumulated;
	
	/// <summary>
	/// Kąt
	/// </summary>
	float m_fAngle;
	
	/// <summary>
	/// Flaga informująca czy powinniśmy grać dźwięk lub zapauzować go.
	/// </summary>
	bool	m_bPlaySound = false;
	
	/// <summary>
	/// Obiszar ktory ma byc sprawdzany
	/// </summary>
	Rect m_ScreenScanRect;
	
	/// <summary>
	/// Determinuje czy mamy sprawdzac region znajdujacy sie pod przyciskiem.
	/// Ten region mozna zdefiniowac za pomoca ScreenScanRect;
	/// </summary>
	bool m_bUseScreenRect;
	
	/// <summary>
	/// Collider zawierający punkt dotyku
	/// </summary>
	Collider m_Collider;

	Vector2 m_vTouchPos;
	
	void Awake() {
		m_ControlTransform = transform;
		m_Collider = collider;
		
		try {
			// Find returns null when the object is missing, and the NullReferenceException is
			// wrapped with a clearer message.
			m_Camera = GameObject.Find( "GUICamera" ).camera;
		} catch ( Exception e ) {
			throw new System.Exception( "Nie znaleziono obiektu GUICamera.", e );
		}
		
		// The screen pivot is computed once; call RefreshPosition after the control moves or the
		// screen changes.
		m_vScreenPosition = m_Camera.WorldToScreenPoint( m_ControlTransform.position );
		
		m_Audio = GetComponent<ManagedSound>();
		m_fAngle = m_ControlTransform.localEulerAngles.z;
		
		// Same edge-based rect convention as GUICtrlButton: width and height are right and bottom
		// edges as screen fractions.
		m_ScreenScanRect.xMin = ScreenScanRect.x * Screen.width;
		m_ScreenScanRect.xMax = ScreenScanRect.width * Screen.width;
		
		m_ScreenScanRect.yMin = ScreenScanRect.y * Screen.height;
		m_ScreenScanRect.yMax = ScreenScanRect.height * Screen.height;
		
		m_bUseScreenRect = ( ScreenScanRect.xMin > 0 ) || ( ScreenScanRect.yMin > 0 )
			|| ( ScreenScanRect.xMax < 1 ) || ( ScreenScanRect.yMax < 1 ) ;
	}
	
	public void RefreshPosition() {
		if ( m_Camera != null && m_ControlTransform != null ) {
			m_vScreenPosition = m_Camera.WorldToScreenPoint( m_ControlTransform.position );
		}
	}
	
	/// <summary>
	/// Czy pod posiadaczem tego kontrolera znajduje sie dotyk
	/// </summary>
	public bool Rotating {
		get {
			return m_Touch != null;
		}
	}
	
	/// <summary>
	/// Zmiana kąta obrotu w stopniach na sekundę zsynchronizowana ze sterownikiem
	/// </summary>
	public float Delta {
		get {
			return m_fDelta;
		}
	}

	public float RotationRaw {
		get {
			if (enabled) {
				// While enabled, the angle includes the rotation still waiting to be applied, so
				// reads show the target rather than the current drawn angle.
				return m_fAngle + m_fDeltaAccumulated;
			} else {
				return m_ControlTransform.localEulerAngles.z;
			}
		}
		set {
			// Clamping is skipped with the default ±180 limits, so free dials wrap.
			if (MaxAngle < 180.0f || MinAngle > -180.0f) {
				value = Mathf.Clamp (value, MinAngle, MaxAngle);
			}
			if ( enabled == false ) {
				m_ControlTransform.localRotation = Quaternion.AngleAxis (value, Vector3.forward);
				// The stored angle follows the dial, with nothing left to ease in.
				m_fAngle = value;
				m_fDeltaAccumulated = 0;
			} else {
				// Replaces the pending rotation with the shortest signed difference to the target,
				// which Update then eases in.
				m_fDeltaAccumulated = Mathf.DeltaAngle (m_fAngle, value);
			}
		}
	}
	
	public float Rotation {
		get {
			return Mathf.DeltaAngle(0, RotationRaw);
		}
		set {
			RotationRaw = Mathf.DeltaAngle(0, value);
		}
	}
	
	void OnDisable()
	{
		PlatformInput.Dispose( ref m_Touch );
	}
	
	/// <summary>
	/// Obsługa dotyku, rotacji i dźwięku kontrolki
	/// </summary>
	void Update()
	{
		if ( m_Collider != null ) {
			
			m_Touch = PlatformInput.UpdateClickWithAssigns( m_Touch, m_Collider, m_Camera);
			
			if ( m_Touch != null ) {
				m_Touch.DisableOffset = true;
			}
			
			if ( m_Touch != null && m_bUseScreenRect ) {
				if ( !m_ScreenScanRect.Contains( m_Touch.Position ) ) {
					PlatformInput.Dispose( ref m_Touch );
				}
			}
		}
		
		m_bPlaySound = false;
		
		// Eases 10× the pending amount per second; at 60 fps each frame applies about 1/6 of what
		// remains.
		float fCurrentMove = m_fDeltaAccumulated * 10 * Time.deltaTime;
		
		// Steps of 0.01° or less stay pending, so m_fAngle always matches the transform.
		if ( !Util.Approximately( fCurrentMove, 0, 0.01f ) ) {
			m_fDeltaAccumulated -= fCurrentMove;
			m_fAngle += fCurrentMove;
			m_ControlTransform.Rotate(Vector3.forward, fCurrentMove );
		}
		
		m_fDelta = 0;
		if ( m_Touch != null ) {
			
			switch( m_Touch.ClickPhase )
			{
			case PlatformInput.ClickPhase.Began:
				m_bStationary = true;
				m_fStationaryWaitTime = 0;
				m_vTouchPos = m_Touch.Position;
				m_nTouchID = m_Touch.ID;
				break;
				
			case PlatformInput.ClickPhase.Stationary:
				// Holding keeps rotating only while the touch has not moved since it began.
				if ( m_bStationary ) {
					RotateByPosition();
				}
				break;
				
			case PlatformInput.ClickPhase.Moved:
				m_bStationary = false;
				RotateByDelta();
				break;
			}

			
			if ( m_nTouchID == m_Touch.ID ) {
				m_vTouchPos = m_Touch.Position;
			}

		} else {
			ReturnToZero();
		}
		
		
		// Smoothed delta drives the coasting used by a negative ReturnSpeed.
		m_fLastDelta = Mathf.Lerp( m_fLastDelta, m_fDelta, 5 * Time.deltaTime );
		
		if ( m_bPlaySound ) {
			if ( m_Audio != null && !m_Audio.isPlaying ) {
				m_Audio.Play();
			}
		} else {
			if ( SoundOnlyIfRotating && m_Audio != null && m_Audio.isPlaying ) {
				m_Audio.Stop();
			}
		}
	}
	
	/// <summary>
	/// Abstrakcja rotacji. Ogranicza zmianę kąta i ustala, czy grać dźwięk.
	/// </summary>
	void OnRotationChange( float fDelta ) {
		// Caps each step at MaxAnglePerSecond·dt; e.g. 360°/s at 60 fps allows ±6° per frame.
		fDelta = Mathf.Clamp( fDelta, -( MaxAnglePerSecond * Time.deltaTime ), ( MaxAnglePerSecond * Time.deltaTime ) );
		RotationRaw += m_fDelta = fDelta;
		// Sound plays only for steps over 0.2°.
		m_bPlaySound = Mathf.Abs( fDelta ) > 0.2f;
	}
	
	/// <summary>
	/// Zmienia kąt kontrolki w zależności od zmiany dotykowania
	/// </summary>
	void RotateByDelta() {
		
		Vector2 vDelta;
		Vector2 vDeltaPrev;
		float fPhase;
		
		vDelta.x = m_Touch.Position.x - m_vScreenPosition.x;
		vDelta.y = m_Touch.Position.y - m_vScreenPosition.y;
		
		vDeltaPrev = vDelta;
		vDeltaPrev.x -= m_Touch.DeltaPosition.x;
		vDeltaPrev.y -= m_Touch.DeltaPosition.y;

		// Signed angle at the pivot between previous and current touch; the cross product's z sign
		// gives direction.
		fPhase = Vector3.Angle( vDeltaPrev, vDelta );
		fPhase *= ( Vector3.Cross( vDeltaPrev, vDelta ).z < 0 ) ? -1 : 1;
		
		OnRotationChange( fPhase );
	}
	
	Vector2 GetDeltaPos() {
		return m_Touch.Position - m_vTouchPos;
	}
	
	/// <summary>
	/// Powrót
	/// </summary>
	void ReturnToZero() {
		// A negative ReturnSpeed coasts on the last delta instead of returning to zero; 0 means no
		// return.
		if ( ReturnSpeed < 0 ) {
			if ( Mathf.Abs( m_fLastDelta ) > 0.1f ) {
				float fVal = Mathf.Lerp( m_fLastDelta, 0, Time.deltaTime * -ReturnSpeed );
				RotationRaw += fVal;
			} else {
				m_fLastDelta = 0;
			}
		} else if ( ReturnSpeed != 0 ) {
			if ( m_ControlTransform.localEulerAngles.z != 0 ) {
				OnRotationChange( -Rotation * ReturnSpeed * Time.deltaTime );
			}
		}
	}
	
	/// <summary>
	/// Zmienia kąt kontrolki w zależności od miejsca dotykania
	/// </summary>
	void RotateByPosition()
	{
		m_fStationaryWaitTime += Time.deltaTime;
		
		if ( m_fStationaryWaitTime > TouchRotateWaitTime )
		{
			if ( TouchRotateSpeed != 0 )
			{
				Vector3 vDelta;
				Vector3 vUp;
				float fAngle;
				
				vDelta.x = m_Touch.Position.x - m_vScreenPosition.x;
				vDelta.y = m_Touch.Position.y - m_vScreenPosition.y;
				vDelta.z = 0;
				
				// A touch exactly on the pivot gives a zero vector, and its angle to up is
				// undefined.
				vDelta.Normalize();
				
				// A negative TouchRotateSpeed measures from down instead of up, mirroring the
				// target angle.
				vUp = Vector3.up * (( TouchRotateSpeed > 0 ) ? 1 : -1);
				
				fAngle = Vector3.Angle( vDelta, vUp );
				fAngle *= ( Vector3.Cross( vDelta, vUp ).z < 0 ) ? 1 : -1;
				
				fAngle = Mathf.Clamp( fAngle, MinAngle, MaxAngle );

				// Moves toward the target by a fraction of the gap each frame, scaled by
				// |TouchRotateSpeed|·dt.
				OnRotationChange( ( fAngle - Rotation ) * Mathf.Abs( TouchRotateSpeed ) * Time.deltaTime  );

			}
		}
	}
}
