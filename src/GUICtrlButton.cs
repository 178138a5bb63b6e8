using System;
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GUICtrlButton")]
public class GUICtrlButton : MonoBehaviour {
	
	/// <summary>
	/// Wskaźnik dotykowy
	/// </summary>
	PlatformInput.Cursor m_Touch;
	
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
	
	/// <summary>
	/// Region ekranu w którym szukamy naciśniętego przycisku.
	/// Dotyk znajdujący się poza zadanym regionem jest odrzucany.
	/// Z racji iż oś Y rośnie od dołu, dotykając okna ScreenScanRect
	/// wybierzmy region który znajduje sie 'nad' ekranem.
	/// Nalezy jednak zaokrąglić swoje wymagania, gdyż granice
	/// najprawdopodobniej nie beda bezwzględne.
	/// </summary>
	public Rect ScreenScanRect = new Rect( 0, 0, 1, 1 );
	
	/// <summary>
	/// Kamerka patrzaca na przycisk
	/// </summary>
	[NullIsOK]
	public Camera Camera;
	
	/// <summary>
	/// Czy dany przycisk został naciśnięty
	/// </summary>
	public bool Pressed { get { return m_Touch != null; } }
	
	void Start () {
		
		// The rect's width and height are treated as right and bottom edges in fractions of the
		// screen, not as sizes; (0.5,0,1,1) covers the right half.
		m_ScreenScanRect.xMin = ScreenScanRect.x * Screen.width;
		m_ScreenScanRect.xMax = ScreenScanRect.width * Screen.width;
		
		m_ScreenScanRect.yMin = ScreenScanRect.y * Screen.height;
		m_ScreenScanRect.yMax = ScreenScanRect.height * Screen.height;
		
		// The check is skipped when the rect covers the whole screen.
		m_bUseScreenRect = ( ScreenScanRect.xMin > 0 ) || ( ScreenScanRect.yMin > 0 )
			|| ( ScreenScanRect.xMax < 1 ) || ( ScreenScanRect.yMax < 1 ) ;
		
		m_Collider = collider;
		
		// Looks for a camera tagged GUICamera first, then falls back to the main camera.
		if ( Camera == null ) {
			GameObject guiCamera = GameObject.FindGameObjectWithTag("GUICamera");
			if ( guiCamera != null && guiCamera.camera != null ) {
				Camera = guiCamera.camera;
			}
			if ( Camera == null ) {
				Camera = Camera.mainCamera;
			}
		}
		if ( m_Collider == null ) {
			throw new NullReferenceException( "Nie ma collidera!" );
		}
		if ( Camera == null ) {
			throw new NullReferenceException( "Nie ma kamerki!" );
		}
	}
	
	void OnDisable() {
		PlatformInput.Dispose( ref m_Touch );
	}
	
	void Update() {
		m_Touch = PlatformInput.UpdateClickWithAssigns( m_Touch, m_Collider, Camera );
		
		if ( m_Touch != null ) {
			// Set on every frame the touch is held.
			m_Touch.DisableOffset = true;
		}
		
		if ( m_Touch != null && m_bUseScreenRect ) {
			// A touch outside the region is released, so Pressed is false for it.
			if ( !m_ScreenScanRect.Contains( m_Touch.Position ) ) {
				PlatformInput.Dispose( ref m_Touch );
			}
		}
		
	}
}
