// The race scene "SailboatRacing_game_PRO" (race.md J1-J12) and the map scene "Lake": the main camera
// with MainLoop, the GUI camera with GUISailboat's dialogs, the arrow to the next buoy and the control panel
// with its controller prefabs, the player's boat (with the ramming achievement), the opponents' boat slots
// and the ghost; blank placeholder art.
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Builds the race scene. The GUI stands 10 units in front of the GUI camera, far above the lake, so
	/// x -8.6..8.6 and y -5.7..5.7 fill the screen; the dialogs are children of "GUI" and a typed path
	/// reads "GUI/Pause/ButtonResume". Controllers are made by the panel as "GUI/PanelGame/#Name(Clone)".
	/// </summary>
	public static class GameScene
	{
		internal static Transform s_Gui;

		/// <summary>The GUI camera far above the lake and the "GUI" root 10 units before it (s_Gui).</summary>
		internal static Camera GuiCamera()
		{
			GameObject guiCamera = Common.Obj("GUICamera", null, 0, 5000, 0);
			guiCamera.tag = "GUICamera";
			Camera guiCam = guiCamera.AddComponent<Camera>();
			guiCam.depth = 1;
			s_Gui = Common.Obj("GUI", null, 0, 5000, 10).transform;
			return guiCam;
		}

		/// <summary>The route drawn to the next checkpoint: segments of that width and length, dots after the last.</summary>
		internal static SailboatPathDrawer Route(float width, float length, int dotsAfter)
		{
			GameObject route = Common.Obj("Route");
			Common.Mesh(route);
			SailboatPathDrawer drawer = route.AddComponent<SailboatPathDrawer>();
			drawer.SegmentWidth = width;
			drawer.SegmentLenght = length;
			drawer.DotsAfter = dotsAfter;
			return drawer;
		}

		/// <summary>The main camera following the boat.</summary>
		internal static GameObject MainCamera(Boat boat)
		{
			GameObject camera = Common.Obj("MainCamera", null, 0, 8, -20);
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			FallowCameraScript follow = camera.AddComponent<FallowCameraScript>();
			follow.LookAt = boat.LookAtMe;
			follow.LookAtHelper = Common.Obj("LookAtHelper").transform;
			follow.RotateWithTarget = true;
			follow.Height = 8;
			follow.Distance = 20;
			follow.RotationDamping = follow.HeightDamping = 3;
			return camera;
		}

		[SceneBuilder(Scenes.Game)]
		public static void Build()
		{
			Common.Build();
			Camera guiCam = GuiCamera();
			GUISailboat gui = guiCam.gameObject.AddComponent<GUISailboat>();

			Boat boat = PlayerBoat();
			boat.gameObject.AddComponent<BanditAchievement>();
			Transform opponents = Common.Obj("Opponents").transform;
			for (int i = 1; i <= 3; i++)
			{
				GameObject slot = BoatObject("Opponent" + i, opponents);
				Setup(slot.AddComponent<SailboatBoatNPC>()).WaypointTolerance = 12;
				slot.AddComponent<SailboatLapCounter>();
				slot.SetActive(false);
			}
			GameObject ghost = Common.Obj("Ghost");
			SailboatGhostPlayer ghostPlayer = ghost.AddComponent<SailboatGhostPlayer>();
			ghostPlayer.Sailboat = GhostHull("Sailboat", ghost.transform);
			ghostPlayer.Speedboat = GhostHull("Speedboat", ghost.transform);
			SailboatPathDrawer drawer = Route(1.5f, 4, 3);
			drawer.LineUV = new Rect(0, 0, 1, 0.5f);
			drawer.DotUV = new Rect(0, 0.5f, 1, 0.5f);

			GameObject camera = MainCamera(boat);
			MainLoop loop = camera.AddComponent<MainLoop>();
			loop.CameraPramsStationary = CameraParams();
			loop.CameraParamsRotating = CameraParams();
			loop.OpponentsContainer = opponents;
			loop.Boat = boat;
			loop.ApplauseSoundLength = 0.5f;
			loop.XPCountTimeWait = 0.5f;
			loop.Applauses = new AudioSource[3];
			for (int i = 0; i < 3; i++)
			{
				loop.Applauses[i] = Common.Obj("Applause" + (i + 1), camera.transform).AddComponent<AudioSource>();
			}

			gui.PanelGame = Panel(guiCam);
			gui.DialogPause = PauseDialog();
			Dialogs(gui, "Get ready...", "Steer with the wheel, trim the sail with the slider.");
			GameObject arrow = Common.Obj("DirectionArrow", s_Gui, 0, 3.5f, 0);
			GUISailboatDirectionNotifier notifier = arrow.AddComponent<GUISailboatDirectionNotifier>();
			notifier.Renderer = Common.Mesh(arrow);
			Common.Anim(arrow, GUICtrlAnim.FinishedAction.Disable);
			notifier.Width = notifier.Height = 1.5f;
			Scenery.AddToGame(loop, gui, guiCam);
		}

		/// <summary>The dialogs of the race and the flight, all but the pause menu; the countdown's and the help's texts differ.</summary>
		internal static void Dialogs(GUISailboat gui, string countdown, string help)
		{
			gui.DialogInGame = Dialog("InGame", 7.2f, 4.9f, 2.5f, 1.2f, false, "ButtonPause", "II", 0, 0);
			gui.DialogTapToBegin = Dialog("TapToBegin", 0, 0, 17, 11, false, "ButtonStart", "Tap to begin", 3.5f, -4.5f, "ButtonExit", "Exit", -3.5f, -4.5f);
			Labels(gui.DialogTapToBegin, "TextMode", "{0}", "TextLevel", "{0}", "TextGold", "Gold: {0}", "TextSilver", "Silver: {0}",
				"TextBronze", "Bronze: {0}", "TextBestTime", "Best time: {0}");
			gui.DialogTapToBeginDuel = Dialog("TapToBeginDuel", 0, 0, 17, 11, false, "ButtonStart", "Tap to begin", 3.5f, -4.5f, "ButtonExit", "Exit", -3.5f, -4.5f);
			Labels(gui.DialogTapToBeginDuel, "TextMode", "{0}", "TextLevel", "{0}", "TextDuel", "Duel: win it for a bronze medal", "TextBestTime", "Best time: {0}");
			gui.DialogAccept = Dialog("Accept", 0, 0, 17, 11, false, "YesButton", "Yes", 3.5f, -4.5f, "NoButton", "No", -3.5f, -4.5f);
			gui.DialogLevelFinished = FinishedDialog();
			gui.DialogCountdown = Dialog("Countdown", 0, 2, 6, 2, false);
			Label(gui.DialogCountdown.transform, "Text", countdown, 0, 0);
			gui.DialogHelp = Dialog("Help", 0, 0, 17, 11, false, "ButtonOK", "OK", 0, -4.5f);
			Common.Mesh(Common.Obj("SpriteHelp", gui.DialogHelp.transform, 0, 0.5f, -0.1f));
			Label(gui.DialogHelp.transform, "Text", help, 0, 4);
			gui.DialogNextPlayerLevel = SkillDialog();
			gui.DialogRanking = Dialog("Ranking", 0, 0, 17, 11, false, "ButtonOK", "OK", 0, -4.5f);
			Labels(gui.DialogRanking, "StageName", "{0}");
			for (int i = 1; i <= 4; i++)
			{
				Label(gui.DialogRanking.transform, "Pos" + i, "{0}", -3, 3 - 1.2f * i);
				Label(gui.DialogRanking.transform, "Time" + i, "{0}", 3, 3 - 1.2f * i);
			}
			gui.DialogMiniMap = Dialog("MiniMap", 0, 0, 17, 11, false, "ButtonOK", "OK", 0, -4.5f);
			Labels(gui.DialogMiniMap, "TextMode", "{0}", "TextLevel", "{0}", "Laps", "Laps: {0}");
			Common.Mesh(Common.Obj("MiniMap", gui.DialogMiniMap.transform, 0, -1, -0.1f));
		}

		/// <summary>The map: the water (and the scenery of Scenery.AddToMap).</summary>
		[SceneBuilder("Lake")]
		public static void BuildLake()
		{
			GameObject water = Common.Obj("Lake", null, 0, -0.5f, 0);
			Common.Mesh(water);
			water.transform.localScale = new Vector3(1000, 1, 1000);
			Scenery.AddToMap(water);
		}

		// --- the boats

		/// <summary>The player's boat: sounds, turn-around sign, lap counter, ghost recorder and compass.</summary>
		internal static Boat PlayerBoat()
		{
			GameObject go = BoatObject("Boat", null);
			Boat boat = Setup(go.AddComponent<Boat>());
			boat.SailAngleEmitter = new ParticleEmitter[0];
			boat.FullSailPercent = 0.5f;
			boat._SpeedboatSoundCurve = new AnimationCurve(new Keyframe(0, 0.8f), new Keyframe(1, 1.2f));
			boat.LookAtMe = Common.Obj("LookAtMe", go.transform, 0, 1, 4).transform;
			boat.TurnAroundText = Common.Mesh(Common.Text(go.transform, "TurnAround", "TURN AROUND NOW!", 0, 4, 0).gameObject);
			boat.TurnAroundText.enabled = false;
			foreach (string sound in new[] { "SailFree", "SailFull", "Slide", "ScooterThrottle" })
			{
				Common.Obj("Audio" + sound, go.transform).AddComponent<ManagedSound>().SampleName = sound;
			}
			go.AddComponent<SailboatLapCounter>();
			go.AddComponent<SailboatGhost>();
			go.AddComponent<TouristAchievement>();
			go.AddComponent<CompassShow>()._Renderers = new[] { Common.Mesh(Common.Obj("Compass", go.transform, 0, 2, 0)) };
			return boat;
		}

		/// <summary>A boat root: rigidbody, collider tagged "Boat", the disabled "#Physics" and hull "boat01".</summary>
		static GameObject BoatObject(string name, Transform parent)
		{
			GameObject go = Common.Obj(name, parent);
			go.tag = "Boat";
			go.AddComponent<Rigidbody>();
			go.AddComponent<BoxCollider>().size = new Vector3(2, 3, 6);
			SailboatBoatPhysics physics = Common.Obj("#Physics", go.transform).AddComponent<SailboatBoatPhysics>();
			// The speed tables an editor's Reset gives a new component.
			typeof(SailboatBoatPhysics).GetMethod("Reset", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(physics, null);
			physics.DeadAngle = 30;
			physics.MaxSpeed = 30;
			physics.enabled = false;
			GameObject hull = Common.Obj("boat01", go.transform);
			Common.Mesh(hull);
			Animation anim = hull.AddComponent<Animation>();
			foreach (string clip in new[] { "w_lewo", "w_prawo", "flap" })
			{
				anim.AddClip(Common.Clip(1), clip);
			}
			Common.Mesh(Common.Obj("Sail", Common.Obj("joint1", hull.transform).transform));
			return go;
		}

		static T Setup<T>(T boat) where T : SailboatBoat
		{
			boat.m_HighSpeedEmitter = new ParticleEmitter[0];
			boat.SteerSensetivity = 1;
			boat.HighSpeedPercent = 0.8f;
			boat.LeanFromRotation = boat.LeanFromWindForce = 10;
			return boat;
		}

		static GameObject GhostHull(string name, Transform parent)
		{
			GameObject go = Common.Obj(name, parent);
			Common.Mesh(go);
			go.AddComponent<MeshColorer>();
			return go;
		}

		internal static MainLoop.CameraParams CameraParams()
		{
			return new MainLoop.CameraParams { MinDistance = 12, MaxDistance = 30, MinHeight = 5, MaxHeight = 14 };
		}

		// --- the GUI

		/// <summary>A dialog under "GUI", inactive, with its collider and buttons (name, label, x, y)...</summary>
		internal static GUIDialog3DScript Dialog(string name, float x, float y, float w, float h, bool anim, params object[] buttons)
		{
			return Dialog(s_Gui, name, x, y, w, h, anim, false, buttons);
		}

		static GUIDialog3DScript Dialog(Transform parent, string name, float x, float y, float w, float h, bool anim, bool active, params object[] buttons)
		{
			GameObject go = Common.Obj(name, parent, x, y, 0);
			Common.Box(go, w, h);
			GUIDialog3DScript dialog = go.AddComponent<GUIDialog3DScript>();
			dialog.DontDrag = new Collider[0];
			dialog.MinDragRequired = 20;
			if (anim)
			{
				Common.Anim(go, GUICtrlAnim.FinishedAction.Disable);
			}
			dialog.CustomButtons = new Collider[buttons.Length / 4];
			for (int i = 0; i < buttons.Length; i += 4)
			{
				dialog.CustomButtons[i / 4] = Button(go.transform, (string)buttons[i], (string)buttons[i + 1],
					System.Convert.ToSingle(buttons[i + 2]), System.Convert.ToSingle(buttons[i + 3]));
			}
			go.SetActive(active);
			return dialog;
		}

		/// <summary>A button: a label with a renderer and a collider.</summary>
		internal static Collider Button(Transform parent, string name, string label, float x, float y, float w = 3.6f)
		{
			return Common.Box(Label(parent, name, label, x, y).gameObject, w, 1.1f);
		}

		/// <summary>A label with a renderer; texts with {0} are the templates the game formats.</summary>
		internal static TextMesh Label(Transform parent, string name, string text, float x, float y)
		{
			TextMesh tm = Common.Text(parent, name, text, x, y, -0.2f);
			Common.Mesh(tm.gameObject);
			return tm;
		}

		/// <summary>Labels (name, text) stacked from the top of a dialog.</summary>
		internal static void Labels(GUIDialog3DScript dialog, params string[] labels)
		{
			for (int i = 0; i < labels.Length; i += 2)
			{
				Label(dialog.transform, labels[i], labels[i + 1], 0, 4.5f - 0.6f * i);
			}
		}

		static GUICtrlAnim AnimButton(Transform parent, string name, string label, float x, float y, float w = 3.6f)
		{
			return Common.Anim(Button(parent, name, label, x, y, w).gameObject, GUICtrlAnim.FinishedAction.Disable);
		}

		/// <summary>The pause menu: resume, restart, exit and the on/off toggles (race.md J11).</summary>
		static GUIDialog3DScript PauseDialog()
		{
			GUIDialog3DScript d = Dialog("Pause", 0, 0, 17, 11, false, "ButtonResume", "Resume", -5.5f, 4, "ButtonRestart", "Restart", 0, 4,
				"ButtonExit", "Exit", 5.5f, 4, "GhostON", "Ghost: on", -3, 2, "GhostOFF", "Ghost: off", -3, 2,
				"MiniMapON", "Map: on", -3, 0.5f, "MiniMapOFF", "Map: off", -3, 0.5f, "SailorON", "Sailor: on", -3, -1, "SailorOFF", "Sailor: off", -3, -1);
			Label(d.transform, "Sailor", "Hired sailor", -7, -1);
			Transform wheel = Common.Obj("Wheel", d.transform, 3, 2).transform;
			Label(wheel, "Text", "Compass", 0, 1);
			Button(wheel, "WheelON", "Compass: on", 0, 0);
			Button(wheel, "WheelOFF", "Compass: off", 0, 0);
			Transform sail = Common.Obj("Sail", d.transform, 3, -1).transform;
			Label(sail, "Text", "Sail control", 0, 1);
			Button(sail, "ButtonSailCasual", "Casual", -1.5f, 0, 2.8f);
			Button(sail, "ButtonSailPro", "Pro", 1.5f, 0, 2.8f);
			return d;
		}

		/// <summary>The results: medal, times, captain's words, XP bar and the unlock buttons (race.md J12).</summary>
		internal static GUIDialog3DScript FinishedDialog()
		{
			GUIDialog3DScript d = Dialog("LevelFinished", 0, 0, 17, 11, true, "ButtonExit", "Exit", -6.3f, -3.4f,
				"ButtonNext", "Next", 2.1f, -3.4f, "ButtonLastLevel", "Levels", 6.3f, -3.4f,
				"ButtonStageUnlocked", "New stage!", -6.3f, -4.7f, "ButtonModeUnlocked", "New mode!", -2.1f, -4.7f,
				"ButtonBoatUnlocked", "New boat!", 2.1f, -4.7f, "ButtonNextPlayerLevel", "Rank up!", 6.3f, -4.7f);
			Transform t = d.transform;
			GUICtrlAnim repeat = AnimButton(t, "ButtonRepeat", "Repeat", -2.1f, -3.4f);
			d.CustomButtons = (Collider[])ArrayUtil.Add(d.CustomButtons, repeat.collider, typeof(Collider));
			Labels(d, "TextMode", "{0}", "TextLevel", "{0}", "TextYourTime", "Your time: {0}");
			Common.Mesh(Common.Obj("SpriteMedal", t, -6, 3.3f, -0.1f));
			Label(t, "TextBestTime_text", "Best time:", -2, 2.2f);
			Label(t, "TextBestTime", "{0}", 2, 2.2f);
			Label(t, "SpriteNewRecord", "NEW RECORD!", 0, 2.2f);
			Label(t, "Captain_text", "{0}", 0, 1.3f);
			Label(t, "TextNameGC", "", -6, 1.3f);
			Label(t, "TextTimeGC", "", 6, 1.3f);
			Transform xp = Common.Obj("XP", t, 0, 0.2f).transform;
			Label(xp, "TextLevelName", "{0}", -5.5f, 0);
			Label(xp, "TextLevel", "Rank {0}", -5.5f, -0.8f);
			Label(xp, "TextXP", "XP: {0}", 0, 0);
			Common.Anim(Label(xp, "TextXPGained", "+{0}", 3, 0).gameObject, GUICtrlAnim.FinishedAction.Disable);
			Label(xp, "TextXPNextLevel", "Next rank!", 6, 0);
			Label(xp, "TextXPMaxLevel", "Top rank", 6, -0.8f);
			GameObject bar = Common.Obj("ProgressXP", xp, -1.5f, -0.8f, -0.1f);
			Common.Mesh(bar);
			bar.AddComponent<GUIRectC>().Wymiary = new Vector2(3, 0.4f);
			bar.AddComponent<GUICtrlProgressBar>();
			Label(Common.Obj("NextStageLocked", t, 0, -2).transform, "Text3", "{0} {1} more for the next stage", 0, 0);
			return d;
		}

		/// <summary>The skill dialog of a new rank: "Upgrade[Skill]" rows with add and take-back buttons.</summary>
		static GUIDialog3DScript SkillDialog()
		{
			GUIDialog3DScript d = Dialog("NextPlayerLevel", 0, 0, 17, 11, true);
			Labels(d, "TextLevel", "{0}", "TextLevelNo", "Rank {0}");
			AnimButton(d.transform, "ButtonClose", "Close", 0, -4.5f);
			Label(d.transform, "TextPointsLeft", "Points left: {0}/{1}", 0, -3.3f);
			int i = 0;
			foreach (Skill skill in System.Enum.GetValues(typeof(Skill)))
			{
				Transform row = Common.Obj("Upgrade" + skill, d.transform, 0, 2.6f - 1.3f * i++).transform;
				Label(row, "Name", "{0}", -6, 0);
				Label(row, "Current", "{0}", -2.5f, 0);
				Label(row, "Increase", "+{0}", 0, 0);
				AnimButton(row, "ButtonSub", "-", 3.5f, 0, 1.5f);
				AnimButton(row, "ButtonAdd", "+", 6, 0, 1.5f);
			}
			return d;
		}

		// --- the control panel and its prefabs

		/// <summary>SailboatPanel with the pinch zoomer and every controller prefab it instantiates.</summary>
		internal static SailboatPanel Panel(Camera guiCam)
		{
			GameObject go = Common.Obj("PanelGame", s_Gui);
			SailboatPanel panel = go.AddComponent<SailboatPanel>();
			panel._GuiCamera = guiCam;
			GameObject zoom = Common.Obj("Zoomer", go.transform, 0, 0.8f, 1);
			panel.Zoomer = zoom.AddComponent<GUICtrlZoomer>();
			panel.Zoomer.Collider = Common.Box(zoom, 10, 6);
			panel.Zoomer.Camera = guiCam;

			panel.PrefabSailHorizontal = Sail("SailHorizontal", -90);
			panel.PrefabSailVertical = Sail("SailVertical", 0);
			panel.PrefabSailYachtsman = Prefab<SailboatSailYachtsman>("SailYachtsman");
			Label(panel.PrefabSailYachtsman.transform, "Text", "Hired sailor trims the sail", 5, -4.6f);
			GameObject thrust = Engine.CreatePrefab("Thrust");
			GUICtrlButton brake = Button(thrust.transform, "Brake", "Brake", 6, -4.3f).gameObject.AddComponent<GUICtrlButton>();
			panel.PrefabThrust = Script<SailboatBoatController>(thrust, "SailboatThrustButton", "Button", brake);
			GameObject casual = Engine.CreatePrefab("SteerCasual");
			panel.PrefabSteerCasual = Script<SailboatBoatController>(casual, "SailboatSteerCasual", "Ctrl", Wheel(casual.transform, 3));
			GameObject pro = Engine.CreatePrefab("SteerPro");
			panel.PrefabSteerPro = Script<SailboatBoatController>(pro, "SailboatSteerPro", "Ctrl", Wheel(pro.transform, 0),
				"MaxAngle", 45f, "Sensetivity", 1f);
			GameObject speedboat = Engine.CreatePrefab("SteerSpeedboat");
			KineticScroll slider = Slider(speedboat.transform, -5, -4.9f, 90, 60, 25);
			slider.CurrentScroll = slider.WantedScroll = 0;
			panel.PrefabSteerSpeedboat = Script<SailboatBoatController>(speedboat, "SailboatSteerSpeedboat", "Ctrl", Wheel(speedboat.transform, 0),
				"Slider", slider);
			panel.PrefabSteerSpeedboat.Ctrl.MaxAngle = 60;
			panel.PrefabWindDisplay = Wind("WindDisplay");
			panel.PrefabWindControl = Wind("WindControl");
			panel.PrefabSailDisplay = SailDisplay();
			panel.PrefabPanelRace = RacePanel();
			panel.PrefabPanelDuel = DuelPanel();
			panel.PrefabPanelTimeAttack = TimeAttackPanel();
			panel.PrefabPanelCheckpointAlways = Checkpoints("CheckpointsAlways", true);
			panel.PrefabPanelCheckpointOnCollect = Checkpoints("CheckpointsOnCollect", false);
			return panel;
		}

		static T Prefab<T>(string name) where T : Component
		{
			return Engine.CreatePrefab(name).AddComponent<T>();
		}

		/// <summary>Adds a script the game keeps internal (a class without "public") and sets its fields by name.</summary>
		internal static T Script<T>(GameObject go, string type, params object[] fields) where T : Component
		{
			Component c = go.AddComponent(typeof(SailboatBoat).Assembly.GetType(type));
			for (int i = 0; i < fields.Length; i += 2)
			{
				c.GetType().GetField((string)fields[i]).SetValue(c, fields[i + 1]);
			}
			return (T)c;
		}

		/// <summary>The steering wheel (bottom left) with its turning sound; drag its "Rim" sideways to turn it.</summary>
		static GUICtrlRotate Wheel(Transform parent, float returnSpeed)
		{
			TextMesh wheel = Label(parent, "Wheel", "(+)", -6, -3.3f);
			Common.Box(wheel.gameObject, 3.4f, 3.4f);
			Common.Text(wheel.transform, "Rim", "o", 0, 1.5f, -0.1f);
			GUICtrlRotate ctrl = wheel.gameObject.AddComponent<GUICtrlRotate>();
			wheel.gameObject.AddComponent<ManagedSound>().SampleName = "Scroll";
			ctrl.MinAngle = -120;
			ctrl.MaxAngle = 120;
			ctrl.ReturnSpeed = returnSpeed;
			return ctrl;
		}

		/// <summary>A slider: the "Knob" moves along a "Track" whose up is turned by angle (scale: track units per screen unit).</summary>
		static KineticScroll Slider(Transform parent, float x, float y, float angle, float range, float scale)
		{
			GameObject track = Common.Obj("Track", parent, x, y, 0);
			track.transform.localScale = Vector3.one / scale;
			TextMesh knob = Label(track.transform, "Knob", "[=]", 0, 0);
			knob.transform.localScale = Vector3.one * scale;
			knob.transform.localRotation = Quaternion.Euler(0, 0, angle);
			Common.Box(knob.gameObject, 1.2f, 1.2f);
			KineticScroll scroll = track.AddComponent<KineticScroll>();
			scroll.Target = knob.transform;
			// A drag of one screen unit (55.4 pixels on a 960-wide screen) moves the knob one unit.
			scroll.Sensetivity = 17.32f * scale;
			scroll.ReturnSpeed = 5;
			scroll.Friction = 50;
			scroll.MaxScroll = range;
			scroll.CurrentScroll = scroll.WantedScroll = range / 2;
			return scroll;
		}

		/// <summary>The sail slider (bottom right): its middle is the sail along the hull, the ends 90 degrees out.</summary>
		static SailboatBoatController Sail(string name, float angle)
		{
			GameObject sail = Engine.CreatePrefab(name);
			KineticScroll slider = angle == 0 ? Slider(sail.transform, 7.5f, -2.7f, 0, 4, 1) : Slider(sail.transform, 5, -4.4f, angle, 4, 1);
			return Script<SailboatBoatController>(sail, "SailboatSailCasual", "Slider", slider, "ChangeSpeed", 2f, "ShakeAmplitude", 0.03f,
				"UpArrow", Label(slider.transform, "UpArrow", "^ trim", 0, 1).gameObject,
				"DownArrow", Label(slider.transform, "DownArrow", "v trim", 0, -1).gameObject);
		}

		internal static SailboatWindController Wind(string name)
		{
			SailboatWindController wind = Prefab<SailboatWindController>(name);
			wind.CtrlWind = Label(wind.transform, "Wind", "wind ->", 0, 4.8f).transform;
			return wind;
		}

		/// <summary>The sail icon (a GUIRectC the display switches between full and empty art) over its background.</summary>
		static SailboatSailDisplay SailDisplay()
		{
			SailboatSailDisplay display = Prefab<SailboatSailDisplay>("SailDisplay");
			GameObject back = Common.Obj("Background", display.transform, 0, -4.6f, 0);
			Common.Mesh(back);
			display.Filter = back.GetComponent<MeshFilter>();
			GameObject icon = Common.Obj("SailIcon", back.transform, 0, 0, -0.1f);
			Common.Mesh(icon);
			icon.AddComponent<GUIRectC>().Wymiary = new Vector2(1, 1);
			display.Sail = icon.AddComponent<GUICtrlRotate>();
			display.Radius = 1;
			display.UVFull = new Rect(0, 0, 0.5f, 1);
			display.UVEmpty = new Rect(0.5f, 0, 0.5f, 1);
			return display;
		}

		/// <summary>The medal sprite of the live panels: a GUIRectC whose UVs pick the medal.</summary>
		static GUICtrlAnim Medal(Transform parent)
		{
			GameObject medal = Common.Obj("SpriteMedal", parent, -7.6f, 3.9f, -0.1f);
			Common.Mesh(medal);
			medal.AddComponent<GUIRectC>().Wymiary = new Vector2(1, 1);
			return Common.Anim(medal, GUICtrlAnim.FinishedAction.Disable);
		}

		static SailboatGamePanel GamePanel(GameObject go, string type, params object[] fields)
		{
			SailboatGamePanel panel = Script<SailboatGamePanel>(go, type, fields);
			panel.TextTime = Label(panel.transform, "TextTime", "00:00:00", -6.5f, 5);
			panel.RefreshPeriod = 0.5f;
			Label(panel.transform, "SailingUpwindText", "Sailing upwind! Bear away from the wind.", 0, 3);
			return panel;
		}

		/// <summary>The race panel: "Entry0".."Entry3" rows of racer and checkpoint time, sorted by the game.</summary>
		static SailboatGamePanel RacePanel()
		{
			GameObject go = Engine.CreatePrefab("PanelRace");
			GUIDialog3DScript dialog = Dialog(go.transform, "Standings", -6.5f, 2.5f, 3, 3, false, true);
			for (int i = 0; i < 4; i++)
			{
				Transform row = Common.Obj("Entry" + i, dialog.transform, 0, 1.5f - 0.8f * i).transform;
				Label(row, "TextPlayer", (i + 1) + ". {0}", -0.5f, 0);
				Label(row, "TextTime", "{0:0.00}", 1.5f, 0);
			}
			return GamePanel(go, "SailboatGamePanelRace", "Dialog", dialog);
		}

		/// <summary>The duel panel: position, gap to the first and the medal the position would earn.</summary>
		static SailboatGamePanel DuelPanel()
		{
			GameObject go = Engine.CreatePrefab("PanelDuel");
			GUIDialog3DScript dialog = Dialog(go.transform, "Standings", -6.5f, 2.5f, 3, 2, false, true);
			Label(dialog.transform, "Position", "Position {0}/{1}", 0, 0.5f);
			Label(dialog.transform, "TimeToFirst", "{0}", 0, -0.5f);
			return GamePanel(go, "SailboatGamePanelRace2", "Dialog", dialog, "SpriteMedal", Medal(go.transform), "ShowMedal", true);
		}

		/// <summary>The time attack panel: clock, the medal the time would earn and the gap to the ghost.</summary>
		internal static SailboatGamePanel TimeAttackPanel()
		{
			GameObject go = Engine.CreatePrefab("PanelTimeAttack");
			return GamePanel(go, "SailboatGamePanelTimeAttack", "SpriteMedal", Medal(go.transform),
				"GhostTime", Label(go.transform, "GhostTime", "", -6.5f, 4.2f));
		}

		internal static SailboatCheckpointNotify Checkpoints(string name, bool always)
		{
			SailboatCheckpointNotify notify = Prefab<SailboatCheckpointNotify>(name);
			notify.AlwaysVisible = always;
			notify.Dialog = Dialog(notify.transform, "Checkpoints", 5, 4.9f, 4, 1, true, true);
			Label(notify.Dialog.transform, "TextCheckpoint", "Checkpoint {0}/{1}", 0, 0);
			return notify;
		}
	}
}
