using UnityEngine;


[ExecuteInEditMode]
public class DirectionalEmiitter : MonoBehaviour
{
	
	public bool emitt;
	public Color color;
	
	public ParticleEmitter Emiter;

	public Vector3 Ellipsoid; // rozmiar obszaru emisji
	
	public Vector3 Direction;

	float timer;
	
	public float ang;
	
	void Start()
	{
		timer = 1;
	}
	
	void Update()
	{
		timer -= Time.deltaTime;
		if (timer < 0)
		{
			// The signed yaw of Direction from +Z, with a negative Cross y giving a negative
			// angle. Example: direction -X gives -90, so ang = 270.
			float angle = Vector3.Angle(Vector3.forward, Direction);
			angle = Vector3.Cross(Vector3.forward, Direction).y < 0 ? -angle : angle;
			
			ang = 180 - angle;
		
			Vector3 position = transform.position + Vector3.Scale(Random.insideUnitSphere, Ellipsoid);
			float size = Random.Range(Emiter.minSize, Emiter.maxSize);
			float energy = Random.Range(Emiter.minEnergy, Emiter.maxEnergy);
			// The next emission waits 1/rate seconds. Example: a rate of 4 gives 0.25 s. A zero
			// rate makes the wait infinite.
			timer = 1/Random.Range(Emiter.minEmission, Emiter.maxEmission);

			if (emitt)
			{
				// In edit mode the instance material would leak a copy into the scene, so the
				// colour is set only while playing.
				if (Application.isPlaying)
					Emiter.renderer.material.color = color;
				// The 45 degree offset is added to the computed angle as the particle's rotation.
				Emiter.Emit(position, Emiter.worldVelocity, size, energy, color, ang + 45 , 0);
			}
		}
	}
}
