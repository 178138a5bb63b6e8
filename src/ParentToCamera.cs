/*
 * Reparents this object under the main camera when it starts.
 */
using UnityEngine;

public class ParentToCamera : MonoBehaviour {
	void Start(){
		transform.parent = Camera.main.transform;
	}	
}
