using System.Collections;
using UnityEngine;
using System;

[AddComponentMenu("Scripts/GUI/GUICtrlAnim")]
public class GUICtrlAnim : MonoBehaviour {
	
	/// <summary>
	/// Delegat
	/// </summary>
	public delegate void AfterAnimFinishedDelegate( GUICtrlAnim anim );
	
	/// <summary>
	/// Kanały na których pracuje efekt przenikania
	/// </summary>
	public enum FadeChannels
	{
		/// <summary>
		/// Kanal wierzchołków. Zalecany dla GUI!
		/// </summary>
		VERTEX_COLOR,

		/// <summary>
		/// Kanał materiału z teksturą. Nieobsługiwany przez GUI!
		/// </summary>
		MATERIAL_COLOR
	}
	
	/// <summary>
	/// Rodzaj animacji
	/// </summary>
	public enum AnimType
	{
		/// <summary>
		/// Przenikanie
		/// </summary>
		FadeIn,

		/// <summary>
		/// Wzrost
		/// </summary>
		Popup,

		/// <summary>
		/// Pulsowanie
		/// </summary>
		PopInOut,

		/// <summary>
		/// Przenikanie do 50%
		/// </summary>
		FadeInHalf,

		/// <summary>
		/// Skalowanie
		/// </summary>
		Scale
	}
	
	/// <summary>
	/// Zachowanie po zakończeniu animacji
	/// </summary>
	public enum FinishedAction
	{
		/// <summary>
		/// Wyłącza skrypt.
		/// </summary>
		Disable,

		/// <summary>
		/// Wyłącza obiekt.
		/// </summary>
		Deactivate,

		/// <summary>
		/// Wyłącza obiekt i skrypt.
		/// </summary>
		DisableAndDeactivate,

		/// <summary>
		/// Zapętla animację.
		/// </summary>
		Loop,

		/// <summary>
		/// Nic nie rób.
		/// </summary>
		Nothing
	}
	
	/// <summary>
	/// Parametry opisujace animacje przenikania
	/// </summary>
	[Serializable()]
	public class FadeInInfo {
		public Color Start;
		public Color End;
		public float Speed;
	}
	
	/// <summary>
	/// Parametry opisujace animacje wzrastania
	/// </summary>
	[Serializable()]
	public class PopUpInfo {
		public float StartScale;
		public float EndScale;
		public float Speed;
		public Vector3 Scale;
	}
	
	/// <summary>
	/// Parametry opisujace animacje pulsowania
	/// </summary>
	[Serializable()]
	public class PopInOutInfo {
		public float Speed;
		public Vector3 Scale;
	}
	
	/// <summary>
	/// Rodzaj animacji
	/// </summary>
	public AnimType Type;
	
	/// <summary>
	/// Dodatkowe przemnożenie szybkości animacji
	/// </summary>
	public float TimeScale = 1.0f;
	
	/// <summary>
	/// Oczywiście kolor maksymalny do którego, staruje fade
	/// </summary>
	public Color FadeColor = Color.white;

	/// <summary>
	/// Z jakich kanałów korzystamy przy animacji przenikania
	/// </summary>
	public FadeChannels _WorkOn = FadeChannels.MATERIAL_COLOR;
	
	/// <summary>
	/// Opóźnienie animacji
	/// </summary>
	public float Delay;
	
	/// <summary>
	/// Start
	/// </summary>
	float m_fStartTime = -1;
	
	/// <summary>
	/// Kierunek animacji
	/// </summary>
	public bool Revert;
	
	/// <summary>
	/// Faza animacji
	/// </summary>
	float m_fPhase = float.MaxValue;
	
	/// <summary>
	/// Zachowanie po zakończeniu animacji
	/// </summary>
	public FinishedAction EndType;
	
	FadeInInfo FadeIn = new FadeInInfo();
	FadeInInfo FadeInHalf = new FadeInInfo();
	PopUpInfo PopUp = new PopUpInfo();
	PopInOutInfo PopInOut = new PopInOutInfo();
	PopUpInfo Scale = new PopUpInfo();

	/// <summary>
	/// Czy odegrywać dźwięk sterowania
	/// </summary>
	public bool PlaySound;

	MeshFilter m_Filter;
	MeshRenderer m_Renderer;
	UnityEngine.Transform m_Transform;
	
	ManagedSound m_Audio;
	
	/// <summary>
	/// Faza animacji
	/// </summary>
	public float Phase
	{
		get
		{
			return m_fPhase;
		}
		set
		{
			m_fPhase = value;
		}
	}
	
	/// <summary>
	/// Flaga oznaczająca czy jest jeszcze aktualnie wykonywana
	/// </summary>
	public bool IsAnimating
	{
		get
		{
			// Phase starts at float.MaxValue, so a component never restarted reports not
			// animating.
			return ( enabled ) && ( Mathf.Abs( m_fPhase ) <= 1 );
		}
	}
	
	public IEnumerator WaitUntilFinished() {
		if ( EndType == FinishedAction.Loop ) {
			// A looping animation never leaves the -1..1 range, so waiting on it would never end.
			throw new System.Exception( "Nie można czekać na zapętloną animację!" );
		}
		while ( IsAnimating ) {
			yield return null;
		}
	}
	
