using UnityEngine;

/// <summary>
/// A body that its script moves by setting the transform directly rather than through forces. Its
/// rigidbody, if any, is kinematic, so that it still meets triggers and colliders.
/// </summary>
public class ManualRigidbody : MonoBehaviour
{
	Transform m_Transform;
	Rigidbody m_Rigidbody;
	float m_fDeltaTime;
	
	/// <summary>
	/// The object's transform, cached in Awake.
	/// </summary>
	public Transform Transform
	{
		get { return m_Transform; }
	}
	
	/// <summary>
	/// The object's rigidbody, cached in Awake; null if it has none.
	/// </summary>
	public Rigidbody Rigidbody
	{
		get { return m_Rigidbody; }
	}
	
	/// <summary>
	/// The time step of the current move, set by the subclass each frame.
	/// </summary>
	public float DeltaTime
	{
		get { return m_fDeltaTime; }
		set { m_fDeltaTime = value; }
	}
	
	public virtual void Awake()
	{
		m_Transform = transform;
		m_Rigidbody = rigidbody;
		if (m_Rigidbody != null)
		{
			m_Rigidbody.isKinematic = true;
		}
	}
}
