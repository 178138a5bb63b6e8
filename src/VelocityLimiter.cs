/*
 * Limits a Rigidbody's speed by comparing squared speeds. Above DragStartVelocity, drag blends
 * from its original value toward MaxDrag and reaches it at DragMaxVelocity. Above MaxVelocity,
 * velocity is scaled back to MaxVelocity in the same direction. At or below the start speed, the
 * original drag is restored.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class VelocityLimiter : MonoBehaviour
{
	public float MaxVelocity;
	public float DragStartVelocity;
	public float DragMaxVelocity;
	public float MaxDrag = 1f;

	private Rigidbody m_Rigidbody;
	private float m_fSqrMaxVelocity;
	private float m_fSqrDragStartVelocity;
	private float m_fSqrDragMaxVelocity;

	private float m_fOriginalDrag;

	private float m_fSqrDragRange;

	/// <summary>
	/// Call this after changing the public limits. It also reads the current drag as the original,
	/// so call it while no ramped drag is applied.
	/// </summary>
	public void RefreshCache()
	{
		m_fOriginalDrag = m_Rigidbody.drag;
		m_fSqrMaxVelocity = MaxVelocity*MaxVelocity;
		m_fSqrDragMaxVelocity = DragMaxVelocity * DragMaxVelocity;
		m_fSqrDragStartVelocity = DragStartVelocity*DragStartVelocity;

		m_fSqrDragRange = m_fSqrDragMaxVelocity - m_fSqrDragStartVelocity;
	}

	public void Awake()
	{
		m_Rigidbody = rigidbody;
		RefreshCache();
	}

	public void FixedUpdate()
	{
		Vector3 velocity = m_Rigidbody.velocity;
		float vsqr = velocity.sqrMagnitude;

		if(vsqr > m_fSqrDragStartVelocity)
		{
			// The blend runs over squared speeds: with start 5 and max 10, a speed of 8 gives t =
			// (64-25)/(100-25) = 0.52.
			float t = Mathf.Clamp01( (vsqr-m_fSqrDragStartVelocity)/m_fSqrDragRange );

			m_Rigidbody.drag = Mathf.Lerp(m_fOriginalDrag,MaxDrag,t);
			if(vsqr > m_fSqrMaxVelocity)
			{
				m_Rigidbody.velocity = velocity.normalized*MaxVelocity;
			}
		}
		else
		{
			m_Rigidbody.drag = m_fOriginalDrag;
		}
	}
}
