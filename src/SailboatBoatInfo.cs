/*
 * Per-model boat settings read by SailboatBoat.SetBoatInfo. Speed, Acceleration and Steering are
 * combined with skill and normalised by 100; Mass and the drags go to the Rigidbody, and the
 * rotate values go to the physics child.
 */
using UnityEngine;

[AddComponentMenu("Scripts/BOAT/SailboatBoatInfo")]
public class SailboatBoatInfo : MonoBehaviour
{
	public string Name = string.Empty;
	public GameObject HullPrefab;
	public GameObject MenuHullPrefab;
	public int XPRequired;
	public float Mass = 100;
	public float Speed = 20;
	public float Acceleration = 1;
	public float Steering = 1;
	public float Drag = 0.8f;
	public float AngDrag = 1;
	public bool ShowInMenu = true;
	
	public SailboatBoatType Type;
    public float SlowRotateSpeed = 0.5f;
    public float FastRotateSpeed = 1.0f;
    public float FastSpeedValue = 8.0f;
}
