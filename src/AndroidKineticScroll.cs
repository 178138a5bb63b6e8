using UnityEngine;

/// <summary>
/// Sets the scroll sensitivity of the attached KineticScrollBase.
/// </summary>
public class AndroidKineticScroll : MonoBehaviour 
{
	
	public float _Sensivity = 500.0f; /// Scroll sensitivity.
	
	private void Awake()
	{
		print("Jestem w !!!!!!!!!!!!!! " + name);
		
		// This needs a KineticScrollBase on the same object.
		this.GetComponent<KineticScrollBase>().Sensetivity = _Sensivity;
		
	}
}
