using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The game's save layer over PlayerPrefs. Every value lives under its own key, so progress,
/// options and the values handed from one scene to the next survive a restart. A value never set
/// reads as its default.
/// </summary>
public static class SailboatPrefs
{
	/// <summary>
	/// The longest player name that can be typed.
	/// </summary>
	public const int PLAYER_NAME_LENGTH = 12;
	
	/// <summary>
	/// The player's name, shown on the player's boat; empty until typed.
	/// </summary>
	public static string PlayerName
	{
		get { return PlayerPrefs.GetString("PlayerName", string.Empty); }
		set { PlayerPrefs.SetString("PlayerName", value); }
	}
	
	/// <summary>
	/// True once the player has typed a name.
	/// </summary>
	public static bool PlayerNameEntered
	{
		get { return GetBool("PlayerNameEntered", false); }
		set { SetBool("PlayerNameEntered", value); }
	}
	
	/// <summary>
	/// Experience points earned so far; 0 for a fresh player.
	/// </summary>
	public static int PlayerXP
	{
		get { return PlayerPrefs.GetInt("PlayerXP", 0); }
		set { PlayerPrefs.SetInt("PlayerXP", value); }
	}
	
	/// <summary>
	/// Upgrade points not spent yet.
	/// </summary>
	public static int SkillPoints
	{
		get { return PlayerPrefs.GetInt("SkillPoints", 0); }
		set { PlayerPrefs.SetInt("SkillPoints", value); }
	}
	
	/// <summary>
	/// The level being played, an index within the current mode; -1 in the menu.
	/// </summary>
	public static int Level
	{
		get { return PlayerPrefs.GetInt("Level", -1); }
		set { PlayerPrefs.SetInt("Level", value); }
	}
	
	/// <summary>
	/// How many times the current level has been restarted in a row.
	/// </summary>
	public static int RepeatCount
	{
		get { return PlayerPrefs.GetInt("RepeatCount", 0); }
		set { PlayerPrefs.SetInt("RepeatCount", value); }
	}
	
	/// <summary>
	/// The game mode chosen in the menu.
	/// </summary>
	public static GameMode GameMode
	{
		get { return (GameMode)PlayerPrefs.GetInt("GameMode", (int)GameMode.Default); }
		set { PlayerPrefs.SetInt("GameMode", (int)value); }
	}
	
	/// <summary>
	/// The scene being played; SailboatLoader starts it on launch.
	/// </summary>
	public static Scene Scene
	{
		get { return (Scene)PlayerPrefs.GetInt("Scene", (int)Scene.Menu); }
		set { PlayerPrefs.SetInt("Scene", (int)value); }
	}
	
	/// <summary>
	/// How the sail is controlled, chosen in the pause menu.
	/// </summary>
	public static SpeedControlMode SpeedControlMode
	{
		get { return (SpeedControlMode)PlayerPrefs.GetInt("SpeedControlMode", (int)SpeedControlMode.SailHorizontal); }
		set { PlayerPrefs.SetInt("SpeedControlMode", (int)value); }
	}
	
	/// <summary>
	/// How the boat is steered.
	/// </summary>
	public static SteerControlMode SteerControlMode
	{
		get { return (SteerControlMode)PlayerPrefs.GetInt("SteerControlMode", (int)SteerControlMode.Casual); }
	}
	
	/// <summary>
	/// How the plane is steered.
	/// </summary>
	public static PlaneControlMode PlaneSteering
	{
		get { return (PlaneControlMode)PlayerPrefs.GetInt("PlaneSteering", (int)PlaneControlMode.Accelerometer); }
	}
	
	/// <summary>
	/// True when a hired sailor trims the sail.
	/// </summary>
	public static bool ForcedAutoSail
	{
		get { return GetBool("ForcedAutoSail", false); }
		set { SetBool("ForcedAutoSail", value); }
	}
	
	/// <summary>
	/// True when the compass is shown in a race.
	/// </summary>
	public static bool CompasEnabled
	{
		get { return GetBool("CompasEnabled", true); }
		set { SetBool("CompasEnabled", value); }
	}
	
	/// <summary>
	/// The name of the player's boat; empty until one is chosen.
	/// </summary>
	public static string PlayerBoatName
	{
		get { return PlayerPrefs.GetString("PlayerBoatName", string.Empty); }
		set { PlayerPrefs.SetString("PlayerBoatName", value); }
	}
	
