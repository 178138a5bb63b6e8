// The flight scene "SailboatRacing_flight_PRO" and its air map "Lake_AIR" (flight-and-visuals.md J1-J15):
// MainLoopFlight wired to its plane, the chase camera, the GUI with its dialogs and game panel, the explosion.
using System;
using UnityEngine;

namespace Host
{
	/// <summary>Placeholder art for the plane: its label tells where it flies, so the screen shows the flight.</summary>
	public class PlaneLabel : MonoBehaviour
	{
		public Plane Plane;

		void LateUpdate()
		{
			Vector3 p = Plane.transform.position;
			GetComponent<TextMesh>().text = string.Format("x {0:F0} y {1:F0} z {2:F0}, heading {3:F0}, pitch {4:F0}, roll {5:F0}, speed {6:F0}",
				p.x, p.y, p.z, Plane.transform.eulerAngles.y, Plane.Pitch, Plane.Roll, Plane.CurrentSpeed);
		}
	}

	/// <summary>
	/// Builds the flight scene. The world has its water at y=0 and the level from FlightLevels; the GUI
	/// stands apart at y=5000 before its own orthographic camera: each dialog is a full-screen panel with
	/// its labels in a column and its buttons in the bottom row.
	/// </summary>
	public static class FlightScene
	{
		/// <summary>The GUI camera's place; dialogs stand 10 units in front of it.</summary>
		static readonly Vector3 GuiOrigin = new Vector3(0, 5000, 0);

		[SceneBuilder(Scenes.Flight)]
		public static void Build()
		{
			Common.Build();
			GameObject go = Common.Obj("Plane");
			go.AddComponent<Rigidbody>();
			go.AddComponent<BoxCollider>().size = new Vector3(6, 2, 6);
			Plane plane = go.AddComponent<Plane>();
			plane.MeshNode = Common.Mesh(Common.Obj("Mesh", go.transform)).transform;
			Common.Text(plane.MeshNode, "Label", "").gameObject.AddComponent<PlaneLabel>().Plane = plane;
			plane.WaterTrails = Emitters(go, "Trail");
			plane.SplashEmitters = Emitters(go, "Splash");
			plane.TakingOffEmitters = Emitters(go, "TakingOff");
			plane.EngineSound = go.AddComponent<ManagedSound>();
			plane.EngineSound.SampleName = "Engine";

			GameObject cam = Common.Obj("Main Camera", null, 0, 5, -20);
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			SmoothFollow follow = cam.AddComponent<SmoothFollow>();
			follow.Target = go.transform;

			MainLoopFlight loop = Common.Obj("MainLoop").AddComponent<MainLoopFlight>();
			loop.plane = plane;
			loop.Camera = follow;
			loop.ExplosionPrefab = Explosion();
			loop.Applauses = new AudioSource[3];
			for (int i = 0; i < 3; i++)
			{
				loop.Applauses[i] = Common.Obj("Applause" + (i + 1), loop.transform).AddComponent<AudioSource>();
			}
			loop.ApplauseSoundLength = 1;
			loop.XPCountTimeWait = 0.5f;
			loop.FogColor = new Color(0.6f, 0.7f, 0.8f, 1);
			loop.FogDensity = 0.002f;

			GameObject route = Common.Obj("Route");
			Common.Mesh(route);
			SailboatPathDrawer drawer = route.AddComponent<SailboatPathDrawer>();
			drawer.SegmentWidth = 2;
			drawer.SegmentLenght = 10;
			drawer.DotsAfter = 2;
			drawer.LineUV = drawer.DotUV = new Rect(0, 0, 1, 1);
			BuildGui();
			Scenery.AddToFlight(loop);
		}

		/// <summary>The air map: the water (tag "Water") and a rock (tag "LevelColliders") to crash into.</summary>
		[SceneBuilder("Lake_AIR")]
		public static void BuildMap()
		{
			GameObject water = Common.Obj("Water", null, 0, -1, 0);
			water.tag = "Water";
			Trigger(water, 2000, 2, 2000);
			Common.Mesh(water);
			GameObject rock = Common.Obj("Rock", null, -120, 0, -20);
			rock.tag = "LevelColliders";
			Trigger(rock, 40, 300, 40);
			Common.Mesh(rock);
		}