	public IEnumerator WaitUntilFinished( NoArgsMethod del ) {
		if ( EndType == FinishedAction.Loop ) {
			throw new System.Exception( "Nie można czekać na zapętloną animację!" );
		}
		while ( IsAnimating ) {
			yield return null;
		}
		del();
	}
	
	public IEnumerator WaitUntilFinished( AfterAnimFinishedDelegate del ) {
		if ( EndType == FinishedAction.Loop ) {
			throw new System.Exception( "Nie można czekać na zapętloną animację!" );
		}
		while ( IsAnimating ) {
			yield return null;
		}
		del( this );
	}
	
	/// <summary>
	/// Na poczatek animacji
	/// </summary>
	[ContextMenu("ReturnToBeginning")]
	public void ReturnToBeginning() {
		// Phase sign encodes direction: positive runs 0→1 forward, negative runs 0→-1 backward,
		// where time = 1 + phase.
		if ( Revert ) {
			if ( m_fPhase < 0 ) {
				m_fPhase = 1 + m_fPhase;
			}
		} else {
			if ( m_fPhase > 0 ) {
				m_fPhase = m_fPhase - 1;
			}
		}
	}
	
	public void RestartAnimation() {
		m_Audio = GetComponent<ManagedSound>();
		m_fStartTime = Time.time;
		if ( Revert ) {
			m_fPhase = -0.001f;
			// The tiny offset keeps phase non-zero so the sign picks the direction; backward
			// starts drawing at time 0.999.
			OnUpdate( 1 + m_fPhase );
		} else {
			m_fPhase = 0.001f;
			OnUpdate( 0 );
		}
	}
	
	/// <summary>
	/// Zmienia kierunek animacji
	/// </summary>
	/// <param name='bRevert'>
	/// If set to <c>true</c> b revert.
	/// </param>
	public void Restart( bool bRevert ) {
		// Toggling enabled fires OnEnable, which restarts the animation with the new direction.
		enabled = false;
		Revert = bRevert;
		enabled = true;
	}
	
	/// <summary>
	/// Inicjalizacja
	/// </summary>
	void Awake() {
		
		m_Renderer = renderer as MeshRenderer;
		m_Filter = GetComponent<MeshFilter>();
		m_Transform = transform;

		PopInOut.Speed = 1;
		PopInOut.Scale = transform.localScale;

		PopUp.StartScale = 0;
		PopUp.EndScale = 1;
		PopUp.Speed = 2;
		PopUp.Scale = transform.localScale;
		
		// Fade goes from alpha 0 to FadeColor's alpha, keeping its RGB; FadeColor is read only
		// here, so later changes are ignored.
		FadeIn.Start = FadeColor;
		FadeIn.End = FadeColor;
		FadeIn.Start.a = 0;
		FadeIn.End.a = FadeColor.a;
		FadeIn.Speed = 1.5f;
		

		FadeInHalf.Start = FadeColor;
		FadeInHalf.End = FadeColor;
		// The half fade starts at alpha 0.5 instead of 0.
		FadeInHalf.Start.a = 0.5f;
		FadeInHalf.End.a = FadeColor.a;
		FadeInHalf.Speed = 1.5f;

		Scale.StartScale = 0;
		Scale.EndScale = 1;
		Scale.Speed = 2;
		Scale.Scale = transform.localScale;
	}

	public void SetScale(Vector3 scale) {
		PopUp.Scale = scale;
		PopInOut.Scale = scale;
		Scale.Scale = scale;
	}
	
	/// <summary>
	/// Włączenie
	/// </summary>
	void OnEnable() {
		RestartAnimation();
	}

	/// <summary>
	/// Odmierzanie czasu
	/// </summary>
	void Update() {
		
		// Anything past ±1 means finished or never started; Update does nothing.
		if ( Mathf.Abs( m_fPhase ) > 1 ) {
			return ;
		}
		
		// Delay is compared against scaled elapsed time; e.g. TimeScale 2 and Delay 1 start after
		// 0.5 s.
		if ( TimeScale * ( Time.time - m_fStartTime ) - Delay >= 0f ) {
		
			if ( m_Audio != null && PlaySound ) {
				m_Audio.Play();
				// Cleared so the sound plays once per restart.
				m_Audio = null;
			}
			float fTime = 0;
			if ( m_fPhase >= 0 ) {
				// Time is sampled before advancing, so the frame that ends still draws its final
				// value through the forced 1 or 0.
				fTime = m_fPhase;
				m_fPhase += Time.deltaTime * GetSpeed() * TimeScale;
				if ( m_fPhase > 1 ) {
					fTime = 1;
					OnFinished();
				}
			} else {
				fTime = 1 + m_fPhase;
				m_fPhase -= Time.deltaTime * GetSpeed() * TimeScale;
				if ( m_fPhase < -1 ) {
					fTime = 0;
					OnFinished();
				}
			}
			OnUpdate( fTime );
		}
	}
	