	/// <summary>
	/// How many castaways the player has rescued.
	/// </summary>
	public static int CastawaysRescued
	{
		get { return PlayerPrefs.GetInt("CastawaysRescued", 0); }
		set { PlayerPrefs.SetInt("CastawaysRescued", value); }
	}
	
	/// <summary>
	/// The page the boat selection dialog opens at.
	/// </summary>
	public static int SelectBoatDialogPageNumber
	{
		get { return PlayerPrefs.GetInt("SelectBoatDialogPageNumber", 0); }
		set { PlayerPrefs.SetInt("SelectBoatDialogPageNumber", value); }
	}
	
	/// <summary>
	/// The quote shown on the loading screen of the next scene.
	/// </summary>
	public static string LoadingScreenText
	{
		get { return PlayerPrefs.GetString("LoadingScreenText", string.Empty); }
		set { PlayerPrefs.SetString("LoadingScreenText", value); }
	}
	
	/// <summary>
	/// True when the next scene starts behind the full loading screen.
	/// </summary>
	public static bool ShowLoadingScreen
	{
		get { return GetBool("ShowLoadingScreen", false); }
		set { SetBool("ShowLoadingScreen", value); }
	}
	
	/// <summary>
	/// True when the next scene starts behind the short loading screen.
	/// </summary>
	public static bool ShowFlashLoadingScreen
	{
		get { return GetBool("ShowFlashLoadingScreen", false); }
		set { SetBool("ShowFlashLoadingScreen", value); }
	}
	
	/// <summary>
	/// True when the ghost of the best run is shown.
	/// </summary>
	public static bool ShowGhost
	{
		get { return GetBool("ShowGhost", true); }
		set { SetBool("ShowGhost", value); }
	}
	
	/// <summary>
	/// True when the mini map is shown.
	/// </summary>
	public static bool ShowMiniMap
	{
		get { return GetBool("ShowMiniMap", true); }
		set { SetBool("ShowMiniMap", value); }
	}
	
	/// <summary>
	/// True when help is shown on the first try of a mode's first level.
	/// </summary>
	public static bool ShowHelpDialog
	{
		get { return GetBool("ShowHelpDialog", true); }
	}
	
	/// <summary>
	/// True until the offer to hire a sailor has been shown in the menu.
	/// </summary>
	public static bool ShowHireSailorDialogInMenu
	{
		get { return GetBool("ShowHireSailorDialogInMenu", true); }
		set { SetBool("ShowHireSailorDialogInMenu", value); }
	}
	
	/// <summary>
	/// True once the tutorial has been offered or started from the menu.
	/// </summary>
	public static bool MainMenuBtnTutorialPressed
	{
		get { return GetBool("MainMenuBtnTutorialPressed", false); }
		set { SetBool("MainMenuBtnTutorialPressed", value); }
	}
	
	/// <summary>
	/// True once the bandit achievement is won.
	/// </summary>
	public static bool BanditAchievementUnlocked
	{
		get { return GetBool("BanditAchievementUnlocked", false); }
		set { SetBool("BanditAchievementUnlocked", value); }
	}
	
	/// <summary>
	/// True once the tourist achievement is won.
	/// </summary>
	public static bool TouristAchievementUnlocked
	{
		get { return GetBool("TouristAchievementUnlocked", false); }
		set { SetBool("TouristAchievementUnlocked", value); }
	}
	
	/// <summary>
	/// The menu panel to show when the menu is loaded next.
	/// </summary>
	public static MainMenuCameraScript.Dialog MainMenuDialog
	{
		get { return (MainMenuCameraScript.Dialog)PlayerPrefs.GetInt("MainMenuDialog", (int)MainMenuCameraScript.Dialog.Main); }
		set { PlayerPrefs.SetInt("MainMenuDialog", (int)value); }
	}
		/// <summary>
	/// The levels of a mode as they were when a level was started from the menu, so that the menu
	/// can show what changed on return; null when none is stored. Kept as XML.
	/// </summary>
	public static SailboatModeInfo.Description ModeSnapshot
	{
		get
		{
			string xml = PlayerPrefs.GetString("ModeSnapshot", string.Empty);
			if (xml == string.Empty)
			{
				return null;
			}
			return (SailboatModeInfo.Description)SnapshotSerializer.Deserialize(new StringReader(xml));
		}
		set
		{
			string xml = string.Empty;
			if (value != null)
			{
				StringWriter writer = new StringWriter();
				SnapshotSerializer.Serialize(writer, value);
				xml = writer.ToString();
			}
			PlayerPrefs.SetString("ModeSnapshot", xml);
		}
	}
	