		/// <summary>A trigger box of that size on the object.</summary>
		public static BoxCollider Trigger(GameObject go, float x, float y, float z)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(x, y, z);
			box.isTrigger = true;
			return box;
		}

		static ParticleEmitter[] Emitters(GameObject plane, string name)
		{
			return new[] { Common.Obj(name, plane.transform).AddComponent<ParticleEmitter>() };
		}

		/// <summary>The wreck: a ParticleKiller with a rigidbody and a trigger sphere.</summary>
		static ParticleKiller Explosion()
		{
			GameObject go = Engine.CreatePrefab("Explosion");
			go.AddComponent<Rigidbody>();
			SphereCollider sphere = go.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.radius = 3;
			Common.Mesh(go);
			go.AddComponent<TextMesh>().text = "*BOOM*";
			SailboatPlaneExplosion explosion = go.AddComponent<SailboatPlaneExplosion>();
			explosion.LifeTime = 4;
			return explosion;
		}

		static void BuildGui()
		{
			GameObject cam = Common.Obj("GUICamera", null, GuiOrigin.x, GuiOrigin.y, GuiOrigin.z);
			cam.tag = "GUICamera";
			Camera camera = cam.AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 6;
			camera.depth = 1;

			GUISailboat gui = Common.Obj("GUI").AddComponent<GUISailboat>();
			gui.DialogHelp = Dialog("Help", "ButtonOK");
			Common.Mesh(Common.Obj("SpriteHelp", gui.DialogHelp.transform, 0, 1, -0.1f));
			gui.DialogMiniMap = Dialog("MiniMap", "ButtonOK");
			Labels(gui.DialogMiniMap, "TextMode={0}", "TextLevel={0}", "Laps=Laps: {0}");
			Common.Mesh(Common.Obj("MiniMap", gui.DialogMiniMap.transform, 5, 1, -0.1f));
			gui.DialogTapToBegin = Dialog("TapToBegin", "ButtonExit", "ButtonStart");
			Labels(gui.DialogTapToBegin, "TextMode={0}", "TextLevel={0}", "TextGold=Gold: {0}", "TextSilver=Silver: {0}",
				"TextBronze=Bronze: {0}", "TextBestTime=Best time: {0}");
			gui.DialogTapToBeginDuel = Dialog("TapToBeginDuel", "ButtonExit", "ButtonStart");
			Labels(gui.DialogTapToBeginDuel, "TextMode={0}", "TextLevel={0}", "TextBestTime=Best time: {0}");
			gui.DialogCountdown = Dialog("Countdown");
			Labels(gui.DialogCountdown, "Text=Take off!");
			gui.DialogInGame = Dialog("InGame");
			gui.DialogInGame.CustomButtons = new[] { Button(gui.DialogInGame.transform, "ButtonPause", 7.5f, 5) };
			gui.DialogPause = Dialog("Pause", "ButtonResume", "ButtonRestart", "ButtonExit");
			Labels(gui.DialogPause, "Text=Paused");
			Button(gui.DialogPause.transform, "MiniMapON", 6, -4.5f).GetComponent<TextMesh>().text = "Mini-map: on";
			Button(gui.DialogPause.transform, "MiniMapOFF", 6, -4.5f).GetComponent<TextMesh>().text = "Mini-map: off";
			gui.DialogLevelFinished = Finished();
			gui.DialogNextPlayerLevel = NextPlayerLevel();
			gui.DialogRanking = Dialog("Ranking");
			gui.DialogAccept = Dialog("Accept", "YesButton", "NoButton");
			gui.DialogHelp.gameObject.SetActive(false);
			gui.DialogAccept.gameObject.SetActive(false);
			gui.PanelGame = Panel(camera);
		}

