using UnityEngine;


[ExecuteInEditMode]
public class ParticleDirectionRotator : TextureMatrixRotator
{
	public ParticleEmitter Emitter;
	
	Vector3 m_vDirection = Vector3.forward;
	
	/// <summary>
	/// Gets or sets the direction in which particle will be shot.
	/// </summary>
	/// <value>The direction.</value>
	public Vector3 Direction
	{
		get
		{
			return m_vDirection;
		}
		set
		{
			m_vDirection = value;
			// The yaw from +Z is signed by the side given by the cross product, then passed to the
			// base Rotation.
			float angle = Vector3.Angle(Vector3.forward, value);
			angle = Vector3.Cross(Vector3.forward, value).y < 0 ? -angle : angle;
	
			Rotation = angle;
		}
	}
	
	// domyslne referencje do emitera i renderera
	void Reset()
	{
		// The component defaults take the emitter and renderer from the same GameObject when added
		// or reset.
		Emitter = particleEmitter;
		MaterialSource = renderer;
	}
}
