// The race levels (race.md J6-J9): buoys with their checkpoints in order from start to finish, the
// player's "#Path", the opponents' "#PathEnemy1".."#PathEnemyN" and the countdown's "#CameraPath". The
// wind blows towards -x: a course along +z is a beam reach, heading +x is in the dead angle.
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The level prefabs of the Captain (PRO Stage 1-4), Steerman (5, 6) and Yachtsman (7) modes.
	/// </summary>
	public static class RaceLevels
	{
		/// <summary>A race against three boats, with the countdown's camera path.</summary>
		[LevelPrefab("PRO Stage 1")]
		static GameObject Captain1()
		{
			GameObject level = Straight("PRO Stage 1", 3, 350, 0);
			Transform cam = Common.Obj("#CameraPath", level.transform).transform;
			CameraNode(cam, -40, 30, -30, 0, 0, 40);
			CameraNode(cam, 40, 20, -10, 0, 0, 20);
			CameraNode(cam, 0, 8, -20, 0, 0, 4);
			return level;
		}

		/// <summary>
		/// A time attack in the rain, as long as the untrimmed sail takes silver (about 55 s) and a trimmed one gold; the tourist's
		/// palm island lies west of the course. Its mini-map, sky and vignette art are blank placeholders in Resources.
		/// </summary>
		[LevelPrefab("PRO Stage 2")]
		static GameObject Captain2()
		{
			GameObject level = Straight("PRO Stage 2", 0, 380, 0);
			SailboatLevel rainy = level.GetComponent<SailboatLevel>();
			rainy.IsRain = true;
			rainy._MiniMapPath = "MiniMaps/PRO Stage 2";
			rainy._SkyBoxPath = "SkyBoxes/Rain";
			rainy._VignettePath = "Vignettes/Rain";
			Resources.Add(rainy._MiniMapPath, Scenery.Tex("MiniMap"));
			Resources.Add(rainy._SkyBoxPath, Common.Mat("SkyRain"));
			Resources.Add(rainy._VignettePath, Scenery.Tex("Vignette"));
			GameObject island = Common.Obj("PalmIsland", level.transform, -20, 0, 90);
			island.tag = "TouristCollider";
			island.AddComponent<BoxCollider>().size = new Vector3(30, 4, 6);
			return level;
		}

		[LevelPrefab("PRO Stage 3")]
		static GameObject Captain3()
		{
			return Straight("PRO Stage 3", 1, 250, 0);
		}

		[LevelPrefab("PRO Stage 4")]
		static GameObject Captain4()
		{
			return Straight("PRO Stage 4", 2, 300, 0);
		}

		[LevelPrefab("PRO Stage 7")]
		static GameObject Yachtsman1()
		{
			return Straight("PRO Stage 7", 3, 350, 30);
		}

		/// <summary>
		/// Two laps of a figure eight (the mode follows the path): up-wind of the line, a left loop over the
		/// top and a right loop under it, so no leg heads into the wind; start and finish share the line.
		/// </summary>
		[LevelPrefab("PRO Stage 5")]
		static GameObject Steerman1()
		{
			GameObject level = Level("PRO Stage 5", 2, 0, 1.5f);
			Gate(level, "Start", 0, 0, 0, 24);
			Gate(level, "Top", 0, 45, 90, 36);
			Gate(level, "Bottom", 0, -45, 90, 36);
			Gate(level, "Finish", 0, 0, 0, 24);
			float[] lap = { 0, 0, 12, 20, 8, 40, -8, 48, -20, 36, -16, 20, 0, 0, 12, -20, 8, -40, -8, -48, -20, -36, -16, -20 };
			Path(level, "#Path", 38, Loop(-10, -13, lap));
			Path(level, "#PathEnemy1", 54, Loop(-14, -10, lap));
			Path(level, "#PathEnemy2", 20, Loop(-6, -16, lap));
			return level;
		}

		/// <summary>A time attack along a gentle S the mode's boat follows, rescuing two castaways (in any order) on the way.</summary>
		[LevelPrefab("PRO Stage 6")]
		static GameObject Steerman2()
		{
			GameObject level = Level("PRO Stage 6", 1, 0, 1);
			level.GetComponent<SailboatLevel>().OrderDoesMatter = false;
			Gate(level, "Start", 0, 0, 0, 40);
			Gate(level, "CP1", 0, 120, 0, 40, true);
			Gate(level, "CP2", 0, 240, 0, 40, true);
			Gate(level, "Finish", 0, 290, 0, 40);
			Path(level, "#Path", 0, 0, -10, 12, 60, 0, 120, -12, 180, 0, 240, 0, 320);
			return level;
		}

		/// <summary>A course along +z: start, two checkpoints, finish; opponents in lanes beside the player.</summary>
		static GameObject Straight(string name, int opponents, float finish, float windOffset)
		{
			GameObject level = Level(name, 1, windOffset, 1);
			Gate(level, "Start", 0, 20, 0, 100);
			Gate(level, "CP1", 0, 20 + (finish - 20) / 3, 0, 100);
			Gate(level, "CP2", 0, 20 + (finish - 20) * 2 / 3, 0, 100);
			Gate(level, "Finish", 0, finish, 0, 100);
			Path(level, "#Path", 0, 0, 0, 0, finish / 2, 0, finish + 100);
			float[] lanes = { -30, -15, 15 };
			for (int i = 0; i < opponents; i++)
			{
				Path(level, "#PathEnemy" + (i + 1), 0, lanes[i], 0, lanes[i], finish / 2, lanes[i], finish + 150);
			}
			return level;
		}

		internal static GameObject Level(string name, int laps, float windOffset, float windMultiplier)
		{
			GameObject go = Engine.CreatePrefab(name);
			SailboatLevel level = go.AddComponent<SailboatLevel>();
			level.FullName = name;
			level.NoOfLaps = laps;
			level.WindAngleOffet = windOffset;
			level.WindMultiplier = windMultiplier;
			level.MapSize = new Rect(-60, -80, 120, 700);
			level._MiniMapPath = level._SkyBoxPath = level._VignettePath = "";
			level.LightColor = Color.white;
			GameObject text = Engine.CreatePrefab("TextOnWater");
			Common.Text(text.transform, "Text", "", 0, 3, 0);
			level.TextOnWater = text;
			return go;
		}

		/// <summary>
		/// A buoy with its checkpoint (a castaway to rescue when castaway): a trigger box width wide across the course, 4 deep,
		/// starting disabled, that whistles when passed. "Start" and "Finish" are start and finish buoys: the level keeps their
		/// width and their Awake makes the checkpoint from its prefab.
		/// </summary>
		internal static void Gate(GameObject level, string name, float x, float z, float yaw, float width, bool castaway = false)
		{
			GameObject bouy = Common.Obj(name, level.transform, x, 0, z);
			bouy.transform.rotation = Quaternion.Euler(0, yaw, 0);
			bool end = name == "Start" || name == "Finish";
			GameObject cp = end ? Engine.CreatePrefab("Checkpoint") : Common.Obj("Checkpoint", bouy.transform);
			cp.transform.localScale = new Vector3(end ? 1 : width, 20, 4);
			cp.AddComponent<BoxCollider>().isTrigger = true;
			cp.AddComponent<ManagedSound>().SampleName = "Checkpoint";
			SailboatBouyCheckpoint checkpoint = castaway ? cp.AddComponent<SailboatBouyCastaway>() : cp.AddComponent<SailboatBouyCheckpoint>();
			checkpoint.PulseSpeed = 1;
			checkpoint.enabled = false;
			if (!end)
			{
				bouy.AddComponent<SailboatBouy>();
				return;
			}
			SailboatLevel sl = level.GetComponent<SailboatLevel>();
			if (name == "Start")
			{
				sl.StartWidth = width;
			}
			else
			{
				sl.FinishWidth = width;
			}
			GameScene.Script<SailboatBouy>(bouy, "SailboatStartFinishBouy", "Prefab", cp, "IsFinish", name == "Finish");
		}

		/// <summary>An RNS path with nodes at the (x, z) pairs; the first node is the start, heading startAngle.</summary>
		internal static void Path(GameObject level, string name, float startAngle, params float[] xz)
		{
			GameObject go = Common.Obj(name, level.transform);
			for (int i = 0; i < xz.Length; i += 2)
			{
				Common.Obj("Node" + (i / 2 + 1), go.transform, xz[i], 0, xz[i + 1]);
			}
			RNS rns = go.AddComponent<RNS>();
			rns.NodesOffsets = new float[0];
			rns.StartAngle = startAngle;
		}

		/// <summary>From (x, z) two laps of the loop, then on past the line.</summary>
		static float[] Loop(float x, float z, float[] lap)
		{
			float[] path = new float[2 + lap.Length * 2 + 4];
			path[0] = x;
			path[1] = z;
			lap.CopyTo(path, 2);
			lap.CopyTo(path, 2 + lap.Length);
			new float[] { 0, 0, 12, 20 }.CopyTo(path, path.Length - 4);
			return path;
		}

		static void CameraNode(Transform path, float x, float y, float z, float tx, float ty, float tz)
		{
			Transform node = Common.Obj("Camera" + (path.childCount + 1), path, x, y, z).transform;
			node.rotation = Quaternion.LookRotation(new Vector3(tx - x, ty - y, tz - z));
		}
	}
}
