using UnityEngine;

/// <summary>
/// Runs the object's animation only while its renderer is on screen, so that nothing unseen is
/// animated.
/// </summary>
public class AnimateWhenVisible : MonoBehaviour
{
	Animation m_Animation;
	
	/// <summary>
	/// Caches the animation and stops it until the object is first seen.
	/// </summary>
	public virtual void Awake()
	{
		m_Animation = animation;
		if (m_Animation != null)
		{
			m_Animation.enabled = false;
		}
	}
	
	void OnBecameVisible()
	{
		if (m_Animation != null)
		{
			m_Animation.enabled = true;
		}
	}
	
	void OnBecameInvisible()
	{
		if (m_Animation != null)
		{
			m_Animation.enabled = false;
		}
	}
}
