using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Holds per-instance copies of the assigned materials and a unit quad; LateUpdate always puts the
/// bloom material on Quad.
/// </summary>
public class RenderLayers : MonoBehaviour {
	public Material backgroundMaterial;
	public Material bgBluredMaterial;
	public Material bloomMaterial;
	public Material bloomFadeMaterial;
	public Material alphaBlendMaterial;
	public bool renderBackground;
	public bool renderBloom;
	public bool renderParticles;
	public int layer;
	public MeshRenderer Quad;
	Mesh mesh;
	Matrix4x4 matrix;
	
	void Start() {
		// Each material is cloned so runtime changes stay on this instance and never reach the
		// shared asset; unassigned slots stay null.
		if ( backgroundMaterial ) {
			backgroundMaterial = new Material(backgroundMaterial);
		}
		if ( bloomMaterial ) {
			bloomMaterial = new Material(bloomMaterial);
		}
		if ( bloomFadeMaterial ) {
			bloomFadeMaterial = new Material(bloomFadeMaterial);
		}
		if ( alphaBlendMaterial) {
			alphaBlendMaterial = new Material(alphaBlendMaterial);
		}
		
		CreateQuad();
		// Forces a square projection whatever the screen shape.
		camera.aspect = 1.0f;
		Quad.enabled = true;
	}
	
	void LateUpdate () {
		
		// Reassigned every frame, so anything else that sets Quad.material is overwritten before
		// rendering.
		Quad.material = bloomMaterial;
	}
	
	void CreateQuad () {
		Vector3[] v = new Vector3[4];
		Vector2[] uv = new Vector2[4];
		int[] t = new int[6];
		
		float r = 0.5f;
		
		// Corners at ±0.5 give a 1x1 quad centred on the origin; vertex order goes clockwise from
		// bottom-left.
		v[0] = new Vector3( -r ,-r, 0 );
		v[1] = new Vector3( -r , r, 0 );
		v[2] = new Vector3(  r , r, 0 );
		v[3] = new Vector3(  r ,-r, 0 );
		
		uv[0] = new Vector2(0,0);
		uv[1] = new Vector2(0,1);
		uv[2] = new Vector2(1,1);
		uv[3] = new Vector2(1,0);
		
		// Two triangles (0,1,2) and (0,2,3) share the diagonal from vertex 0 to 2.
		t[0] = 0;
		t[1] = 1;
		t[2] = 2;
		t[3] = 0;
		t[4] = 2;
		t[5] = 3;
		
		mesh = new Mesh();
		
		mesh.vertices = v ;
		mesh.uv = uv ;
		mesh.SetTriangles ( t, 0 ) ;
		
		mesh.Optimize();
		mesh . RecalculateBounds () ;
		Quad.GetComponent<MeshFilter>().mesh = mesh;
	}
}
/// <summary>
/// Rotates a material's texture coordinates around the UV centre by writing a matrix into the
/// shader property named by MatrixName.
/// </summary>
public class TextureMatrixRotator : MonoBehaviour
{
	/// <summary>
	/// Pomocnicza macierz. Jest to macierz ktora powoduje ze nasze wspolrzedne sa przesuniete
	/// o polowe a punkt normalizacji znajduje sie guzik w prawym gornym rogu a nie w centrum.
	/// Jest konieczne by nasza rotacja odbywala sie wokol punktu centralnego uvw.
	/// </summary>
	static readonly Matrix4x4 m_mHalfTranslate = Matrix4x4.TRS( -new Vector3(0.5f,0.5f),
																	Quaternion.identity, Vector3.one );
	
	/// <summary>
	/// Nazwa tej macierzy w shaderze
	/// </summary>
	public string MatrixName = "_RotationMatrix";
	
	/// <summary>
	/// Faza (przesuniecie czasowe) dla obrotu.
	/// Przydaje sie kiedy ustawiamy 'Rotation' za pomoca animacji
	/// i obracamy kilka obiektow w lockstepie.
	/// </summary>
	public float Phase = 0.0f;
	
	/// <summary>
	/// Renderer ktora zawierac bedzie material ktorego wspolrzedne tekstury obracac bedziemy.
	/// Jesli ten parametr bedzie rowny null, odstapic bedzie od obracania.
	/// </summary>
	public Renderer MaterialSource;
	
	/// <summary>
	/// Starts at 0, so setting Rotation to 0 before any other value writes no matrix.
	/// </summary>
	float m_fRotation = 0.0f;
	
	/// <summary>
	/// W stopniach.
	/// </summary>
	public float Rotation {
		get {
			return m_fRotation;
		}
		set {
			// The matrix is rebuilt only when the angle changes; changing Phase alone has no
			// effect until Rotation changes.
			if ( m_fRotation != value ) {
				m_fRotation = value;
				// Combined with the half-translate: shift by -0.5, rotate, shift back by +0.5, so
				// UV (0.5,0.5) stays fixed.
				Matrix4x4 m = Matrix4x4.TRS( new Vector3(0.5f, 0.5f), Quaternion.Euler( 0, 0, value + Phase), Vector3.one );
				
				if ( MaterialSource ) {
					
					//--------- UWAGA --------
					// Nalezy pamietac, ze w przypadku edytora (pracy nad sceneo bez
					// uruchamiania gry) uzywcy material raczej niz sharedMaterial
					// spowoduje ze po zapisaniu sceny bedzie ona zawierala sklonowany material!!!
					// (nieistotne w grze, jest przeciez wczytywana od nowa nie zawierajac
					//  takiego bledu).
					((Application.isEditor) ? MaterialSource.sharedMaterial : MaterialSource.material).SetMatrix( MatrixName, ( m*m_mHalfTranslate ) );
				}
				
			}
		}
	}
}
