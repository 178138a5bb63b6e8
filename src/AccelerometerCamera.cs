/*
 * Each frame, turns the Plane's pitch by the device's x tilt and its yaw by its y tilt.
 */
using UnityEngine;

public class AccelerometerCamera : MonoBehaviour {
	public Plane Plane;
	public float DampingInv = 21;
	
	public float YawRatio = 1;
	public float PitchRatio = 1;
	public float RollRatio = 1.5f;
	
	void Update () {
		Plane.Pitch -= -(Input.acceleration.x + 0.5f) * 2 * PitchRatio; 
		Plane.Yaw += -Input.acceleration.y * 2 * YawRatio; 
	}
}