		/// <summary>The result dialog with every child name GetGameFinishedState reads.</summary>
		static GUIDialog3DScript Finished()
		{
			GUIDialog3DScript d = Dialog("LevelFinished", "ButtonExit", "ButtonRepeat", "ButtonNext", "ButtonStageUnlocked",
				"ButtonModeUnlocked", "ButtonNextPlayerLevel", "ButtonLastLevel", "ButtonBoatUnlocked");
			Transform t = d.transform;
			Labels(d, "TextMode={0}", "TextLevel={0}", "TextYourTime=Your time: {0}", "TextBestTime_text=Best time:",
				"TextBestTime={0}", "SpriteNewRecord=NEW RECORD!", "Captain_text={0}");
			Common.Mesh(Common.Obj("SpriteMedal", t, 6, 3, -0.1f));
			Labels(Common.Text(t, "NextStageLocked", "Next stage locked", 2, -2, -0.2f), "Text3={0} {1} to go");
			Transform xp = Common.Obj("XP", t, -4, -1).transform;
			Labels(xp, "TextLevelName={0}", "TextLevel=Level {0}", "TextXP={0} XP", "TextXPGained=+{0}", "TextXPNextLevel=Level up!",
				"TextXPMaxLevel=Top level");
			Common.Anim(xp.FindChild("TextXPGained").gameObject, GUICtrlAnim.FinishedAction.Nothing);
			GameObject bar = Common.Obj("ProgressXP", xp, 4, 0, -0.1f);
			Common.Mesh(bar);
			bar.AddComponent<GUIRectC>().Wymiary = new Vector2(4, 0.5f);
			bar.AddComponent<GUICtrlProgressBar>();
			return d;
		}

		/// <summary>The skill dialog: per skill "Upgrade&lt;Skill&gt;" with ButtonAdd, ButtonSub, Current, Increase, Name.</summary>
		static GUIDialog3DScript NextPlayerLevel()
		{
			GUIDialog3DScript d = Dialog("NextPlayerLevel");
			Labels(d, "TextLevel=New rank: {0}", "TextLevelNo=Level {0}", "TextPointsLeft=Points left: {0}/{1}");
			Common.Anim(Button(d.transform, "ButtonClose", 6, -4.5f).gameObject, GUICtrlAnim.FinishedAction.Nothing);
			float y = 1;
			foreach (Skill skill in Enum.GetValues(typeof(Skill)))
			{
				Transform row = Common.Obj("Upgrade" + skill, d.transform, 0, y).transform;
				Labels(row, "Name={0}", "Current={0}", "Increase=+{0}");
				Common.Anim(Button(row, "ButtonSub", 3, 0).gameObject, GUICtrlAnim.FinishedAction.Nothing);
				Common.Anim(Button(row, "ButtonAdd", 6.5f, 0).gameObject, GUICtrlAnim.FinishedAction.Nothing);
				y -= 1.3f;
			}
			return d;
		}

		/// <summary>The game panel and the prefabs it instantiates in flight.</summary>
		static SailboatPanel Panel(Camera camera)
		{
			GameObject go = Common.Obj("Panel", null, GuiOrigin.x, GuiOrigin.y, GuiOrigin.z + 12);
			SailboatPanel panel = go.AddComponent<SailboatPanel>();
			panel._GuiCamera = camera;
			panel.Zoomer = go.AddComponent<GUICtrlZoomer>();
			panel.PrefabPlaneAccelerometer = (SailboatPlaneController)Internal(Engine.CreatePrefab("PlaneAccelerometer"), "SailboatPlaneAccelerometer");

			GameObject time = Engine.CreatePrefab("PanelTimeAttack");
			SailboatGamePanel gp = (SailboatGamePanel)Internal(time, "SailboatGamePanelTimeAttack");
			gp.TextTime = Common.Text(time.transform, "TextTime", "00:00:00", -6, 5);
			GameObject medal = Common.Obj("SpriteMedal", time.transform, -3, 5);
			Common.Mesh(medal);
			medal.AddComponent<GUIRectC>().Wymiary = new Vector2(1, 1);
			Set(gp, "SpriteMedal", Common.Anim(medal, GUICtrlAnim.FinishedAction.Disable));
			Set(gp, "GhostTime", Labels(time.transform, "GhostTime=")[0]);
			panel.PrefabPanelTimeAttack = gp;

			panel.PrefabPanelCheckpointOnCollect = Notify("CheckpointOnCollect", false);
			panel.PrefabPanelCheckpointAlways = Notify("CheckpointAlways", true);
			GameObject wind = Engine.CreatePrefab("WindDisplay");
			panel.PrefabWindDisplay = wind.AddComponent<SailboatWindController>();
			panel.PrefabWindDisplay.CtrlWind = Common.Text(wind.transform, "Arrow", "wind", 6, -5.5f).transform;
			return panel;
		}

