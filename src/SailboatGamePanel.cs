/*
 * Abstract base for the race HUD panels. Start finds the current level, the optional upwind
 * warning child and the player boat, then starts a loop that ticks once per RefreshPeriod seconds.
 * Each tick shows the elapsed race time, shows the upwind warning once the boat has stayed in the
 * dead angle longer than the configured delay, and calls the subclass Refresh. EvGameFinished
 * stops the loop and shows the final time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatGamePanel")]
public abstract class SailboatGamePanel
	: MonoBehaviour
{
	#region unity API

	public virtual void
	Awake()
	{
		m_Data = GlobalGameData.Instance;
	}

	public virtual void
	Start()
	{
		m_Level = SailboatLevel.Current;
		m_LevelInfo = m_Data.LevelInfo;

		var sailingUpwindTransform = transform.FindChild("SailingUpwindText");
		if(sailingUpwindTransform != null)
		{
			m_SailingUpwind = sailingUpwindTransform.gameObject;
			m_SailingUpwind.active = false;
		}
		
		m_PlayerBoat = FindObjectOfType(typeof(Boat)) as SailboatBoat;

		StartCoroutine(GetRefreshCoroutine());
	}

	public virtual void
	OnDisable()
	{
		StopCoroutine("GetRefreshCoroutine");
	}

	#endregion

	#region private

	private IEnumerator
	GetRefreshCoroutine()
	{
		yield return null;
		
		var delayTime = GlobalGameData.Get().SailingUpwindDelay;

		while(true)
		{
			if (m_Level != null)
			{
				// A StartTime of 0 or less counts as not started, so the clock shows 0.
				if(m_Level.StartTime > 0)
				{
					Time = UnityEngine.Time.time - m_Level.StartTime;
				}
				else
				{
					Time = 0f;
				}
				TextTime.text = GlobalGameData.FormatTime(Time);
			}
			else
			{
				TextTime.text = GlobalGameData.FormatTime(Time);
			}

			if(m_PlayerBoat != null && m_SailingUpwind != null)
			{
				if(m_PlayerBoat.IsInDeadAngle)
				{
					// A value of -1 means no timing is running. The first tick in the dead angle
					// records the time, and later ticks compare against it. For example, with a 2
					// s delay and a 1 s period, the difference first exceeds 2 on about the fourth
					// tick.
					if(m_fSailingUpwindActivateTime < 0f)
					{
						m_fSailingUpwindActivateTime = UnityEngine.Time.time;
					}
					else if(UnityEngine.Time.time - m_fSailingUpwindActivateTime > delayTime)
					{
						m_SailingUpwind.active = true;
					}
				}
				else
				{
					m_SailingUpwind.active = false;
					m_fSailingUpwindActivateTime = -1f;
				}
			}

			// This passes the last frame's duration, not the RefreshPeriod between ticks.
			Refresh(UnityEngine.Time.deltaTime);

			yield return new WaitForSeconds(RefreshPeriod);
		}
	}
	
	protected virtual void
	EvGameFinished(float theTime, SailboatLevelInfo coLevelInfo)
	{
		StopAllCoroutines();
		TextTime.text = GlobalGameData.FormatTime(theTime);
	}

	#endregion

	#region public API

	public float RefreshPeriod = 1.0f;
	public TextMesh TextTime;
	public float Time;

	#endregion

	#region protected

	protected abstract void Refresh(float deltaTime);

	protected GlobalGameData m_Data;
	protected SailboatLevel m_Level;
	protected SailboatLevelInfo m_LevelInfo;
	protected GameObject m_SailingUpwind;
	protected SailboatBoat m_PlayerBoat;

	#endregion
	
	#region private

	private float m_fSailingUpwindActivateTime = -1f;

	#endregion
}
