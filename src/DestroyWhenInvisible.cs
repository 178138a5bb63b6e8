/*
 * Destroys its game object once Unity reports that no camera renders it.
 */
using UnityEngine;


[AddComponentMenu("Util/Destroy when Invisible")]
public class DestroyWhenInvisible : MonoBehaviour {

	void OnBecameInvisible () {
		Destroy (gameObject);
	}
}
