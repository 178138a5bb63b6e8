/*
 * Keeps a drifting object in motion. Awake collects three named animation clips and Start plays a
 * random one. Each frame, Update turns the transform about its vertical axis in spells of random
 * length and direction, and picks a new random clip once the current one has run past its length.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[RequireComponent(typeof(Animation))]
[AddComponentMenu("Scripts/Levels/SailboatDriftCorpse")]
public class SailboatDriftCorpse : AnimateWhenVisible
{
	public float RotateSpeed;
	
	AnimationState m_DriftWithHands;
	AnimationState m_DriftNoHands;
	AnimationState m_Wave;
	AnimationState[] m_Animations;
	AnimationState m_CurrentAnim;
	
	float m_fRotateLength, m_fRotateTime;
	
	Transform m_COTransform;
	
	#region Behaviour stuff
	
	public override void Awake()
	{
		base.Awake();
		
		m_DriftWithHands = animation["withhands"];
		m_DriftNoHands = animation["nohands"];
		m_Wave = animation["wave"];
		
		m_Animations = new AnimationState[3];
		m_Animations[0] = m_DriftWithHands;
		m_Animations[1] = m_DriftNoHands;
		m_Animations[2] = m_Wave;
		
		m_COTransform = transform;
	}
	
	public void Start()
	{
		SwitchAnimation();
	}
	
	void Update()
	{
		// Both values start at zero, so the first frame always opens a new spell.
		if (m_fRotateTime >= Mathf.Abs(m_fRotateLength))
		{
			// The sign gives the turn direction and the absolute value gives the spell's length in
			// seconds; e.g. Random.value 0.3 gives -4, so four seconds of negative turning.
			m_fRotateLength = (Random.value - 0.5f) * 20f;
			m_fRotateTime = 0f;
		}
		m_fRotateTime += Time.deltaTime;
		
		if (m_fRotateLength < 0f)
		{
			m_COTransform.Rotate(0f, -RotateSpeed * Time.deltaTime, 0f);
		}
		else
		{
			m_COTransform.Rotate(0f, RotateSpeed * Time.deltaTime, 0f);
		}
		
		if (m_CurrentAnim.time > m_CurrentAnim.length)
		{
			SwitchAnimation();
		}
	}
	
	void SwitchAnimation()
	{
		// The same clip can be picked again; StopAll restarts it from the beginning.
		m_CurrentAnim = m_Animations[Random.Range(0, m_Animations.Length)];
		
		animation.Play(m_CurrentAnim.name, PlayMode.StopAll);
	}
	
	#endregion
}
