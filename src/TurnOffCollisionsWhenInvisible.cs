using UnityEngine;

// turn rigidbody off if object is not visible to save performance.
public class TurnOffCollisionsWhenInvisible : MonoBehaviour {
	
	private Rigidbody m_RigidBody;
	
	void Start() {
		m_RigidBody = rigidbody;
	}
	
	void OnBecameVisible() {
		m_RigidBody.isKinematic = false;
	}
	
	/// <summary>
	/// Kinematic bodies stop reacting to physics while the object is off screen.
	/// </summary>
	void OnBecameInvisible() {
		print(name + " became invisible");
		m_RigidBody.isKinematic = true;
	}
	
}
