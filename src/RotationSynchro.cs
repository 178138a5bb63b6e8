using UnityEngine;

public class RotationSynchro : MonoBehaviour {

    public Transform _Source;
	public Transform _Target;

    
	
	// Update is called once per frame
	void LateUpdate () {
		// Copied in LateUpdate so the target picks up the source's rotation after this frame's
		// Update calls.
		_Target.rotation = _Source.rotation;
	}
}
