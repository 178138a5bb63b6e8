// The flight scene "SailboatRacing_flight_PRO" and its air map "Lake_AIR" (flight-and-visuals.md J1-J15):
// MainLoopFlight wired to its plane and its pontoons, the chase camera, the GUI with its dialogs and game panel, the explosion.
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
	/// Builds the flight scene. The world has its water at y=0 and the level from FlightLevels; the GUI is
	/// the race scene's (GameScene): its dialogs are children of "GUI", so a typed path reads "GUI/TapToBegin/ButtonStart".
	/// </summary>
	public static class FlightScene
	{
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
			PlanePontoon[] pontoons = { Pontoon(go, "PontoonLeft", -2), Pontoon(go, "PontoonRight", 2) };
			plane.WaterTrails = Array.ConvertAll(pontoons, p => p.Trail);
			plane.SplashEmitters = Array.ConvertAll(pontoons, p => p.Landing);
			plane.TakingOffEmitters = Array.ConvertAll(pontoons, p => p.TakingOff);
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

			SailboatPathDrawer drawer = GameScene.Route(2, 10, 2);
			drawer.LineUV = drawer.DotUV = new Rect(0, 0, 1, 1);
			BuildGui();
			Scenery.AddToFlight(loop);
		}

		/// <summary>The air map: the water (tag "Water"), the pontoons' WaterPane, and a rock (tag "LevelColliders") to crash into.</summary>
		[SceneBuilder("Lake_AIR")]
		public static void BuildMap()
		{
			GameObject water = Common.Obj("Water", null, 0, -1, 0);
			water.tag = "Water";
			BoxCollider pane = Trigger(water, 2000, 2, 2000);
			Common.Mesh(water);
			foreach (PlanePontoon pontoon in GameObject.FindObjectsOfType(typeof(PlanePontoon)))
			{
				pontoon.WaterPane = pane;
			}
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

		/// <summary>A pontoon under the plane, a trigger box with its emitters, which the plane bursts too; the map gives it the water.</summary>
		static PlanePontoon Pontoon(GameObject plane, string name, float x)
		{
			GameObject go = Common.Obj(name, plane.transform, x, -1, 0);
			Trigger(go, 1, 1, 6);
			PlanePontoon pontoon = go.AddComponent<PlanePontoon>();
			pontoon.Landing = Common.Obj("Landing", go.transform).AddComponent<ParticleEmitter>();
			pontoon.Trail = Common.Obj("Trail", go.transform).AddComponent<ParticleEmitter>();
			pontoon.TakingOff = Common.Obj("TakingOff", go.transform).AddComponent<ParticleEmitter>();
			return pontoon;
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

		/// <summary>The GUI camera and "GUI" of the race scene with its dialogs, the flight's pause menu and game panel.</summary>
		static void BuildGui()
		{
			Camera camera = GameScene.GuiCamera();
			GUISailboat gui = camera.gameObject.AddComponent<GUISailboat>();
			GameScene.Dialogs(gui, "Take off!", "Tilt the phone to steer the plane.");
			gui.DialogPause = GameScene.Dialog("Pause", 0, 0, 17, 11, false, "ButtonResume", "Resume", -5.5f, 4, "ButtonRestart", "Restart", 0, 4,
				"ButtonExit", "Exit", 5.5f, 4, "MiniMapON", "Map: on", -3, 0.5f, "MiniMapOFF", "Map: off", -3, 0.5f);
			GameObject go = Common.Obj("PanelGame", GameScene.s_Gui);
			SailboatPanel panel = gui.PanelGame = go.AddComponent<SailboatPanel>();
			panel._GuiCamera = camera;
			panel.Zoomer = go.AddComponent<GUICtrlZoomer>();
			panel.PrefabPlaneAccelerometer = GameScene.Script<SailboatPlaneController>(Engine.CreatePrefab("PlaneAccelerometer"), "SailboatPlaneAccelerometer");
			panel.PrefabPanelTimeAttack = GameScene.TimeAttackPanel();
			panel.PrefabPanelCheckpointOnCollect = GameScene.Checkpoints("CheckpointsOnCollect", false);
			panel.PrefabPanelCheckpointAlways = GameScene.Checkpoints("CheckpointsAlways", true);
			panel.PrefabWindDisplay = GameScene.Wind("WindDisplay");
		}
	}
}
