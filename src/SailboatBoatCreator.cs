/*
 * Editor helper: its context menu removes every clip from each child Animation, clears the default
 * clip, and adds ClipLeft and ClipRight under their own names.
 */
using System.Collections.Generic;
using UnityEngine;

public class SailboatBoatCreator : MonoBehaviour
{
	public AnimationClip ClipLeft;
	public AnimationClip ClipRight;
	
	
	[ContextMenu("Set animations")]
	public void SetAnimations()
	{
		foreach (Animation anim in transform.GetComponentsInChildren<Animation>())
		{
			// The states are copied into a list first, so clips are not removed while the
			// Animation is being enumerated.
			List<AnimationState> states = new List<AnimationState>();
			foreach (AnimationState state in anim)
			{
				states.Add(state);
			}
			foreach (AnimationState state in states)
			{
				anim.RemoveClip(state.name);
			}
			anim.clip = null;
			
			anim.AddClip(ClipLeft, ClipLeft.name);
			anim.AddClip(ClipRight, ClipRight.name);
		}
	}
}
