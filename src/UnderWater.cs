/*
 * Switches fog and particles as a collider passes through this trigger volume. On entry it applies
 * underwater fog, turns on the caustic emitter and bursts ParticleZanurzenia. On exit it restores
 * air fog, turns the caustics off and bursts ParticleWynurzenia. Colliders that carry a
 * StarCheckpoint are ignored.
 */
using UnityEngine;

public class UnderWater : MonoBehaviour
{
	public Color AirFogColor;
	public float AirFogDensity;
	public Color UnderWaterFogColor;
	public float UnderWaterFogDensity;

	public ParticleEmitter ParticleZanurzenia;
	public ParticleEmitter ParticleWynurzenia;
	public ParticleEmitter ParticleUnderWaterCaustic;

	/// <summary>
	/// Starts in the air state with every emitter stopped.
	/// </summary>
	void Start () {
		ParticleZanurzenia.emit = false;
		ParticleWynurzenia.emit = false;
		ParticleUnderWaterCaustic.emit = false;
		setAirFog ();
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.GetComponent<StarCheckpoint> () == null) {
			setUnderWaterFog ();
			ParticleUnderWaterCaustic.emit = true;
			ParticleUnderWaterCaustic.gameObject.active = true;
			ParticleZanurzenia.Emit (100);
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.GetComponent<StarCheckpoint> () == null) {
			setAirFog ();
			ParticleUnderWaterCaustic.emit = false;
			ParticleUnderWaterCaustic.gameObject.active = false;
			ParticleWynurzenia.Emit (100);
		}
	}

	/// <summary>
	/// The context menu entry lets air fog be applied from the inspector.
	/// </summary>
	[ContextMenu("TETS")]
	void setAirFog ()
	{
		RenderSettings.fog = true;
		RenderSettings.fogDensity = AirFogDensity;
		RenderSettings.fogColor = AirFogColor;
		Shader.SetGlobalColor ("FogColor", AirFogColor);
		Shader.SetGlobalFloat ("FogDensity", AirFogDensity);
		Camera.main.backgroundColor = AirFogColor;
	}

	void setUnderWaterFog ()
	{
		// Underwater fog goes to the shader globals; air fog writes them back and sets RenderSettings.
		// Both set the main camera's background to match.
		Shader.SetGlobalColor ("FogColor", UnderWaterFogColor);
		Shader.SetGlobalFloat ("FogDensity", UnderWaterFogDensity);
		Camera.main.backgroundColor = UnderWaterFogColor;
	}
}
