/*
 * Race HUD that lists every lap counter in the scene as a ranked row of a 3D dialog. Start pairs
 * each counter with a dialog child named "Entry" plus its index and hides the spare entries.
 * Refresh re-sorts the counters and rewrites names and checkpoint times whenever any counter
 * reports a checkpoint change. On game finish it stops the refresh loop and refreshes once more.
 */
using System;
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatGamePanelRace")]
class SailboatGamePanelRace
	: SailboatGamePanel
{
	#region unity API

	public override void
	Awake()
	{
		base.Awake();

		MainLoop.EventGameFinished += EvGameFinished;
	}
	
	private void
	OnDestroy()
	{
		MainLoop.EventGameFinished -= EvGameFinished;

	}

	public override void
	Start()
	{
		base.Start();

		var countersAvailable = GameObject.FindObjectsOfType(typeof(SailboatLapCounter));
		// Each counter needs its own entry. For example, 5 counters with 4 dialog children throws
		// here.
		if(countersAvailable.Length > Dialog.transform.childCount)
		{
			throw new InvalidOperationException("counters.Length > Dialog.transform.childCount");
		}

		m_aControls = new GUIDialog3DScript.Ctrl[countersAvailable.Length];
		m_aLapCounters = new SailboatLapCounter[countersAvailable.Length];

		for(int i = 0 ; i < m_aLapCounters.Length ; i++)
		{
			m_aLapCounters[i] = (SailboatLapCounter)countersAvailable[i];

			m_aControls[i] = Dialog.GetCtrl("Entry" + i).SetActive(true);		
		}

		for(int i = m_aLapCounters.Length ; i < Dialog.transform.childCount ; i++)
		{
			Dialog.GetCtrl("Entry" + i).SetActive(false);		
		}
	}	

	#endregion

	#region protected

	protected override void
	Refresh(float deltaTime)
	{
		bool shouldRefresh = false;

		for(int i = 0 ; i < m_aLapCounters.Length ; i++)
		{
			if(m_aLapCounters[i].CheckpointChanged == true)
			{
				shouldRefresh = true;
			}
		}

		if(shouldRefresh)
		{
			// This sorts in place with the counters' own comparison, so row i shows the i-th
			// counter after sorting.
			Array.Sort(m_aLapCounters);

			for(int i = 0 ; i < m_aControls.Length ; i++)
			{
				m_aControls[i].GetCtrl("TextPlayer").Format(m_aLapCounters[i].Name);
				m_aControls[i].GetCtrl("TextTime").Format(m_aLapCounters[i].CurrentCheckpointTime);
			}
		}
	}

	protected override void
	EvGameFinished(float theTime, SailboatLevelInfo coLevelInfo)
	{
		// The base is not called, so the big time text keeps whatever the last tick wrote.
		StopAllCoroutines();
		Refresh(0f);
	}

	#endregion
	
	#region public API
	
	public GUIDialog3DScript Dialog;

	#endregion
	
	#region private

	private SailboatLapCounter[] m_aLapCounters;
	private GUIDialog3DScript.Ctrl[] m_aControls;

	#endregion
}
