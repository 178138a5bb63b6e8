/*
 * Makes a buoy wobble after a boat hits it. A collision with a "Boat"-tagged collider starts a
 * coroutine, which each frame tilts and lowers the "#MeshTransform" child based on how far the
 * body has drifted from the position recorded in Start. The coroutine ends when the rigidbody
 * sleeps; it then resets the child's position and clears the handle so that a later hit can start
 * it again.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Levels/SailboatBouyPhysics")]
public class SailboatBouyPhysics : MonoBehaviour
{
    public float ReturnForce;
    public float DistanceRotationFactor;
    public float DistanceDisplacementFactor;

    Vector3 m_vAnchor;
    Transform m_Transform;
    Transform m_MeshTransform;
    Rigidbody m_Rigidbody;
    Coroutine m_CollisionCoroutine;

    public Transform MeshTransform
    {
        get
        {
            if ( m_MeshTransform == null )
            {
                m_MeshTransform = transform.FindChild("#MeshTransform");
            }

            return m_MeshTransform;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // The null check keeps a single coroutine running no matter how many hits occur.
        if ( collision.collider.CompareTag("Boat") && m_CollisionCoroutine == null )
        {
            m_CollisionCoroutine = StartCoroutine(GetCollisionCoroutine());
        }
    }

    void Start()
    {
        m_Rigidbody = rigidbody;
        m_Rigidbody.centerOfMass = Vector3.zero;

        m_vAnchor = transform.position;
        m_Transform = transform;
    }

    System.Collections.IEnumerator GetCollisionCoroutine()
    {
        while ( true )
        {
            Vector3 vDisplacement = m_Transform.position - m_vAnchor;

            if ( m_Rigidbody.IsSleeping() )
            {
                break;
            }

            float fDistance = Vector3.Distance( m_Transform.position, m_vAnchor );

            // The tilt grows with drift; 2 units of drift with a factor of 10 gives 20 degrees
            // about X.
            float fRotation = fDistance * DistanceRotationFactor;
            float fYAngle = Vector3.Angle( m_Transform.forward, vDisplacement );
            // Vector3.Angle is unsigned, so the sign of the cross product's y component sets the
            // turn direction about the vertical axis.
            if ( Vector3.Cross( m_Transform.forward, vDisplacement ).y < 0 )
                fYAngle = -fYAngle;

            Quaternion rot = Quaternion.Euler( fRotation, fYAngle, 0f );
            MeshTransform.localRotation = rot;
            MeshTransform.localPosition = Vector3.down * DistanceDisplacementFactor;
            yield return null;
        }

        MeshTransform.localPosition = Vector3.zero;
        m_CollisionCoroutine = null;
    }
}
