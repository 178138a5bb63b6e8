/*
 * Draws the screen DPI as a GUI label in OnGUI; FindSail keeps the last MeshRenderer named "Sail"
 * found under _Boat.
 */
using UnityEngine;

public class OptionsTest : MonoBehaviour {

	public Camera _GuiCamera;

	public MeshRenderer _VignettePlane;

	public GameObject _Boat;

	private MeshRenderer _Sail;
	private Water _WaterScript;
	private MeshRenderer _WaterMesh;

	void FindSail(){
		foreach (MeshRenderer meshRenderer in _Boat.GetComponentsInChildren<MeshRenderer>()){
			if (meshRenderer.name == "Sail"){
				_Sail = meshRenderer;
				print("foud sail");
			}

		}
	}

	void OnGUI() {
		GUI.Label(new Rect(8,100,100,64),""+Screen.dpi);
	}
}
