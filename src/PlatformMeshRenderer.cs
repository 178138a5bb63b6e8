using UnityEngine;

/// <summary>
/// Sits beside a mesh renderer and tells whether it is on screen, from the visibility messages
/// that the renderer's object gets.
/// </summary>
public class PlatformMeshRenderer : MonoBehaviour
{
	bool m_bVisible;
	
	/// <summary>
	/// True while any camera sees the renderer; false until it is first seen.
	/// </summary>
	public bool isVisible
	{
		get { return m_bVisible; }
	}
	
	void OnBecameVisible()
	{
		m_bVisible = true;
	}
	
	void OnBecameInvisible()
	{
		m_bVisible = false;
	}
}