	/// <summary>
	/// Zakończenie animacji
	/// </summary>
	void OnFinished() {
		
		switch ( EndType ) {
			
		case FinishedAction.Loop:
			if ( m_fPhase > 1 ) {
				// Loop flips direction: phase 1.05 becomes -0.05, continuing backward from time
				// 0.95.
				m_fPhase = -m_fPhase + 1;
			} else if ( m_fPhase < -1 ) {
				m_fPhase = -m_fPhase - 1;
			}
			break;
			
		case FinishedAction.Deactivate:
			gameObject.SetActiveRecursively( false );
			break;
			
		case FinishedAction.Disable:
			enabled = false;
			break;
			
		case FinishedAction.DisableAndDeactivate:
			enabled = false;
			gameObject.SetActiveRecursively( false );
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Odczyt szybkości aktualnej animacji
	/// </summary>
	float GetSpeed() {
		switch ( Type ) {
		case AnimType.FadeInHalf:
			return FadeInHalf.Speed;
		case AnimType.FadeIn:
			return FadeIn.Speed;
		case AnimType.Popup:
			return PopUp.Speed;
		case AnimType.PopInOut:
			return PopInOut.Speed;
		case AnimType.Scale:
			return Scale.Speed;
		}
		// Unknown types give speed 0, so the phase never advances.
		return 0;
	}
	
	void OnUpdate( float fTime ) {
		switch ( Type ) {
		case AnimType.FadeInHalf:
			OnAnimFadeIn( fTime, FadeInHalf );
			break;
		case AnimType.FadeIn:
			OnAnimFadeIn( fTime, FadeIn );
			break;
		case AnimType.Popup:
			OnAnimPopup( fTime );
			break;
		case AnimType.PopInOut:
			OnAnimPopInOut( fTime );
			break;
		case AnimType.Scale:
			OnAnimScale( fTime );
			break;
		}
	}
	
	/// <summary>
	/// Przenikanie
	/// </summary>
	void OnAnimFadeIn( float fTime, FadeInInfo info ) {
		
		Color color = Color.Lerp( info.Start, info.End, Mathf.Sin( fTime * Mathf.PI / 2 ) );

		if ( ( _WorkOn == FadeChannels.VERTEX_COLOR ) && ( m_Filter != null ) ) {
			// Only reached with VERTEX_COLOR and a MeshFilter; an empty colors array leaves the
			// mesh unchanged.
			Color[] colors = m_Filter.mesh.colors;
			for(int i =0; i < colors.Length; i++) {
				colors[i] = color;
			}
			m_Filter.mesh.colors = colors;
		} else if ( ( _WorkOn == FadeChannels.MATERIAL_COLOR ) && ( m_Renderer != null ) ) {
			m_Renderer.material.color = color;
		} else {
			// Thrown when the chosen channel's component is missing, every update while animating.
			throw new Exception( name + "(" + GetType().Name + ") nie zawiera komponentu " + typeof( MeshFilter ) + " lub " + typeof( MeshRenderer ) );
		}
		
	}
	
	/// <summary>
	/// Pojawienie
	/// </summary>
	void OnAnimPopup( float fTime ) {
		float	fCorrection = 1;
		float fSpeedFactor = 1;
		
		if ( EndType != FinishedAction.Loop ) {
			// Outside Loop mode the sine is run 1.5× as far, past its peak, so scale overshoots
			// then settles; at time 0.999 it is sin(1.5·π/2)·1.298 ≈ 0.918, and at 1 it snaps to
			// EndScale.
			fSpeedFactor = 1.5f;
			fCorrection	= 1.298f;
			
		}
		
		if ( fTime >= 1 ) {
			m_Transform.localScale = PopUp.Scale * PopUp.EndScale;
		} else {
			float fVal = Mathf.Lerp( PopUp.StartScale, PopUp.EndScale, Mathf.Sin( fSpeedFactor * fTime * Mathf.PI / 2 ) ) * fCorrection;
			
			m_Transform.localScale = PopUp.Scale * fVal;
		}
	}
	
	/// <summary>
	/// Pojawienie i zanikanie
	/// </summary>
	void OnAnimPopInOut( float fTime ) {
		// Uses PopUp's scales, so it rises from StartScale to EndScale at time 0.5 and falls back
		// to StartScale at 1.
		float fVal = Mathf.Lerp( PopUp.StartScale, PopUp.EndScale, Mathf.Sin( fTime * Mathf.PI ) );
		m_Transform.localScale = PopUp.Scale * fVal;
	}
	
	
		/// <summary>
	/// Pojawienie
	/// </summary>
	void OnAnimScale( float fTime ) {
		// Uses PopUp's scales and base scale; the Scale settings only provide the speed.
		if ( fTime >= 1 ) {
			m_Transform.localScale = PopUp.Scale * PopUp.EndScale;
		} else {
			float fVal = Mathf.Lerp( PopUp.StartScale, PopUp.EndScale, Mathf.Sin( fTime * Mathf.PI / 2 ) );
			
			m_Transform.localScale = PopUp.Scale * fVal;
		}
	}
}
