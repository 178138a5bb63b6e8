using UnityEngine;
using System.Collections;

/// <summary>
/// A class responsible for checking weather and using one of the methods to change it.
/// </summary>
public class WindChangeEffects : MonoBehaviour 
{
	public enum eMethod	{ None, Fading, Rotating }

	#region Members
	public MeshFilter WaterA = null; /// Reference to first game object.
	public MeshFilter WaterB = null; /// Reference to second game object.
	public Boat PlayerBoat = null; /// Reference to player's boat.

	public float CheckPeriod = 0.5f; /// Checking time interval.
	public float FadeSpeed = 0.1f; /// How fast the water will appear/disappear.
	public float MaxAlpha = 0.5f; /// Effect "visiblity" ratio.
	public eMethod ChangeMethod = eMethod.Fading; /// Change type. Currently only Fading is implemented.
	
	
	private Coroutine m_changeWindEffect = null; /// Changing weather can be a long term operation. Not null while the effect is running.
	
	private Color[] m_aFadeIn = null; /// Mesh colors used to modify mesh's transparency.
	private Color[] m_aFadeOut = null; /// Mesh colors used to modify mesh's transparency.
	#endregion

	/// <summary>
	/// Initializes data.
	/// </summary>
	public void Start(){
		Debug.LogError ("COOO?");
		
		// Both waters share the color buffers below, so their vertex counts must match.
		if(WaterA.mesh.vertices.Length != WaterB.mesh.vertices.Length)
			throw new System.ArgumentException("Wody muszą mieć taką samą liczbę wierzchołków!");

		m_aFadeIn  = new Color[WaterA.mesh.vertices.Length];
		m_aFadeOut = new Color[m_aFadeIn.Length];
		StartCoroutine(CheckWind());
	}

	/// <summary>
	/// Rotates the water.
	/// </summary>
	/// <param name="water">Water game object to rotate.</param>
	/// <param name="fWindAngle">Wind angle.</param>
	private void SetWaterAngle(MeshFilter water, float fWindAngle)
	{
		Vector3 eulerAngles = water.transform.rotation.eulerAngles;
		// The extra -45 degrees adds a fixed yaw offset on top of the wind angle. For example, a
		// wind angle of 90 gives y = -135.
		eulerAngles.y = -fWindAngle - 45.0f;
		water.transform.rotation = Quaternion.Euler(eulerAngles);
	}

		/// <summary>
		/// Corutine, checks the current wind angle and starts change effect.
		/// </summary>
		/// <returns>Inherited from IEnumerator.</returns>
	public IEnumerator CheckWind()
	{
		yield return null;
		
		float fOldAngle = GlobalGameData.Get().WindAngle;
		SetWaterAngle(WaterA, fOldAngle);
		WaterA.gameObject.SetActiveRecursively(true);
		WaterB.gameObject.SetActiveRecursively(false);
		
		yield return new WaitForSeconds(CheckPeriod);

		while(true)
		{
			float fCurrAngle = GlobalGameData.Get().WindAngle;

			// Angle changes that happen during a fade are picked up after it ends, because
			// fOldAngle is only updated when a fade starts.
			if(fOldAngle != fCurrAngle && m_changeWindEffect == null)
			{
				if(ChangeMethod == eMethod.Fading)
				{
					m_changeWindEffect = StartCoroutine(ChangeWindFading());
				}

				fOldAngle = fCurrAngle;
			}

			yield return new WaitForSeconds(CheckPeriod);
		}
	}

		/// <summary>
		/// Corutine of change effect.
		/// </summary>
		/// <returns>Inherited from IEnumerator.</returns>
	private IEnumerator ChangeWindFading()
	{
		// Whichever water is active fades out, and the inactive one is turned to the new wind and
		// fades in.
		MeshFilter trFadeOut = WaterA.gameObject.active ? WaterA : WaterB;
		MeshFilter trFadeIn  = WaterA.gameObject.active ? WaterB : WaterA;

		Mesh mFadeIn  = trFadeIn.mesh;
		Mesh mFadeOut = trFadeOut.mesh;
		
		SetWaterAngle(trFadeIn, GlobalGameData.Get().WindAngle);
		trFadeIn.transform.position = PlayerBoat.transform.position;
		trFadeIn.gameObject.SetActiveRecursively(true);
		// Both waters stay active during the fade; the old one is turned off at the end.
		trFadeOut.gameObject.SetActiveRecursively(true);
		
		float fRatio = 0.0f;

		while(fRatio < 1.0f)
		{
			// With FadeSpeed 0.1 the fade takes about 10 seconds. Mathf.Min caps the ratio at
			// exactly 1, so the loop ends on full MaxAlpha.
			fRatio = Mathf.Min(fRatio + FadeSpeed*Time.deltaTime, 1.0f);


			Color clrFadeIn = Color.white;
			clrFadeIn.a = Mathf.Lerp(0.0f, MaxAlpha, fRatio);

			Color clrFadeOut = Color.white;
			clrFadeOut.a = Mathf.Lerp(MaxAlpha, 0.0f, fRatio);

			// Every vertex gets the same color, so only the alpha of the whole mesh changes.
			for(int i=0; i != m_aFadeIn.Length; i++)
			{
				m_aFadeIn[i] = clrFadeIn;
				m_aFadeOut[i] = clrFadeOut;
			}

			mFadeIn.colors = m_aFadeIn;
			mFadeOut.colors = m_aFadeOut;

			yield return null;
		}

		trFadeOut.gameObject.SetActiveRecursively(false);
		m_changeWindEffect = null;
	}



}
