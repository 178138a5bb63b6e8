/*
 * Combines the progress of up to five SailboatModeInfo slots across the whole game. Modes passes
 * each GameMode value through the indexer and skips slots that are null or Disabled. Every total,
 * the gold check, and Save, Restore and Clear all run over that sequence. Instance looks up the
 * scene object with FindObjectOfType on first use and keeps it afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

[AddComponentMenu("Scripts/Levels/SailboatLevelsSettings")]
public class SailboatLevelsSettings : MonoBehaviour
{
	[NullIsOK]
	public SailboatModeInfo Captain;
	[NullIsOK]
	public SailboatModeInfo Steerman;
	[NullIsOK]
	public SailboatModeInfo Yachtsman;
	[NullIsOK]
	public SailboatModeInfo NewMode;
	[NullIsOK]
	public SailboatModeInfo _Tutorial;

	private static SailboatLevelsSettings s_Instance;

	public static SailboatLevelsSettings Instance
	{
		get
		{
			// If the scene has no such object, FindObjectOfType returns null, so each later access
			// searches the scene again.
			if(s_Instance == null)
			{
				s_Instance = (SailboatLevelsSettings)FindObjectOfType(typeof(SailboatLevelsSettings));
			}
			return s_Instance;
		}
	}

	public SailboatModeInfo this[GameMode mode]
	{
		get
		{
			switch(mode)
			{
			case GameMode.Default: return Captain;
			case GameMode.Steerman: return Steerman;
			case GameMode.Yachtsman: return Yachtsman;
			case GameMode.NewMode: return NewMode;
			case GameMode.Tutorial: return _Tutorial;
			}
			// Any GameMode value not listed above falls back to the NewMode slot.
			return NewMode;
		}
	}

	public int MaxPoints
	{
		get
		{
			int nPoints = 0;
			foreach(SailboatModeInfo mode in Modes)
			{
				nPoints += mode.MaxPoints;
			}
			return nPoints;
		}
	}

	public int CollectedPoints
	{
		get
		{
			int nPoints = 0;
			foreach(SailboatModeInfo mode in Modes)
			{
				nPoints += mode.CollectedPoints;
			}
			return nPoints;
		}
	}



	public int Score
	{
		get
		{
			int nScore = 0;
			foreach(SailboatModeInfo mode in Modes)
			{
				nScore += mode.Score;
			}
			return nScore;
		}
	}

	public float TotalTime
	{
		get
		{
			float totalTime = 0f;
			foreach(SailboatModeInfo mode in Modes)
			{
				totalTime += mode.TotalTime;
			}
			return totalTime;
		}
	}

	/// <summary>
	/// If no enabled modes exist, the loop never runs and the property returns true.
	/// </summary>
	public bool IsGoldOnEveryLevel
	{
		get
		{
			foreach(SailboatModeInfo modeInfo in Modes)
			{
				if(!modeInfo.IsGoldOnEveryStage)
				{
					return false;
				}
			}
			return true;
		}
	}

	public int ModesCount
	{
		get
		{
			int nCounter = 0;
			// Counts only the modes that Modes yields, so null and Disabled slots are left out.
			foreach(SailboatModeInfo modeInfo in Modes)
			{
				Util.NullFunction(modeInfo);
				nCounter++;
			}
			return nCounter;
		}
	}

	public IEnumerable Modes
	{
		get
		{
			// Enum.GetValues returns values sorted by their underlying number, so the totals and
			// the Save, Restore and Clear calls run in that order.
			foreach(GameMode mode in Enum.GetValues(typeof(GameMode)))
			{
				SailboatModeInfo modeInfo = this[mode];
				if(modeInfo != null && !modeInfo.Disabled)
				{
					yield return modeInfo;
				}
			}
		}
	}

	[ContextMenu("Save")]
	public void Save()
	{
		foreach(SailboatModeInfo mode in Modes)
		{
			mode.Save();
		}
	}


	[ContextMenu("Restore")]
	public void Restore()
	{
		foreach(SailboatModeInfo mode in Modes)
		{
			mode.Restore();
		}
	}

	[ContextMenu("Clear")]
	public void Clear()
	{
		foreach(SailboatModeInfo mode in Modes)
		{
			mode.Clear();
		}
	}
	
}
