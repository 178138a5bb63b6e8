/*
 * Shows a checkpoint message on Dialog each time the current level moves on to another checkpoint.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatCheckpointNotify")]
public class SailboatCheckpointNotify : MonoBehaviour 
{
	public GUIDialog3DScript Dialog;
	
	public bool AlwaysVisible = false;
	
	SailboatLevel level = null;
	int checkpointNo = -1;

	public void Start() 
	{
		level = SailboatLevel.Current;
		Dialog.Close();
	}
	
	public void Update ()
	{
		if (checkpointNo != level.CurrentCheckpointNo)
		{		
			int cp = checkpointNo;
			checkpointNo = level.CurrentCheckpointNo;
			
			// Uses the previous number. With CheckpointsCount 5, cp values 0 to 3 pass and the
			// label gets cp and 3. The starting -1 only records the first number without showing
			// anything.
			if (cp >= 0 && cp < level.CheckpointsCount - 1)
			{
				Dialog.FormatLabel("TextCheckpoint", cp, level.CheckpointsCount - 2);
				if (!AlwaysVisible)
				{
					// Without AlwaysVisible, checkpoint 0 gets its label but is not shown.
					if (cp>0)
					{
						Dialog.Close();
						Dialog.Show();
						Dialog.Anim.enabled = false;
						Dialog.Anim.enabled = true;
					}
				}
				else
				{
					if (!Dialog.gameObject.active)
					{
						Dialog.Show();
					}
				}
			}
		}
	}
}