		/// <summary>A checkpoint notifier prefab with its small dialog and "TextCheckpoint".</summary>
		static SailboatCheckpointNotify Notify(string name, bool always)
		{
			GameObject go = Engine.CreatePrefab(name);
			SailboatCheckpointNotify notify = go.AddComponent<SailboatCheckpointNotify>();
			notify.AlwaysVisible = always;
			GameObject d = Common.Obj("Dialog", go.transform, 0, 3.5f);
			Common.Box(d, 6, 1);
			notify.Dialog = d.AddComponent<GUIDialog3DScript>();
			notify.Dialog.CustomButtons = notify.Dialog.DontDrag = new Collider[0];
			Common.Anim(d, GUICtrlAnim.FinishedAction.Disable);
			Common.Text(d.transform, "TextCheckpoint", "Checkpoint {0}/{1}", 0, 0, -0.2f);
			return notify;
		}

		/// <summary>A full-screen dialog with its buttons in rows of four at the bottom, 4 units apart from x=-6.</summary>
		static GUIDialog3DScript Dialog(string name, params string[] buttons)
		{
			GameObject go = Common.Obj(name, null, GuiOrigin.x, GuiOrigin.y, GuiOrigin.z + 10);
			Common.Box(go, 18, 12);
			GUIDialog3DScript dialog = go.AddComponent<GUIDialog3DScript>();
			dialog.DontDrag = new Collider[0];
			dialog.MinDragRequired = 20;
			dialog.CustomButtons = new Collider[buttons.Length];
			for (int i = 0; i < buttons.Length; i++)
			{
				dialog.CustomButtons[i] = Button(go.transform, buttons[i], -6 + 4 * (i % 4), -4.5f + 1.3f * (i / 4));
			}
			Common.Anim(go, GUICtrlAnim.FinishedAction.Disable);
			return dialog;
		}

		/// <summary>A button: a box collider with its name (less "Button") as its label.</summary>
		static Collider Button(Transform parent, string name, float x, float y)
		{
			return Common.Box(Common.Text(parent, name, name.Replace("Button", ""), x, y, -0.2f).gameObject, 3.5f, 1.2f);
		}

		/// <summary>Labels "Name=template" in a column (in a dialog from y=4 down); each has a renderer, so it can be hidden.</summary>
		static TextMesh[] Labels(Component parent, params string[] labels)
		{
			TextMesh[] result = new TextMesh[labels.Length];
			for (int i = 0; i < labels.Length; i++)
			{
				string[] s = labels[i].Split(new[] { '=' }, 2);
				result[i] = Common.Text(parent.transform, s[0], s[1], parent is GUIDialog3DScript ? -4 : 0, parent is GUIDialog3DScript ? 4 - i : -0.6f * i, -0.2f);
				result[i].gameObject.AddComponent<MeshRenderer>();
			}
			return result;
		}

		/// <summary>Adds a game class that the game assembly keeps internal.</summary>
		static Component Internal(GameObject go, string type)
		{
			return go.AddComponent(typeof(Plane).Assembly.GetType(type));
		}

		static void Set(object target, string field, object value)
		{
			target.GetType().GetField(field).SetValue(target, value);
		}
	}
}
