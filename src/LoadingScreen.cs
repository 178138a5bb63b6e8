/*
 * Shows a loading overlay whose child GUICtrlAnim animations play forward to cover the scene, or
 * reversed to reveal it, and then calls a callback after WaitTime seconds.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Util/LoadingScreen")]
public class LoadingScreen : MonoBehaviour {
	public float WaitTime;
	
	TextMesh m_TextMesh;
	
	
	public void FadeOut(NoArgsMethod del){
		// zastopuj coroutine
		foreach (MonoBehaviour mb in FindObjectsOfType (typeof(MonoBehaviour)))
			mb.StopAllCoroutines(); 
		// zastopuj inputy
		PlatformInput.IsEnabled = false;
		// zrób aktywnym i zapal animacje
		gameObject.SetActiveRecursively (true);
		// Coroutines on every MonoBehaviour, this one included, were stopped above, before this
		// fade starts.
		StartCoroutine (FadeOutCoroutine (del, false, 0.0f));
	}
	
	public void SetLoadingText(string loadingText){
		if (m_TextMesh != null){
			m_TextMesh.text = loadingText; 
		}
	}
	
	public void FadeIn(NoArgsMethod del){
		PlatformInput.IsEnabled = false;
		gameObject.SetActiveRecursively (true);
		StartCoroutine (FadeOutCoroutine (del,true,0.2f));
		// Input comes back at once: the coroutine pauses at its 0.2 s delay, so this line runs
		// before any animation starts.
		PlatformInput.IsEnabled = true; 
	}
	
	public IEnumerator FadeOutCoroutine(NoArgsMethod del, bool bRevert, float fDealy)
	{
		if (fDealy > 0.0f){
			yield return new WaitForSeconds(fDealy);
		}
		foreach (GUICtrlAnim anim in transform.GetComponentsInChildren<GUICtrlAnim>())
		{
			if(bRevert){
				// Toggles the flag, so each reverted run flips whatever direction the animation
				// had last.
				anim.Revert = !(anim.Revert);
			}
			anim.enabled = true;
		}
		yield return new WaitForSeconds(WaitTime);
		if (del != null){
			del();
		}
	}
	
	void Start(){
		Transform loadingText = transform.FindChild ("LoadingText");
		if (loadingText != null) {
				m_TextMesh = loadingText.GetComponent<TextMesh>(); 
		}
		
		SetLoadingText (SailboatPrefs.LoadingScreenText); 
	}
		
}
