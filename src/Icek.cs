/*
 * Turns this object every frame to face along the wind direction.
 */
using UnityEngine;

public class Icek : MonoBehaviour {
	void Start () {
	}
	void Update () {
		Vector3 wind =  GlobalGameData.Get().WindNormal;
		transform.LookAt(transform.position + wind * 8.0f) ;
	}
}
