/*
 * Duel-style HUD showing the player's place, the gap to the leader and, optionally, a medal for
 * that place. Start collects all lap counters and picks the player's one. Refresh, driven by the
 * base loop, updates the gap on each checkpoint change and the position text when the place
 * changes. It also animates the medal sprite when the medal changes. On game finish it stops
 * coroutines and refreshes once more.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatGamePanelRace2")]
class SailboatGamePanelRace2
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
		m_aLapCounters = new SailboatLapCounter[countersAvailable.Length];

		for(int i = 0 ; i < m_aLapCounters.Length ; i++)
		{
			m_aLapCounters[i] = (SailboatLapCounter)countersAvailable[i];
			// The counter whose SailboatBoat component is also a Boat is taken as the player's. If
			// several match, the last one found wins.
			if(m_aLapCounters[i].GetComponent<SailboatBoat>() is Boat)
			{
				m_PlayerCounter = m_aLapCounters[i];
			}
		}
		
		TimeToFirstCtrl = Dialog.GetCtrl("TimeToFirst");
		PositionCtrl = Dialog.GetCtrl("Position");
	}	
	
	#endregion
	
	#region protected

	protected override void
	Refresh(float deltaTime)
	{
		print("Refresh level");
		if(m_PlayerCounter.CheckpointChanged)
		{
			var fTimeToFirst = SailboatLapCounter.GetTimeToBest(m_PlayerCounter, m_aLapCounters);
			var textToFirstTime = TimeToFirstCtrl.SetActive(true);

			textToFirstTime.Format(GlobalGameData.FormatTime(fTimeToFirst));
		}
		
		// m_nOldPosition starts at -1, so the first tick writes the text unless GetPosition itself
		// returns -1.
		var position = SailboatLapCounter.GetPosition(m_PlayerCounter, m_aLapCounters);
		if(position != m_nOldPosition)
		{
			PositionCtrl.Format(position, m_aLapCounters.Length);
			m_nOldPosition = position;
		}

		if(ShowMedal)
		{
			Medal medalCurrent;

			switch(position)
			{
				case 1:
					medalCurrent = Medal.Gold;
					break;

				case 2:
					medalCurrent = Medal.Silver;
					break;	

				case 3:
					medalCurrent = Medal.Bronze;
					break;

				default:
					medalCurrent = Medal.None;
					break;

			}

			// zero duels
			if(m_aLapCounters.Length == 2)
			{
				// With exactly two boats, second place is last place and gets no medal. For
				// example, position 2 of 2 gives None, while 2 of 3 gives Silver.
				if(position == 2)
				{
					medalCurrent = Medal.None;
				}
			}

			if(medalCurrent != m_CurrentMedal)
			{
				Vector2 uvStart = new Vector2();
				Vector2 uvEnd = new Vector2();
				
				m_Data.GetMedalUV(medalCurrent, out uvStart, out uvEnd);

				m_CurrentMedal = medalCurrent;

				// Toggling enabled with Revert set restarts the sprite animation backwards. When
				// it finishes, the callback loads the new medal's UV rectangle, captured from this
				// call, and plays it forward.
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
		else
		{
			SpriteMedal.gameObject.active = false;
		}
	}

	protected override void
	EvGameFinished(float theTime, SailboatLevelInfo coLevelInfo)
	{
		StopAllCoroutines();
		Refresh(0f);
	}
	
	#endregion
	
	#region public API

	public GUIDialog3DScript Dialog;
	public GUICtrlAnim SpriteMedal;
	public bool ShowMedal;

	#endregion
	
	#region private

	private SailboatLapCounter m_PlayerCounter;
	private SailboatLapCounter[] m_aLapCounters;
	private GUIDialog3DScript.Ctrl TimeToFirstCtrl;
	private GUIDialog3DScript.Ctrl PositionCtrl;
	/// <summary>
	/// This starts at Gold, so leading from the start triggers no animation, while any other first
	/// medal does.
	/// </summary>
	private Medal m_CurrentMedal = Medal.Gold;
	private int m_nOldPosition = -1;

	#endregion
}
