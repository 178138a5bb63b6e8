// Scene parts that every scene holds (menu.md J4): game data, the level table, the boats, the level
// loader, the sound manager and the captain's texts; plus the small builders the scene files use.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
	/// <summary>
	/// Builds the parts every scene needs and holds the registries other scene files fill.
	/// </summary>
	public static class Common
	{
		/// <summary>Level prefab makers by level FullName (race, flight and tutorial files fill it).</summary>
		public static readonly Dictionary<string, Func<GameObject>> LevelPrefabs = new Dictionary<string, Func<GameObject>>();

		/// <summary>AudioSource children of the SoundManager; ManagedSound.SampleName must be one of these.</summary>
		public static readonly List<string> SoundNames = new List<string> { "MenuMusic", "Click", "Scroll", "SailFree", "SailFull",
			"Slide", "ScooterThrottle", "Engine", "Perfect", "Checkpoint" };

		/// <summary>Builds GlobalGameData, levels, boats, level loader (with its prefabs unless the scene plays no level), SoundManager and captain texts.</summary>
		public static void Build(bool levelPrefabs = true)
		{
			GlobalGameData data = Obj("GlobalGameData").AddComponent<GlobalGameData>();
			string[] ranks = { "Deckhand", "Sailor", "Boatswain", "Skipper", "Captain" };
			int[] xp = { 0, 100, 300, 700, 1500 };
			data.PlayerLevels = new PlayerLevel[ranks.Length];
			for (int i = 0; i < ranks.Length; i++)
			{
				data.PlayerLevels[i] = new PlayerLevel { Name = ranks[i], XPRequired = xp[i] };
			}
			data.Skills = new PlayerSkill[]
			{
				new PlayerSkill { Name = "Acceleration", Type = Skill.Acceleration, Increment = 5, MaxLevel = 10 },
				new PlayerSkill { Name = "Speed", Type = Skill.Speed, Increment = 5, MaxLevel = 10 },
				new PlayerSkill { Name = "Agility", Type = Skill.Agility, Increment = 5, MaxLevel = 10 },
				new PlayerSkill { Name = "Sails", Type = Skill.Sails, Start = 50, Increment = 5, MaxLevel = 10 },
			};
			data.MaterialStarActive = Mat("StarActive");
			data.MaterialStarInactive = Mat("StarInactive");
			data.MaterialMedalGold = Mat("MedalGold");
			data.MaterialMedalSilver = Mat("MedalSilver");
			data.MaterialMedalBronze = Mat("MedalBronze");
			data.MaterialMedalNone = Mat("MedalNone");
			data.MaterialMedalUnavailable = Mat("MedalUnavailable");
			data.MaterialTextWhite = Mat("TextWhite");
			data.MaterialTextGreen = Mat("TextGreen");
			data.SteerSensetivity = 1;
			data.SteerMaxAngle = 45;
			data.SteerReturnSpeed = 2;
			data.SailReturnSpeed = 2;
			data.ForcedSailSpeed = 1;
			data.DebugWindAngle = 45;
			data.DebugWindMultiplier = 1;
			data.LoadingScreen = LoadingScreenPrefab("LoadingScreen", 0.5f, true);
			data.FlashLoadingScreen = LoadingScreenPrefab("FlashLoadingScreen", 0.2f, false);
			data.LoadingScreenTexts = new[] { "Trim the sail to the wind.", "Tack to sail upwind.", "Round the buoys in order." };

			BuildLevels();
			BuildBoats();

			SailboatLevelsLoader loader = Obj("LevelsLoader").AddComponent<SailboatLevelsLoader>();
			List<SailboatLevel> prefabs = new List<SailboatLevel>();
			foreach (SailboatModeInfo mode in levelPrefabs ? s_Modes : new List<SailboatModeInfo>())
			{
				foreach (SailboatLevelInfo level in mode.GetLevels())
				{
					Func<GameObject> make;
					GameObject prefab = LevelPrefabs.TryGetValue(level.FullName, out make) ? make() : Engine.CreatePrefab(level.FullName);
					prefab.name = level.FullName;
					SailboatLevel sl = prefab.GetComponent<SailboatLevel>();
					if (sl == null)
					{
						sl = prefab.AddComponent<SailboatLevel>();
						sl.FullName = level.FullName;
						sl._MiniMapPath = sl._SkyBoxPath = sl._VignettePath = "";
					}
					prefabs.Add(sl);
				}
			}
			loader.LevelsPrefabs = prefabs.ToArray();

			GameObject sounds = Obj("SoundManager");
			sounds.tag = "SoundManager";
			sounds.AddComponent<SoundManager>();
			foreach (string name in SoundNames)
			{
				Obj(name, sounds.transform).AddComponent<AudioSource>();
			}
			sounds.transform.FindChild("MenuMusic").gameObject.AddComponent<ExternalSoundLoader>();
			Obj("CaptainTexts").AddComponent<SailboatCaptainTexts>();
		}

		static List<SailboatModeInfo> s_Modes = new List<SailboatModeInfo>();

		/// <summary>The level table: modes as children of SailboatLevelsSettings, levels as children of modes.</summary>
		static void BuildLevels()
		{
			SailboatLevelsSettings settings = Obj("LevelsSettings").AddComponent<SailboatLevelsSettings>();
			s_Modes.Clear();
			SailboatModeInfo m = settings.Captain = Mode(settings, "Captain", GameMode.Default, 0);
			m.SteerEnabled = m.SailEnabled = m.PathDrawingEnabled = true;
			Level(m, "PRO Stage 1", SailboatRaceType.Sailboat, 3, 0, 0);
			Level(m, "PRO Stage 2", SailboatRaceType.Sailboat, 0, 0, 0);
			Level(m, "PRO Stage 3", SailboatRaceType.Sailboat, 1, 0, 2);
			Level(m, "PRO Stage 4", SailboatRaceType.Speedboat, 2, 300, 0);
			Level(m, "Bonus", SailboatRaceType.Plane, 0, 0, 1);
			m = settings.Steerman = Mode(settings, "Steerman", GameMode.Steerman, 3);
			m.SteerEnabled = m.FallowPathEnabled = true;
			Level(m, "PRO Stage 5", SailboatRaceType.Sailboat, 2, 0, 0);
			Level(m, "PRO Stage 6", SailboatRaceType.Sailboat, 0, 0, 0);
			m = settings.NewMode = Mode(settings, "Yachtsman", GameMode.NewMode, 6);
			m.SteerEnabled = m.SailEnabled = true;
			Level(m, "PRO Stage 7", SailboatRaceType.Sailboat, 3, 0, 0);
			m = settings._Tutorial = Mode(settings, "Tutorial", GameMode.Tutorial, 0);
			m.SteerEnabled = m.SailEnabled = true;
			Level(m, "Tutorial_1", SailboatRaceType.Sailboat, 0, 0, 0).IsTutorial = true;
			Level(m, "Tutorial_2", SailboatRaceType.Sailboat, 0, 0, 0).IsTutorial = true;
		}

		static SailboatModeInfo Mode(SailboatLevelsSettings settings, string name, GameMode mode, int points)
		{
			SailboatModeInfo info = Obj(name, settings.transform).AddComponent<SailboatModeInfo>();
			info.FullName = name;
			info.Mode = mode;
			info.Map = "Lake";
			info.PointsRequired = points;
			s_Modes.Add(info);
			return info;
		}

		/// <summary>A level; opponents race on "#PathEnemy1".."#PathEnemyN" of the level prefab.</summary>
		static SailboatLevelInfo Level(SailboatModeInfo mode, string name, SailboatRaceType type, int opponents, int xpRequired, int points)
		{
			SailboatLevelInfo info = Obj(name, mode.transform).AddComponent<SailboatLevelInfo>();
			info.FullName = name;
			info.RaceType = type;
			info.XPRequired = xpRequired;
			info.PointsRequired = points;
			info.WindAngle = 45;
			info.TimeGold = 50;
			info.TimeSilver = 60;
			info.TimeBronze = 75;
			info.XPForGold = 100;
			info.XPForSilver = 60;
			info.XPForBronze = 30;
			info.XPForFinishing = 10;
			string[] names = { "Ann", "Bob", "Cid" };
			info.Opponents = new SailboatLevelInfo.OpponentInfo[opponents];
			for (int i = 0; i < opponents; i++)
			{
				info.Opponents[i] = new SailboatLevelInfo.OpponentInfo { PathNo = i + 1, Name = names[i],
					BoatType = type == SailboatRaceType.Speedboat ? "Speedboat" : "Serenity", SpeedRatio = 0.9f - 0.05f * i };
			}
			return info;
		}

		/// <summary>Boats: Serenity (free), Hurricane (300 XP), and two not shown in the menu.</summary>
		static void BuildBoats()
		{
			SailboatBoatSettings settings = Obj("BoatSettings").AddComponent<SailboatBoatSettings>();
			settings.GhostHull = Hull("GhostHull");
			Boat(settings, "Serenity", 0, 20, 1, 1, SailboatBoatType.Yacht, true);
			Boat(settings, "Hurricane", 300, 26, 1.3f, 1.2f, SailboatBoatType.Yacht, true);
			Boat(settings, "SerenityTut", 0, 20, 1, 1, SailboatBoatType.Yacht, false);
			Boat(settings, "Speedboat", 0, 30, 2, 1, SailboatBoatType.Speedboat, false);
		}

		static void Boat(SailboatBoatSettings settings, string name, int xp, float speed, float accel, float steer, SailboatBoatType type, bool menu)
		{
			SailboatBoatInfo info = Obj(name, settings.transform).AddComponent<SailboatBoatInfo>();
			info.Name = name;
			info.XPRequired = xp;
			info.Speed = speed;
			info.Acceleration = accel;
			info.Steering = steer;
			info.Type = type;
			info.ShowInMenu = menu;
			info.HullPrefab = info.MenuHullPrefab = Hull(name + "Hull");
		}

		/// <summary>A hull prefab: a mesh with the bend and flap clips and its "joint1/Sail" mast.</summary>
		static GameObject Hull(string name)
		{
			GameObject hull = Engine.CreatePrefab(name);
			Mesh(hull);
			Animation anim = hull.AddComponent<Animation>();
			foreach (string clip in new[] { "w_lewo", "w_prawo", "flap" })
			{
				anim.AddClip(Clip(1), clip);
			}
			Mesh(Obj("Sail", Obj("joint1", hull.transform).transform));
			return hull;
		}

		static LoadingScreen LoadingScreenPrefab(string name, float wait, bool text)
		{
			GameObject root = Engine.CreatePrefab(name);
			root.transform.position = new Vector3(0, 1000, 0);
			LoadingScreen screen = root.AddComponent<LoadingScreen>();
			screen.WaitTime = wait;
			Obj("Camera", root.transform).AddComponent<Camera>().depth = 10;
			Anim(Obj("Fade", root.transform, 0, 0, 5), GUICtrlAnim.FinishedAction.Disable);
			if (text)
			{
				Text(root.transform, "LoadingText", "Loading...", 0, 0, 5);
			}
			return screen;
		}

		// --- small builders for scene files ---

		/// <summary>A new object under parent (or at the root) at a local position.</summary>
		public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent;
			}
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		/// <summary>A text label object.</summary>
		public static TextMesh Text(Transform parent, string name, string text, float x = 0, float y = 0, float z = 0)
		{
			TextMesh tm = Obj(name, parent, x, y, z).AddComponent<TextMesh>();
			tm.text = text;
			return tm;
		}

		/// <summary>A flat box collider of w by h on the object.</summary>
		public static BoxCollider Box(GameObject go, float w, float h)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(w, h, 0.2f);
			return box;
		}

		/// <summary>A mesh renderer with a blank mesh and material.</summary>
		public static MeshRenderer Mesh(GameObject go)
		{
			go.AddComponent<MeshFilter>().mesh = new Mesh();
			MeshRenderer r = go.AddComponent<MeshRenderer>();
			r.material = Mat(go.name);
			return r;
		}

		/// <summary>A pop-up GUI animation on the object.</summary>
		public static GUICtrlAnim Anim(GameObject go, GUICtrlAnim.FinishedAction end)
		{
			GUICtrlAnim anim = go.AddComponent<GUICtrlAnim>();
			anim.Type = GUICtrlAnim.AnimType.Popup;
			anim.EndType = end;
			return anim;
		}

		/// <summary>A blank material with a name.</summary>
		public static Material Mat(string name)
		{
			Material m = new Material((Shader)null);
			m.name = name;
			return m;
		}

		/// <summary>A blank animation clip of a length in seconds.</summary>
		public static AnimationClip Clip(float length)
		{
			return new AnimationClip { length = length };
		}
	}
}
