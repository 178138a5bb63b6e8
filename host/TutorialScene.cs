// The tutorial scene "SailboatRacing_tutorial" (race.md J15) and its two lessons: the camera with
// SailboatTutorialMainLoop, the tutorial boat's swap (SailboatTutorialCtr), and GUISailboatTutorial with
// its task lists, speed bar, "Perfect!", begin, pause and end dialogs; the race scene's builders make the
// boat, the control panel and the dialogs, the race levels' builders the lessons. Blank placeholder art.
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
	/// <summary>
	/// Builds the tutorial scene. As in the race scene, the GUI stands 10 units before the GUI camera and a
	/// typed path reads "GUI/Begin/ButtonStart"; the sail slider is "GUI/PanelGame/#SailHorizontal(Clone)/Track/Knob",
	/// the wheel "GUI/PanelGame/#SteerCasual(Clone)/Wheel/Rim".
	/// </summary>
	public static class TutorialScene
	{
		[SceneBuilder(Scenes.Tutorial)]
		public static void Build()
		{
			Common.Build();
			Camera guiCam = GameScene.GuiCamera();
			Transform gui = GameScene.s_Gui;
			GUISailboatTutorial tutorial = gui.gameObject.AddComponent<GUISailboatTutorial>();

			Boat boat = tutorial._Boat = GameScene.PlayerBoat();
			Common.Obj("TutorialCtr").AddComponent<SailboatTutorialCtr>()._Boat = boat;
			GameObject camera = GameScene.MainCamera(boat);
			SailboatTutorialMainLoop loop = camera.AddComponent<SailboatTutorialMainLoop>();
			loop.CameraPramsStationary = loop.CameraParamsRotating = GameScene.CameraParams();
			loop.Boat = boat;
			loop.XPCountTimeWait = loop.ApplauseSoundLength = 0.5f;
			loop.Applauses = new[] { Common.Obj("Applause", camera.transform).AddComponent<AudioSource>() };

			tutorial._PanelGame = GameScene.Panel(guiCam);
			tutorial.DialogInGame = GameScene.Dialog("InGame", 7.2f, 4.9f, 2.5f, 1.2f, false, "ButtonPause", "II", 0f, 0f);
			tutorial.DialogTasksYachtsman = Tasks("TasksSail", "Sail lesson", "Trim the sail: cross the start line",
				"Keep it trimmed past the buoy", "Sail through the finish");
			tutorial.DialogTasksSteersman = Tasks("TasksSteer", "Steering lesson", "Cross the start line",
				"Turn left through the gate", "Turn right through the finish");
			tutorial.DialogSpeed = GameScene.Dialog("Speed", 0, 4.9f, 5, 1, false);
			GameScene.Label(tutorial.DialogSpeed.transform, "Text", "Speed", -3.5f, 0);
			tutorial.SpriteMaxSpeed = Bar(tutorial.DialogSpeed.transform, "SpriteMaxSpeed", -0.1f);
			tutorial.SpriteSpeed = Bar(tutorial.DialogSpeed.transform, "SpriteSpeed", -0.2f);
			tutorial.DialogPerfect = GameScene.Dialog("Perfect", 0, 1.5f, 4, 1.2f, false);
			GameScene.Label(tutorial.DialogPerfect.transform, "Text", "Perfect!", 0, 0);
			tutorial.DialogPerfect.gameObject.AddComponent<ManagedSound>().SampleName = "Perfect";
			GUICtrlAnim pop = Common.Anim(tutorial.DialogPerfect.gameObject, GUICtrlAnim.FinishedAction.Deactivate);
			pop.Type = GUICtrlAnim.AnimType.PopInOut;
			pop.TimeScale = 0.6f;
			tutorial.DialogBegin = GameScene.Dialog("Begin", 0, 0, 17, 11, false, "ButtonStart", "Start the lesson", 3.5f, -4.5f,
				"ButtonExit", "Exit", -3.5f, -4.5f);
			GameScene.Labels(tutorial.DialogBegin, "TextMode", "{0}", "TextLevel", "{0}", "Text", "Do the tasks on the list, in order.");
			tutorial.DialogPause = GameScene.Dialog("Pause", 0, 0, 17, 11, false, "ButtonResume", "Resume", -5.5f, 4f,
				"ButtonRestart", "Restart", 0f, 4f, "ButtonExit", "Exit", 5.5f, 4f);
			tutorial._PauseDialogSteerType = Toggles(tutorial.DialogPause, "Wheel", 2, "Compass", "WheelON", "Compass: on", "WheelOFF", "Compass: off");
			tutorial._PauseDialogSailType = Toggles(tutorial.DialogPause, "Sail", -1, "Sail control", "ButtonSailCasual", "Casual", "ButtonSailPro", "Pro");
			tutorial.DialogEnd = End();
		}

		/// <summary>A task list: "Tasks" holds the "frame" with its title and the lines "Task1".."TaskN", each with its "Done".</summary>
		static GUIDialog3DScript Tasks(string name, string title, params string[] tasks)
		{
			GUIDialog3DScript d = GameScene.Dialog(name, -5, 2.5f, 7, 3.5f, false);
			Transform list = Common.Obj("Tasks", d.transform).transform;
			GameScene.Label(Common.Obj("frame", list).transform, "Title", title, 0, 1.3f);
			for (int i = 0; i < tasks.Length; i++)
			{
				Transform task = GameScene.Label(list, "Task" + (i + 1), (i + 1) + ". " + tasks[i], 0, 0.5f - 0.8f * i).transform;
				GameScene.Label(task, "Done", "done", 3.2f, 0);
			}
			return d;
		}

		/// <summary>A bar 4 wide that grows to the right from the middle of the speed dialog.</summary>
		static GUIRectC Bar(Transform parent, string name, float z)
		{
			GameObject go = Common.Obj(name, parent, -2, 0.25f, z);
			Common.Mesh(go);
			GUIRectC rect = go.AddComponent<GUIRectC>();
			rect.Wymiary = new Vector2(4, 0.5f);
			return rect;
		}

		/// <summary>A pause menu row of two buttons; the game shows one or both and switches them.</summary>
		static GameObject Toggles(GUIDialog3DScript pause, string name, float y, string title, string a, string aText, string b, string bText)
		{
			Transform row = Common.Obj(name, pause.transform, 0, y).transform;
			GameScene.Label(row, "Text", title, -4, 0);
			GameScene.Button(row, a, aText, 0, 0);
			GameScene.Button(row, b, bText, 4, 0);
			return row.gameObject;
		}

		/// <summary>The race's results dialog with the lesson's buttons only: Exit, Repeat and Next.</summary>
		static GUIDialog3DScript End()
		{
			GUIDialog3DScript d = GameScene.FinishedDialog();
			d.name = "End";
			foreach (string name in new[] { "ButtonLastLevel", "ButtonStageUnlocked", "ButtonModeUnlocked", "ButtonBoatUnlocked",
				"ButtonNextPlayerLevel", "NextStageLocked" })
			{
				Object.DestroyImmediate(d.transform.FindChild(name).gameObject);
			}
			d.CustomButtons = d.CustomButtons.Where(c => c != null).ToArray();
			return d;
		}

		/// <summary>The sail lesson: straight on along +z, a beam reach, so only the sail needs the player.</summary>
		[LevelPrefab("Tutorial_1")]
		static GameObject Tutorial1()
		{
			GameObject level = RaceLevels.Level("Tutorial_1", 1, 0, 1);
			RaceLevels.Gate(level, "Start", 0, 20, 0, 40);
			RaceLevels.Gate(level, "Buoy", 0, 90, 0, 40);
			RaceLevels.Gate(level, "Finish", 0, 160, 0, 40);
			RaceLevels.Path(level, "#Path", 0, 0, 0, 0, 100, 0, 250);
			return level;
		}

		/// <summary>The steering lesson: a turn to the left, downwind, then one to the right; the sail is trimmed for the player.</summary>
		[LevelPrefab("Tutorial_2")]
		static GameObject Tutorial2()
		{
			GameObject level = RaceLevels.Level("Tutorial_2", 1, 0, 1);
			RaceLevels.Gate(level, "Start", 0, 20, 0, 30);
			RaceLevels.Gate(level, "Gate", -25, 40, 90, 30);
			RaceLevels.Gate(level, "Finish", -45, 90, 0, 30);
			RaceLevels.Path(level, "#Path", 0, 0, 0, 0, 30, -25, 40, -45, 60, -45, 120);
			return level;
		}
	}
}
