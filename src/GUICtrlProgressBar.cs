using UnityEngine;

[AddComponentMenu("Scripts/GUI/GUICtrlProgressBar")]
[RequireComponent( typeof( GUIRectC ) )]
[ExecuteInEditMode()]
public class GUICtrlProgressBar : MonoBehaviour {
	
	/// <summary>
	/// Progres inicjalizacyjny
	/// </summary>
	public float Value = 0.5f;
	
	/// <summary>
	/// skalować coordynaty UV
	/// </summary>
	public bool ScaleUV;
	
	float m_fLastValue = float.MinValue;
	
	GUIRectC m_Rect;
	
	void Awake () {
		m_Rect = GetComponent<GUIRectC>();
	}
	
	void Start () {
		UpdateMesh();
	}
	
	void Update() {
		Value = Mathf.Clamp( Value, 0, 1 );
		if ( m_fLastValue == Value ) {
			return ;
		}
		UpdateMesh();
	}
	
	void UpdateMesh() {
		
#if UNITY_EDITOR
		
		if ( Application.isEditor ) {
			m_Rect = GetComponent<GUIRectC>();
		}
#endif
		
		Vector2 vRes = m_Rect.Wymiary;
		Vector2 vUvs = m_Rect.UvEnd;
			
		m_Rect.Wymiary.x = Value * vRes.x;
		m_Rect.UpdateSize();
		
		if ( ScaleUV ) {
			m_Rect.UvEnd.x = Mathf.Lerp( m_Rect.UvStart.x, vUvs.x, Value );
		}
		
		m_Rect.UpdateUVs();
		
		m_Rect.Wymiary = vRes;
		m_Rect.UvEnd = vUvs;
		
		if ( renderer.enabled ) {
			renderer.enabled = false;
			renderer.enabled = true;
		}
	}
}
