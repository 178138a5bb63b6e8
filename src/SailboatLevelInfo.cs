/*
 * Holds the editor-set data for one level of a mode: requirements, opponents, medal times and XP
 * rewards, plus the player's best time and position. The parent's SailboatModeInfo gives the
 * level's order and availability. RaceMode is chosen from the number of opponents, and medals come
 * from BestTime in time attack and from BestPosition otherwise. Save and Restore copy the best
 * results to and from SailboatPrefs, and GetDecription packs the current state into a Description
 * that can be compared.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using Random = UnityEngine.Random;

[AddComponentMenu("Scripts/Levels/SailboatLevelInfo")]
public class SailboatLevelInfo : MonoBehaviour
{
    /// <summary>
    /// Used by Score when there is no best time: 600 seconds gives 60000.
    /// </summary>
    public static readonly float DefaultTime = 600;
	
	public string FullName;
	
	public int PointsRequired;
	
    public int XPRequired;
	
	public bool IsAvailableInDemo;
	
	public bool IsTutorial;
	
    public float WindAngle;
	
	public SailboatRaceType RaceType;
	
	public OpponentInfo[] Opponents;
	
	public int ZebyKotrolkaWyzejDzialala;
	
	public bool IsMedalRequired = true;
	
    /// <summary>
    /// Medal levels need a medal; other levels only need any recorded time.
    /// </summary>
    public bool IsFinished
    {
        get
        {
            if (IsMedalRequired)
			{
				return GetMedal() != Medal.None;
			}
			else
			{
				return BestTime > 0;
			}
        }
    }
	
	public bool IsAvailable
	{
		get
		{
			if (!Mode.IsAvailable)
				return false;
			
			// Minimum Level(XP)
			// Collected XP
			
			// Minimum Stars(Points)
			// StarPower stars
			
			return GetAvailableConditions(SailboatPrefs.PlayerXP,
				SailboatLevelsSettings.Instance.CollectedPoints);
		}
	}
	
	public bool IsFirst
	{
		get
		{
			// True only when this is the first entry of the parent mode's levels; false when the
			// mode has none.
			foreach (SailboatLevelInfo level in Mode.GetLevels())
			{
				return this == level;
			}
			
			return false;
		}
	}
	
	public SailboatModeInfo Mode
	{
		get { return transform.parent.GetComponent<SailboatModeInfo>(); }
	}
	
	/// <summary>
	/// Zero-based index among the parent mode's levels, or -1 when absent.
	/// </summary>
	public int LevelNo
	{
		get
		{
			int i = 0;
			foreach (SailboatLevelInfo level in Mode.GetLevels())
			{
				if (this == level)
					return i;
				
				i++;
			}
			
			return -1;
		}
	}   	
	
	[HideInInspector]
    public SailboatLevel Level
    {
        get
        {
            try
            {
                // A missing child makes the lookup throw, and that exception is wrapped with the
                // level name.
                return SailboatLevelsLoader.Instance.transform.FindChild(FullName).GetComponent<SailboatLevel>();
            }
            catch (Exception e)
            {
                throw new Exception("Poziom " + FullName + " nie został odnaleziony!", e);
            }
        }
    }
	
	/// <summary>
	/// -1 means no result has been recorded.
	/// </summary>
	public float BestTime = -1;
	public int BestPosition = -1;
	
	public RaceMode RaceMode
	{
		get
		{
			// E.g. no opponents gives time attack, one gives a duel, and two or more give a race.
			switch (Opponents.Length)
			{
				case 0:
					return RaceMode.TimeAttack;
				case 1:
					return RaceMode.Duel;
				default:
					return RaceMode.Race;
			}
		}
	}
	
	#region Saving best score
	
	/// <summary>
	/// Best time in hundredths of a second, truncated; e.g. 12.5 gives 1250. Lower is better.
	/// </summary>
	public int Score
	{
		get
		{
			float best = BestTime;
			if (best < 0)
			{
				best = DefaultTime;
			}
			
			return (int) (best * 100);
		}
	}
	
	/// <summary>
	/// Sets the score.
	/// </summary>
	/// <returns>
	/// True jezeli nowy rekord
	/// </returns>
	/// <param name='fTime'>
	/// Czas uzyskany na poziomie.
	/// </param>
    public bool SetScore(float fTime)
    {
        // A time equal to the record is not a new record.
        if (BestTime <= 0 || fTime < BestTime)
        {
            BestTime = fTime;
			
			return true;
        }
        
		return false;
    }
	
	/// <summary>
	/// Ustawia najlepsza pozycje
	/// </summary>
	/// <returns>
	/// True jezeli nowy rekord
	/// </returns>
	/// <param name='nPosition'>
	/// Uzyskana pozycja na mecie
	/// </param>
	public bool SetPosition(int nPosition)
	{
		print("Set position " + nPosition);
		
		if (BestPosition < 0 || nPosition < BestPosition)
		{
			BestPosition = nPosition;
			
			return true;
		}
		
		return false;
	}
	
	#endregion
	
	#region Description
	
	[Serializable]
	public class Description
	{
		[XmlAttribute]
		public string FullName = "NONE";
		
        [XmlAttribute]
        public float BestTime;
		
		[XmlAttribute]
		public int BestPosition;
		
		public Medal Medal;
		
		public bool IsAvailable;
		public bool IsTutorial;
		
		public int XPLeft;
		public int PointsLeft;
		
		/// <summary>
		/// Compares every field, including XPLeft and PointsLeft, which RequiresUpdate ignores.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is Description)
			{
				Description other = (Description) obj;
				
				return FullName == other.FullName && 
					BestTime == other.BestTime &&
					BestPosition == other.BestPosition &&
					Medal == other.Medal &&
					IsAvailable == other.IsAvailable &&
					IsTutorial == other.IsTutorial &&
					XPLeft == other.XPLeft &&
					PointsLeft == other.PointsLeft;
			}
			else
			{
				return base.Equals (obj);
			}
		}
		
		/// <summary>
		/// Two nulls need no update, and exactly one null does. Otherwise only a change outside
		/// XPLeft and PointsLeft counts.
		/// </summary>
		public static bool RequiresUpdate(Description from, Description to)
		{
			if (from != null && to != null)
			{
				return 
				  !(from.FullName == to.FullName &&
				    from.BestTime == to.BestTime &&
				    from.BestPosition == to.BestPosition &&
				    from.Medal == to.Medal &&
				    from.IsAvailable == to.IsAvailable &&
				    from.IsTutorial == to.IsTutorial);
			}
			
			return from != to;
		}

		/// <summary>
		/// Equal descriptions share their name, so the name's hash keeps them equal in hashed
		/// collections.
		/// </summary>
		public override int GetHashCode()
		{
			return FullName == null ? 0 : FullName.GetHashCode();
		}
	}
	
	public Description GetDecription()
	{
		Description desc = new Description();
		
		desc.FullName = FullName;
		desc.BestTime = BestTime;
		desc.BestPosition = BestPosition;
		
		desc.Medal = GetMedal();
		desc.IsAvailable = IsAvailable;
		desc.IsTutorial = IsTutorial;
		
		// -1 marks no requirement; otherwise this is what is missing, e.g. 50 required and 30
		// collected gives 20, and it can go to zero or below once met.
		if (PointsRequired > 0)
			desc.PointsLeft = PointsRequired - SailboatLevelsSettings.Instance.CollectedPoints;
		else
			desc.PointsLeft = -1;
			
		if (XPRequired > 0)
			desc.XPLeft = XPRequired - SailboatPrefs.PlayerXP;
		else
			desc.XPLeft = -1;
		
		return desc;
	}
	
	#endregion
	
	#region Medals
	
	public float TimeGold = 10;
	public float TimeSilver = 20;
	public float TimeBronze = 30;
	
	/// <summary>
	/// Pobiera najlepszy medal, zdobytego w trybie ?
	/// </summary>
	/// <returns>
	/// Medal.
	/// </returns>
	public Medal GetMedal()
	{
		switch (RaceMode)
		{
		case RaceMode.TimeAttack:
			return GetMedal(BestTime);
		case RaceMode.Duel:
		case RaceMode.Race:
			return GetMedal(BestPosition);
		default:
			Debug.LogError("pobieranie medalu dla nieistniejacego trybu");
			return Medal.None;
		}
	}

	/// <summary>
	/// Pobiera medal uzyskany za czas przejazdu w trybie TimeAttack
	/// </summary>
	/// <returns>
	/// The medal.
	/// </returns>
	/// <param name='fTime'>
	/// The time.
	/// </param>
	public Medal GetMedal(float fTime)
	{
		// Bounds are inclusive: with 10/20/30, a time of 15 gives silver, 30 gives bronze and 31
		// gives none.
		if (fTime <= 0)
		{
			return Medal.None;
		}
		else if (fTime <= TimeGold)
		{
			return Medal.Gold;
		}
		else if (fTime <= TimeSilver)
		{
			return Medal.Silver;
		}
		else if (fTime <= TimeBronze)
		{
			return Medal.Bronze;
		}
		else
		{
			return Medal.None;
		}
	}
	
	/// <summary>
	/// Pobiera medal za uzyskana pozycje, dziala tylko dla przy porownaniu Duel i Race
	/// Jezeli wolasz dla trybu TimeAttack sadz ze twoj czas wynosi nie 0, a jeden z podanych parametrow
	/// </summary>
	/// <returns>
	/// The medal.
	/// </returns>
	/// <param name='nPosition'>
	/// N position.
	/// </param>
	public Medal GetMedal(int nPosition)
	{
		if (RaceMode == RaceMode.Race)
		{
			switch (nPosition)
			{
			case 1:
				return Medal.Gold;
			case 2:
				return Medal.Silver;
			case 3:
				return Medal.Bronze;
			default:
				return Medal.None;
			}
		}
		else if (RaceMode == RaceMode.Duel)
		{
			// In a duel, even a win earns only bronze.
			return nPosition == 1 ? Medal.Bronze : Medal.None;
		}
		else
		{
			Debug.LogError("Nie mozna oreslic medalu dla trybu TimeAttack podajac zajeta pozycje");
			return Medal.None;
		}
	}
	
	#endregion
	
	#region XP calculating
	
	public int XPForGold = 10;
	public int XPForSilver = 6;
	public int XPForBronze = 3;
	public int XPForFinishing = 1;
	
	public int GetXP(float fTime)
	{
		// Boundaries are inclusive, as in GetMedal, so a time of exactly 10 gives gold XP and no
		// time gives none.
		if (fTime <= 0)
		{
			return 0;
		}
		else if (fTime <= TimeGold)
		{
			return XPForGold;
		}
		else if (fTime <= TimeSilver)
		{
			return XPForSilver;
		}
		else if (fTime <= TimeBronze)
		{
			return XPForBronze;
		}
		else
		{
			// Any time past bronze still earns the finishing reward, e.g. 45 seconds gives 1 XP.
			return XPForFinishing;
		}
	}
	
	public int GetXP(Medal medal)
	{
		switch (medal)
		{
		case Medal.Gold:
			return XPForGold;
		case Medal.Silver:
			return XPForSilver;
		case Medal.Bronze:
			return XPForBronze;
		default:
			// Medal.None, like any value not listed, earns the finishing reward.
			return XPForFinishing;
		}
	}
	
	#endregion
	
	#region Map setting
	
	public bool ShowRoute = true;
	public bool ShowCompass = true;
	public bool ShowArrows = true;
	
	public bool ShowRedArrows = true;
	public bool ShowGreenArrows = true;

	public bool ShowLineSteeringArrows = true;
	#endregion

    #region Utils
    
    [ContextMenu("Save")]
    /// <summary>
    /// Zapisuje informacje o poziomie do pamieci.
    /// </summary>
    public void Save()
    {
		// Stored per mode and level, the same key Restore reads.
		SailboatPrefs.Times[Mode, this] = BestTime;
		SailboatPrefs.Positions[Mode, this] = BestPosition;
    }
    
    [ContextMenu("Restore")]
    /// <summary>
    /// Odzyskuje informacje o poziomie z pamieci.
    /// </summary>
    public void Restore()
    {
		BestTime = SailboatPrefs.Times[Mode, this];
		BestPosition = SailboatPrefs.Positions[Mode, this];
    }
    
    [ContextMenu("Clear")]
    public void Clear()
    {
        // Only the time is reset; BestPosition keeps its value.
        BestTime = -1;
    }

	#endregion
	
	/// <summary>
	/// A requirement of zero or less is ignored; e.g. XPRequired 100 with 99 XP makes the level
	/// unavailable.
	/// </summary>
	public bool GetAvailableConditions(int currentXP, int currentPoints)
	{
		if (XPRequired > 0 && currentXP < XPRequired)
			return false;
		
		
		if (PointsRequired > 0 && currentPoints < PointsRequired)
			return false;
		
		return true;
	}
	
	public override string ToString ()
	{
		return this.FullName + " (" + this.LevelNo + ")";
	}
	
	    #region Reset

    /// <summary>
    /// Unity calls this when the component is added or reset in the editor; it restores the default
    /// medal times and XP rewards and names the level after its object.
    /// </summary>
    void Reset()
    {
        FullName = name;
        TimeGold = 10;
        TimeSilver = 20;
        TimeBronze = 30;
        BestTime = -1;
        XPForGold = 10;
        XPForSilver = 6;
        XPForBronze = 3;
        XPForFinishing = 1;
		IsMedalRequired = true;
    }

    #endregion
	
	public void IsWarning(ref string s)
	{
		
	}
	
	[Serializable]
	public class OpponentInfo
	{
		public static SailboatBoatInfo GetOpponentInfo(string name)
		{
			return SailboatBoatSettings.Instance[name];
		}
		
		public int PathNo;
		
		public string BoatType;
		
		public string Name;
		
		public float SpeedRatio;
	};
}
