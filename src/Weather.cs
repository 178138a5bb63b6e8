/*
 * Sets up a level's look and keeps wind-driven particle emitters following the player's boat.
 * Start finds the GUI camera and the Boat, may override ambient light, then starts a coroutine
 * that waits a frame and applies the current level's clouds, fog, light, water materials, skybox
 * and rain. That coroutine then puts the wave and arrow emitters at the boat and loops forever
 * every 0.15 seconds, aiming both along the wind through SetEmitter and tinting the arrows by the
 * boat's sail angle.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A class responsible for generating weather effects.
/// </summary>
public class Weather : MonoBehaviour {
	public GameObject DefaultCameraRainPrefab;
	public GameObject DefaultBoatRainPrefab;

	public Color fogColor = Color.black; 
	public float fogDensity = 0.001f; 

	public DirectionalEmiitter WavesEmitter; 	
	public DirectionalEmiitter ArrowsEmitter; 	
	
	public Color RedColor = Color.red;
	public Color GreenColor = Color.green;
	public Color DefaultColor = Color.white;
	public float ArrowsColorSwitchSpeed = 5.0f;

	
	public GameObject Clouds;

	
	public Light SceneLight;
	public Renderer Water1;
	public Renderer Water2;

	public bool _OverrideAmbientLight = false;
	public Color _AmbientColorOverride = Color.gray;

	#region Members
	private float		m_fWindStrength = 0.0f;
	private float		m_fArrowsSpeed = 0.0f;
	private Transform 	m_ArrowsTransform = null;
	private Transform	m_WavesTransform;

	private SailboatBoat m_Boat;
	private Camera		m_Camera;	
	Transform 			m_BoatTransform = null;
	
	#endregion
	
	private bool m_LowEnd = false;


	void Start()
	{	
		if(GUISailboat.Instance != null)
			m_Camera = GUISailboat.Instance.camera;

		// A Boat must exist when Start runs, since its transform is read straight away and later
		// used by the emitter loop.
		m_Boat = (SailboatBoat)Util.FindObjectOfType(typeof(Boat)); 
		m_BoatTransform = m_Boat.transform;
		
		if(_OverrideAmbientLight)
			RenderSettings.ambientLight = _AmbientColorOverride;

			
		if(m_LowEnd)
		{
			Water w = Water1.GetComponent<Water>();
			w.m_TextureSize = 256;
		}
		
		StartCoroutine(InitializeWeather());
	}

	/// <summary>
	/// Initializes the data needed for generating weather.
	/// </summary>
	/// <returns>Inherited from IEnumerator.</returns>
	private IEnumerator InitializeWeather()
	{
		// Defers the level setup by one frame, so it runs after the Start calls of the current
		// frame.
		yield return null;

		SailboatLevel levelInfo = SailboatLevel.Current;
		if(levelInfo != null)
		{
			if(Clouds != null)
				if(levelInfo.ShowClouds)
					Clouds.SetActiveRecursively(true);
				else
					Clouds.SetActiveRecursively(false);

			
			// Fog is turned on only for foggy levels when not in low-end mode; the level's own
			// values replace this component's defaults only when the level asks for custom fog.
			if(levelInfo.IsFog && !m_LowEnd)
			{
				RenderSettings.fog = true;
				if(levelInfo.UseCustomFog)
				{
					RenderSettings.fogDensity = levelInfo.FogDensity;
					RenderSettings.fogColor = levelInfo.FogColor;			
				}
				else
				{
					RenderSettings.fogDensity = fogDensity;
					RenderSettings.fogColor = fogColor; 
				}
			}
			else
				RenderSettings.fog = false;

			if(SceneLight)
			{
				SceneLight.color = levelInfo.LightColor;
			}
			
			
			if(Water1)
			{
				// Renderer.material gives this renderer its own material instance, so the changes
				// below do not alter the shared asset.
				Material mat = Water1.renderer.material;
				mat.SetFloat("_WaveScale", levelInfo.WaveScale);
				if (mat.HasProperty("_WaterSpecularColor") == true)
				{
					mat.SetColor("_WaterSpecularColor", levelInfo.WaterSpecularColor );
					mat.SetFloat("_Shininess", levelInfo.WaterShininess);
				}
				
				
				if(levelInfo.WaterBump)
					mat.SetTexture("_BumpMap", levelInfo.WaterBump);
				
				if(levelInfo.Fresnel)
					mat.SetTexture("_Fresnel", levelInfo.Fresnel);
			}

			if(Water2)
			{
				Material mat = Water2.renderer.material;
				if(levelInfo.WaterBump)
					mat.SetTexture("_BumpMap", levelInfo.WaterBump);
			}
						
			if(levelInfo.SkyBoxMaterial)
			{
				// The skybox is set both on the main camera's Skybox component, if it has one, and
				// in RenderSettings.
				Skybox current_sky_box = Camera.main.GetComponent<Skybox>();
				if(current_sky_box)
				{
					current_sky_box.material = levelInfo.SkyBoxMaterial;
				}
				RenderSettings.skybox = levelInfo.SkyBoxMaterial;
			}


			if(levelInfo.IsRain)
			{
				GameObject boatRain = levelInfo.CustomBoatRainPrefab != null ? levelInfo.CustomBoatRainPrefab : DefaultBoatRainPrefab;
				GameObject cameraRain = levelInfo.CustomCameraRainPrefab != null ? levelInfo.CustomCameraRainPrefab : DefaultCameraRainPrefab;
				
				if(boatRain != null && m_BoatTransform != null)
				{
					// The prefab's own position acts as an offset from the boat, and parenting the
					// instance keeps the rain moving with it; the camera rain below works the same
					// way.
					Vector3 position = boatRain.transform.position + m_BoatTransform.gameObject.transform.position;
					Quaternion rotation = boatRain.transform.rotation;
					GameObject rainInstance = Instantiate(boatRain, position, rotation) as GameObject;
					rainInstance.transform.parent = m_BoatTransform.gameObject.transform;
				}
				
				if(cameraRain != null && m_Camera != null)
				{
					Vector3 position = cameraRain.transform.position + m_Camera.gameObject.transform.position;
					Quaternion rotation = cameraRain.transform.rotation;
					GameObject rainInstance = Instantiate(cameraRain, position, rotation) as GameObject;
					rainInstance.transform.parent = m_Camera.gameObject.transform;
				}
			}
		}
		
		if(WavesEmitter != null)
		{
			WavesEmitter.transform.position = m_BoatTransform.transform.position;
			// The speed is the magnitude of the velocity set on the emitter beforehand; it is read
			// once here and reused by every SetEmitter call, and a zero speed makes SetEmitter
			// skip this emitter.
			m_fWindStrength = WavesEmitter.Emiter.worldVelocity.magnitude;
			m_WavesTransform = WavesEmitter.Emiter.transform;
		}
		
		SailboatLevelInfo info =  GlobalGameData.Get().LevelInfo;
		if(ArrowsEmitter != null)
		{
			m_ArrowsTransform = ArrowsEmitter.transform;
			// Arrows stay active only if the level asks for any of the three arrow kinds;
			// otherwise they are deactivated and their speed stays zero, so SetEmitter leaves them
			// alone.
			if(info.ShowArrows || info.ShowRedArrows || info.ShowGreenArrows)
			{
				ArrowsEmitter.gameObject.SetActiveRecursively(true);
				ArrowsEmitter.transform.position = m_BoatTransform.transform.position;
				m_fArrowsSpeed = ArrowsEmitter.Emiter.worldVelocity.magnitude;
			}
			else
				ArrowsEmitter.gameObject.SetActiveRecursively(false);
		}


		if(m_BoatTransform != null)
			m_Boat = m_BoatTransform.GetComponent<SailboatBoat>();


		bool bEmit = false;

		while(true)
		{

			SetEmitter(ArrowsEmitter, m_ArrowsTransform, m_fArrowsSpeed);
			SetEmitter(WavesEmitter, m_WavesTransform, m_fWindStrength);

			if(m_Boat != null && ArrowsEmitter != null)
			{
				// With plain arrows shown, the tint eases toward red in a dead angle, green at an
				// optimal angle, else the default colour; without them, arrows emit only in
				// whichever red or green state the level enables.
				if(info.ShowArrows)
				{
					
					Color destinationColor = DefaultColor;

					if(m_Boat.IsInDeadAngle && info.ShowRedArrows)
						destinationColor = RedColor;
					else if(m_Boat.IsOptimalSailAngle && info.ShowGreenArrows)
						destinationColor = GreenColor;

					ArrowsEmitter.emitt = true;
					// Each step moves the colour toward the target by ArrowsColorSwitchSpeed times
					// the frame delta, e.g. 5 × 0.02 = 0.1 of the remaining gap.
					ArrowsEmitter.color = Color.Lerp(ArrowsEmitter.color, destinationColor, (ArrowsColorSwitchSpeed)*Time.deltaTime);
				}
				else if(m_Boat.IsInDeadAngle && info.ShowRedArrows)
				{
					ArrowsEmitter.emitt = true;
					ArrowsEmitter.color = Color.Lerp(ArrowsEmitter.color, RedColor, (ArrowsColorSwitchSpeed)*Time.deltaTime);
				}
				else if(m_Boat.IsOptimalSailAngle && info.ShowGreenArrows)
				{
					ArrowsEmitter.emitt = true;
					ArrowsEmitter.color = Color.Lerp(ArrowsEmitter.color, GreenColor, (ArrowsColorSwitchSpeed)*Time.deltaTime);
				}
				else
				{
					ArrowsEmitter.emitt = false;
				}
			}

			yield return new WaitForSeconds(0.15f);
			// Wave emission is switched on only after the first 0.15-second wait, once SetEmitter
			// has already aimed the emitter, and bEmit keeps this from repeating.
			if(bEmit == false && WavesEmitter != null)
			{
				bEmit = true;
				WavesEmitter.emitt = true;
			}
		}
	}

	/// <summary>
	/// Meant to change the color of the emiter material. Currently does nothing.
	/// </summary>
	private void ChangeColor(Material emiterMaterial, Color destinationColor, float ratio)
	{
		
	}

	/// <summary>
	/// Changes emiter properties if speed is greater than 0.
	/// </summary>
	/// <param name="emitter">Reference to the DirectionalEmiter.</param>
	/// <param name="emitterTransform">Transform moved along with the boat.</param>
	/// <param name="speed">Emitter speed.</param>
	private void SetEmitter(DirectionalEmiitter emitter, Transform emitterTransform, float speed)
	{
		if(speed > 0.0f && emitter != null)
		{
			Vector3 targetDirection = GlobalGameData.Get().WindNormal*speed; //target direction for waves
			// Half the gap between boat and emitter, measured before the emitter is snapped to the
			// boat, is subtracted from the wind velocity; e.g. wind (1,0,0), speed 2 and a boat 1
			// unit ahead in x give a world velocity of (1.5,0,0).
			Vector3 boatVector		= (m_BoatTransform.position - emitterTransform.position) *0.5f;
			
			emitterTransform.position = m_BoatTransform.position;
			emitter.Direction = targetDirection;
			emitter.Emiter.worldVelocity = targetDirection - boatVector;
		}
	}
}
