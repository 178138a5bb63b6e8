/*
 * Copies TheLight's color onto every material of each renderer in Items, and copies it again
 * whenever the light's color differs from the last copy.
 */
using UnityEngine;

public class MaterialLightColor : MonoBehaviour {

	public Light TheLight;
	public Renderer[] Items;
	
	Color set_color;
	
	// Use this for initialization
	void Start () {
		Change();
	}
	
	// Update is called once per frame
	void Update () {
		if (TheLight.color != set_color) {
			Change();
		}
	}
	
	public void Change(){
		set_color = TheLight.color;
		for(int i = 0; i != Items.Length; i ++) {
			for(int j = 0; j != Items[i].renderer.materials.Length; j++) {
				Items[i].renderer.materials[j].color = TheLight.color;
			}
		}
	}

}
