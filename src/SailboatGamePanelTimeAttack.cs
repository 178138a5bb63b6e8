/*
 * Time-attack HUD that compares the player against a recorded ghost run and shows the medal the
 * running time currently earns. Start reads the ghost's per-checkpoint times and marks the ghost
 * valid when there is at least one. It hides the gap text when there is no valid ghost or
 * checkpoint order does not matter, and finds the player's lap counter. Refresh writes the signed
 * gap at each checkpoint change and animates the medal sprite when it changes. At the finish line
 * the final time is compared with the level's best time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatGamePanelTimeAttack")]
class SailboatGamePanelTimeAttack
	: SailboatGamePanel
{
	#region unity API

	public override void
	Awake()
	{
		base.Awake();
		
		MainLoop.EventFinishLine += EvGameFinished;
	}

	private void
	OnDestroy()
	{
		MainLoop.EventFinishLine -= EvGameFinished;
	}

	protected override void
	EvGameFinished(float theTime, SailboatLevelInfo coLevelInfo)
	{
		base.EvGameFinished(theTime, coLevelInfo);

		if(m_bGhostValid)
		{
			if(coLevelInfo.BestTime > 0)
			{
				// A positive difference means the best time was beaten and gets a minus sign. For
				// example, best 62 s and finish 60 s gives minus 2 s, while finish 65 s gives plus
				// 3 s. A best time of 0 or less clears the text instead.
				var difference = coLevelInfo.BestTime - theTime;

				if(difference > 0)
				{
					GhostTime.text = "-" + GlobalGameData.FormatTime(difference);
				}
				else
				{
					GhostTime.text = "+" + GlobalGameData.FormatTime(-difference);
				}
			}
			else
			{
				GhostTime.text = string.Empty;
			}
		}
	}

	#endregion
	
	#region protected

	protected override void
	Refresh(float deltaTime)
	{
		if(m_bGhostValid == true && m_PlayerLapCounter.CheckpointChanged == true)
		{
			int currentCheckpointIndex = m_PlayerLapCounter.CurrentCheckpoint;

			// A negative checkpoint index is read as the first checkpoint. Indexes beyond the
			// ghost's list clear the text.
			if(currentCheckpointIndex < 0)
			{
				currentCheckpointIndex  = 0;
			}

			if(currentCheckpointIndex < m_lCheckpointsTimes.Count)
			{
				var difference = m_lCheckpointsTimes[currentCheckpointIndex] - m_PlayerLapCounter.CurrentCheckpointTime;
				
				if(difference > 0)
				{
					GhostTime.text = "-" + GlobalGameData.FormatTime(difference);
				}
				else
				{
					GhostTime.text = "+" + GlobalGameData.FormatTime(-difference);
				}
			}
			else
			{
				GhostTime.text = string.Empty;
			}
		}

		Medal medalNew = m_LevelInfo.GetMedal(Time);
		
		// At zero elapsed time Gold is forced, whatever GetMedal returns.
		if (Time == 0) {
	        			medalNew = Medal.Gold;
		}
		
		if (medalNew != m_CurrentMedal)
		{
			print("Zmiana medalu");
			
			Vector2 uvStart = new Vector2();
			Vector2 uvEnd = new Vector2();
			
			m_Data.GetMedalUV(medalNew, out uvStart, out uvEnd);
			
			m_CurrentMedal = medalNew;
			
			// Disabling and re-enabling with Revert set restarts the sprite backwards. The
			// callback then loads the new medal's UVs and plays it forward.
			SpriteMedal.enabled = false;
			SpriteMedal.Revert = true;
			SpriteMedal.enabled = true;
			
			StartCoroutine(
				SpriteMedal.WaitUntilFinished(
					delegate(GUICtrlAnim anim)
			{
				anim.enabled = false;
				
				anim.SendMessage("SetUvStart", uvStart);
				anim.SendMessage("SetUvEnd", uvEnd);
				anim.SendMessage("RefreshUV");
				
				anim.Revert = false;
				anim.enabled = true;
			}
					));
		}
	}

	#endregion
	
	#region public API

	public GUICtrlAnim SpriteMedal;
	public TextMesh GhostTime;

	#endregion

	#region private

	List<float> m_lCheckpointsTimes;
	SailboatLapCounter m_PlayerLapCounter;
	bool m_bGhostValid = false;
	Medal m_CurrentMedal = Medal.Gold;
	
	#endregion

	#region unity ctors

	public override void
	Start()
	{
		base.Start();

		var ghost = GameObject.FindObjectOfType(typeof(SailboatGhostPlayer)) as SailboatGhostPlayer;
		if(ghost != null)
		{
			m_lCheckpointsTimes = ghost.Ghost.Data.checkpointsTimes;

			if(m_lCheckpointsTimes != null && m_lCheckpointsTimes.Count > 0)
			{
				m_bGhostValid = true;
			}
		}

		// Only the renderer is hidden, so the text is still written by Refresh and the finish
		// handler.
		if(GhostTime != null && (m_bGhostValid == false || SailboatLevel.Current.OrderDoesMatter == false))
		{
			GhostTime.renderer.enabled = false;
		}

		var counters = GameObject.FindObjectsOfType(typeof(SailboatLapCounter));
		for(int i = 0 ; i < counters.Length ; i++)
		{
			var component = (SailboatLapCounter)counters[i];
			// The first counter carrying a Boat component becomes the player's. m_PlayerLapCounter
			// stays null if none has one.
			if(component.GetComponent<Boat>() != null)
			{
				m_PlayerLapCounter = component;
				break;
			}
		}
	}

	#endregion
}
