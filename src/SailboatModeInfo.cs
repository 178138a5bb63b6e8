/*
 * Holds one game mode's settings and its progress. Its levels are the SailboatLevelInfo components
 * on its direct children, taken in child order. Points, score and time totals count only
 * non-tutorial levels, but lookups, the snapshot and Save, Restore and Clear include tutorial
 * levels too. GetDecription builds an XML-serializable snapshot tagged with SNAPSHOT_VERSION.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/Levels/SailboatModeInfo")]
public class SailboatModeInfo :  MonoBehaviour
{
	public const int SNAPSHOT_VERSION = 1;

	public string FullName;
	public GameMode Mode;
	[HideInInspector]
	public string Map;
	public int PointsRequired;
	public bool SteerEnabled;
	public bool SailEnabled;
	public bool FallowPathEnabled;
	public bool PathDrawingEnabled;
	public bool IsAvailableInDemo;
	public Material HelpMaterial;
	public bool Disabled;

	public bool IsAvailable
	{
		get
		{
			// The unlock check compares PointsRequired with the points collected across every
			// enabled mode, not just this one.
			return SailboatLevelsSettings.Instance.CollectedPoints >= PointsRequired;
		}
	}

	public int MaxPoints
	{
		get {
			int nPoints = 0;
			foreach(SailboatLevelInfo level in GetLevels())
			{
				if(!level.IsTutorial)
				{
					// Each non-tutorial level is worth 3 points: for example, four normal levels
					// plus one tutorial level give 12.
					nPoints += 3;
				}
			}
			return nPoints;
		}
	}

	public int LevelsNo
	{
		get
		{
			int levelsNo=0;
			foreach (SailboatLevelInfo level in GetLevels())
			{
				Util.NullFunction(level);
				levelsNo ++;
			}

			return levelsNo;
		}
	}

	public int CollectedPoints
	{
		get {
			int nPoints = 0;
			foreach(SailboatLevelInfo level in GetNonTutorialLevels())
			{
				if(level.IsFinished)
				{
					// Adds the integer value of the Medal enum, and only for finished levels.
					nPoints += (int)level.GetMedal();
				}
			}
			return nPoints;
		}
	}



	/// <summary>
	/// The index counts only children that carry a SailboatLevelInfo, so index 0 is the first such
	/// child. A negative or too-large index throws.
	/// </summary>
	public SailboatLevelInfo this[int nLevelNo]
	{
		get
		{
			int nCounter = 0;
			foreach (SailboatLevelInfo level in GetLevels())
			{
				if(nCounter == nLevelNo)
				{
					return level;
				}
				nCounter++;
			}
			throw new Exception("Nie znaleziono poziomu nr "+nLevelNo);
		}
	}

	public SailboatLevelInfo this[string strLevelName]
	{
		get
		{
			foreach (SailboatLevelInfo level in GetLevels())
			{
				// Returns the first exact FullName match, so later levels with the same name can't
				// be reached by name.
				if(level.FullName == strLevelName)
				{
					return level;
				}
			}
			throw new Exception("Nie znaleziono poziomu "+strLevelName);
		}
	}

	public int Score
	{
		get
		{
			int score = 0;
			foreach (SailboatLevelInfo level in GetNonTutorialLevels())
			{
				score += level.Score;
			}
			return score;
		}
	}

	public float TotalTime
	{
		get
		{
			float totalTime = 0;
			foreach (SailboatLevelInfo level in GetNonTutorialLevels())
			{
				if(!level.IsFinished)
				{
					// Unfinished levels add DefaultTime instead: finished levels at 40 and 50 plus
					// one unfinished level give 90 + DefaultTime.
					totalTime += SailboatLevelInfo.DefaultTime;
				}
				else
				{
					totalTime += level.BestTime;
				}
			}
			return totalTime;
		}
	}

	public bool IsGoldOnEveryStage
	{
		get
		{
			foreach (SailboatLevelInfo level in GetNonTutorialLevels())
			{
				// With no non-tutorial levels this returns true.
				if(!level.IsFinished || level.GetMedal() != Medal.Gold)
				{
					return false;
				}
			}
			return true;
		}
	}

	public Description GetDecription()
	{
		List<SailboatLevelInfo.Description> levelDescrtiption = new List<SailboatLevelInfo.Description>();
		foreach(SailboatLevelInfo level in GetLevels())
		{
			levelDescrtiption.Add(level.GetDecription());
		}
		Description description = new Description();
		description.Version = SNAPSHOT_VERSION;
		description.Levels = levelDescrtiption.ToArray();
		description.FullName = FullName;
		return description;
	}

	public IEnumerable GetLevels()
	{
		for(int i=0; i<transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			SailboatLevelInfo info = child.GetComponent<SailboatLevelInfo>();
			if(info!=null)
			{
				yield return info;
			}
		}
	}

	public IEnumerable GetNonTutorialLevels()
	{
		for(int i=0; i<transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			SailboatLevelInfo info = child.GetComponent<SailboatLevelInfo>();
			if(info!=null && !info.IsTutorial)
			{
				yield return info;
			}
		}
	}

	/// <summary>
	/// Returns the first level, in child order, whose GetAvailableConditions result differs between
	/// the old and current XP and points. Returns null if none changed.
	/// </summary>
	public SailboatLevelInfo GetNewUnlockedLevel(int oldXP, int currentXP,int oldPoints, int currentPoints)
	{
		foreach (SailboatLevelInfo level in GetLevels())
		{
			if(level.GetAvailableConditions(oldXP,oldPoints) != level.GetAvailableConditions(currentXP,currentPoints))
				return level;
		}
		return null;
	}

	[ContextMenu("Save")]
	public void Save()
	{
		foreach(SailboatLevelInfo level in GetLevels())
		{
			level.Save();
		}
	}


	[ContextMenu("Restore")]
	public void Restore()
	{
		foreach(SailboatLevelInfo level in GetLevels())
		{
			level.Restore();
		}
	}

	[ContextMenu("Clear")]
	public void Clear()
	{
		foreach(SailboatLevelInfo level in GetLevels())
		{
			level.Clear();
		}
	}

	public override string ToString ()
	{
		return Mode.ToString();
	}

	[Serializable]
	public class Description
	{
		[XmlAttribute]
		public int Version;
		[XmlAttribute]
		public string FullName;
		[XmlArrayItem(typeof(SailboatLevelInfo.Description),ElementName="Level")]
		public SailboatLevelInfo.Description[] Levels;
	}
}
