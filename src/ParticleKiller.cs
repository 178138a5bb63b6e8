using UnityEngine;

/// <summary>
/// Destroys its object a while after it is enabled, e.g. a one-shot explosion once its particles
/// have died out.
/// </summary>
public class ParticleKiller : MonoBehaviour
{
	/// <summary>
	/// Seconds the object lives after it is enabled.
	/// </summary>
	public float LifeTime = 5;
	
	/// <summary>
	/// Seconds left to live; subclasses may extend it.
	/// </summary>
	protected float time;
	
	public virtual void OnEnable()
	{
		time = LifeTime;
	}
	
	public virtual void Update()
	{
		time -= Time.deltaTime;
		if (time <= 0)
		{
			Destroy(gameObject);
		}
	}
	
	public virtual void OnDestroy()
	{
	}
}