	static XmlSerializer s_SnapshotSerializer;
	
	/// <summary>
	/// The XML serializer of ModeSnapshot. Both Description classes are named "Description", so the
	/// level's gets the XML type name "LevelDescription" to tell them apart.
	/// </summary>
	static XmlSerializer SnapshotSerializer
	{
		get
		{
			if (s_SnapshotSerializer == null)
			{
				XmlAttributes attributes = new XmlAttributes();
				attributes.XmlType = new XmlTypeAttribute("LevelDescription");
				XmlAttributeOverrides overrides = new XmlAttributeOverrides();
				overrides.Add(typeof(SailboatLevelInfo.Description), attributes);
				s_SnapshotSerializer = new XmlSerializer(typeof(SailboatModeInfo.Description), overrides);
			}
			return s_SnapshotSerializer;
		}
	}
	
	/// <summary>
	/// The upgrade level of each skill, 0 until upgraded: Skills[skill].
	/// </summary>
	public static readonly SkillLevels Skills = new SkillLevels();
	
	/// <summary>
	/// The best time of each level in each mode, -1 until one is set: Times[mode, level].
	/// </summary>
	public static readonly LevelTimes Times = new LevelTimes();
	
	/// <summary>
	/// The best finishing position of each level in each mode, -1 until one is set:
	/// Positions[mode, level].
	/// </summary>
	public static readonly LevelPositions Positions = new LevelPositions();
	
	/// <summary>
	/// The recorded ghost of the best run on a track (a level's FullName) as XML, or an empty
	/// string when there is none.
	/// </summary>
	public static string GetGhostString(string track)
	{
		return PlayerPrefs.GetString("Ghost/" + track, string.Empty);
	}
	
	/// <summary>
	/// Stores the ghost XML of a track (a level's FullName).
	/// </summary>
	public static void SetGhostString(string xmlData, string track)
	{
		PlayerPrefs.SetString("Ghost/" + track, xmlData);
	}
	
	/// <summary>
	/// The ghost recorded on a track, or null when there is none or it cannot be replayed.
	/// </summary>
	public static Ghost GetGhost(string track)
	{
		string xml = GetGhostString(track);
		if (xml == string.Empty)
		{
			return null;
		}
		Ghost ghost = new Ghost();
		ghost.LoadFromXMLString(xml);
		return ghost.IsValid ? ghost : null;
	}
	
	/// <summary>
	/// The key of a value kept per level of a mode, e.g. "Times/Default/Level01".
	/// </summary>
	static string LevelKey(string name, SailboatModeInfo mode, SailboatLevelInfo level)
	{
		return name + "/" + mode.Mode + "/" + level.FullName;
	}
	
	static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}
	
	static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
	
	/// <summary>
	/// Skill levels by skill.
	/// </summary>
	public class SkillLevels
	{
		public int this[Skill skill]
		{
			get { return PlayerPrefs.GetInt("Skills/" + skill, 0); }
			set { PlayerPrefs.SetInt("Skills/" + skill, value); }
		}
	}
	
	/// <summary>
	/// Best times by mode and level.
	/// </summary>
	public class LevelTimes
	{
		public float this[SailboatModeInfo mode, SailboatLevelInfo level]
		{
			get { return PlayerPrefs.GetFloat(LevelKey("Times", mode, level), -1f); }
			set { PlayerPrefs.SetFloat(LevelKey("Times", mode, level), value); }
		}
	}
	
	/// <summary>
	/// Best positions by mode and level.
	/// </summary>
	public class LevelPositions
	{
		public int this[SailboatModeInfo mode, SailboatLevelInfo level]
		{
			get { return PlayerPrefs.GetInt(LevelKey("Positions", mode, level), -1); }
			set { PlayerPrefs.SetInt(LevelKey("Positions", mode, level), value); }
		}
	}
}
