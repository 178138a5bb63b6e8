// The flight mode's jobs (issue 7), each run from the start with typed commands, and the rules they rest on.
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Sailboat.Tests
{
	/// <summary>
	/// Plane and Find search the scene on every use, so a test always sees the live instance, even
	/// after a crash or a restart.
	/// </summary>
	public class FlightTests
	{
		/// <summary>Through the briefing to just after the take-off (the plane flies north at x=0, z=-155).</summary>
		static readonly string[] Begin = { "tap GUI/MiniMap/ButtonOK", "wait 1", "tap GUI/TapToBegin/ButtonStart", "wait 3.1" };

		/// <summary>A right turn of 180 degrees (1 degree a frame), then straight on.</summary>
		static readonly string[] UTurn = { "tilt 0 -0.5 -0.87", "wait 3.6", "tilt 0 0 -1" };

		static Plane Plane
		{
			get { return Find<Plane>(); }
		}

		static T Find<T>() where T : Object
		{
			return (T)Object.FindObjectOfType(typeof(T));
		}

		/// <summary>Boots with the flight level saved as the scene being played, which the game resumes.</summary>
		static GameRun Flight(params string[] commands)
		{
			GameRun g = new GameRun(null, false);
			// Level is zero-based, so 4 is the fifth level: the Level5 button that Job1 taps in
			// the Captain list.
			SailboatPrefs.Level = 4;
			SailboatPrefs.Scene = Scene.Flight;
			Engine.LoadScene(Scenes.Boot, false);
			return g.Do("wait 3").Do(commands);
		}

		[Fact]
		public void Job1_FromTheMenuBriefingCountdownThenTheTakeOffOnItsOwn()
		{
			GameRun g = new GameRun();
			SailboatLevelInfo won = SailboatLevelsSettings.Instance.Captain[1];
			// A gold time is saved for the second Captain level, both in SailboatPrefs.Times and
			// on the info, before the menu builds its level list.
			SailboatPrefs.Times[won.Mode, won] = won.BestTime = won.TimeGold;
			g.ToModes().Do("tap Mode/#ScrollPane/ButtonTraining", "wait 1.5", "tap Level/NoButton", "wait 1.5", "tap Mode/#ScrollPane/ButtonCaptain",
				"wait 1", "tap HireSailor/NoButton", "wait 1.5", "tap Level/#ScrollPane/Buttons/Level5", "wait 3");
			SailboatLevelInfo info = GlobalGameData.Get().LevelInfo;
			Assert.Equal(SailboatRaceType.Plane, info.RaceType);
			Assert.Equal("Laps: 2", g.Text("GUI/MiniMap/Laps"));
			// Before take-off the plane sits at z = -250, 95 units behind where Begin leaves it
			// after the take-off.
			Assert.Equal(new Vector3(0, 0, -250), Plane.transform.position);
			g.Do("tap GUI/MiniMap/ButtonOK", "wait 1");
			Assert.Equal("Gold: " + GlobalGameData.FormatTime(info.TimeGold), g.Text("GUI/TapToBegin/TextGold"));
			g.Do("tap GUI/TapToBegin/ButtonStart", "wait 1.5");
			// After 1.5 seconds the countdown is on and the plane has been raised above y = 1, but
			// there is no physics and no controller yet.
			Assert.True(g.Shown("GUI/Countdown") && g.Shown("GUI/InGame/ButtonPause"));
			Assert.False(Plane.PhysicsEnabled);
			Assert.True(Plane.transform.position.y > 1);
			Assert.Null(Find<SailboatPlaneController>());
			// After 5 seconds in all, the take-off has happened: physics is on, the speed is full,
			// the roll is level and the controller exists.
			g.Do("wait 3.5");
			Assert.True(Plane.PhysicsEnabled);
			Assert.Equal(Plane.Speed, Plane.CurrentSpeed);
			Assert.Equal(100, Find<PlanePontoon>().TakingOff.particleCount); // the plane's take-off burst and the pontoon's
			Assert.Equal(0, Plane.Roll, 3);
			Assert.NotNull(Find<SailboatPlaneController>());
			Assert.False(g.Shown("GUI/Countdown"));
		}

		[Fact]
		public void Job2_TiltSteersHeightAndRollFollowTheModelTheMapEdgeTurnsItBack()
		{
			GameRun g = Flight(Begin).Do("wait 10");
			Plane p = Plane;
			Assert.True(p.IsInBounds);
			// Ten seconds after take-off the plane's yaw is already between 120 and 180, which
			// shows the course has been turned.
			Assert.InRange(p.Yaw, 120, 180);
			float yaw = p.Yaw;
			// One second of right tilt should add 45 to 55 degrees of yaw and bank the plane by at
			// least 20 degrees.
			g.Do("tilt 0 -0.5 -0.87", "wait 1");
			Assert.InRange(p.Yaw - yaw, 45, 55);
			Assert.InRange(p.Roll, -p.MaxRoll, -20);
			float y = p.transform.position.y;
			// Tilting the x axis to -0.3 pitches to the full -MaxPitch. The plane should then
			// climb more than 5 units in a second while keeping its set speed.
			g.Do("tilt -0.3 0 -0.95", "wait 1");
			Assert.Equal(-p.MaxPitch, p.Pitch);
			Assert.True(p.transform.position.y > y + 5);
			Assert.Equal(p.Speed, p.CurrentSpeed, 3);
		}

		[Fact]
		public void Job3_CheckpointsInOrderTwoLapsFinishMedalXPBestTimeAndSkills()
		{
			// Two straight legs around one U-turn make the first lap, so the next checkpoint
			// number is 1 and the lap text reads 2/2.
			GameRun g = Flight(Begin).Do("wait 5.7").Do(UTurn).Do("wait 5.7");
			SailboatLevel level = SailboatLevel.Current;
			Assert.Equal(1, level.CurrentCheckpointNo);
			Assert.Contains(Object.FindObjectsOfType(typeof(TextMesh)), t => ((TextMesh)t).text.StartsWith("LAP: 2/2"));
			// Three more legs end the second lap.
			g.Do(UTurn).Do("wait 5.7").Do(UTurn).Do("wait 6");
			Assert.True(level.IsFinished);
			Assert.Equal(Vector3.zero, Player.Find("StarCollected(Clone)").transform.position); // Gate1's star, collected in the last lap
			g.Do("wait 4");
			// The time is the finish minus the start. The same value must be stored as the best
			// time and give gold and its XP.
			float score = level.FinishTime - level.StartTime;
			SailboatLevelInfo info = GlobalGameData.Get().LevelInfo;
			Assert.Equal(Medal.Gold, info.GetMedal(score));
			Assert.Equal(score, SailboatPrefs.Times[info.Mode, info]);
			Assert.Equal(info.XPForGold, SailboatPrefs.PlayerXP);
			Assert.Equal("Your time: " + GlobalGameData.FormatTime(score), g.Text("GUI/LevelFinished/TextYourTime"));
			Assert.Same(GlobalGameData.Get().MaterialMedalGold, Player.Find("GUI/LevelFinished/SpriteMedal").renderer.sharedMaterial);
			Assert.Equal(3, SailboatPrefs.SkillPoints);
			string up = "tap GUI/NextPlayerLevel/Upgrade";
			// The taps give Speed +1 +1 -1 and Agility +1 +1, which spends all 3 points: Speed
			// ends at 1 and Agility at 2.
			g.Do("tap GUI/LevelFinished/ButtonNextPlayerLevel", "wait 2", up + "Speed/ButtonAdd", up + "Speed/ButtonAdd", up + "Speed/ButtonSub",
				up + "Agility/ButtonAdd", up + "Agility/ButtonAdd");
			Assert.Equal("Points left: 0/3", g.Text("GUI/NextPlayerLevel/TextPointsLeft"));
			g.Do("tap GUI/NextPlayerLevel/ButtonClose", "wait 2");
			Assert.Equal(1, SailboatPrefs.Skills[Skill.Speed]);
			Assert.Equal(2, SailboatPrefs.Skills[Skill.Agility]);
			g.Do("tap GUI/LevelFinished/ButtonExit", "wait 3");
			Assert.Equal(Scene.Menu, SailboatPrefs.Scene);
			Assert.NotNull(Find<MainMenuCameraScript>());
		}

		[Fact]
		public void Job4_ACrashExplodesThenANewTakeOffAndTheRaceGoesOn()
		{
			// Tilting the other way for a second and then flying straight for 1.8 seconds brings
			// the crash, which the asserts below expect.
			GameRun g = Flight(Begin).Do("tilt 0 0.5 -0.87", "wait 1", "tilt 0 0 -1", "wait 1.8");
			Plane p = Plane;
			SmoothFollow camera = Find<MainLoopFlight>().Camera;
			float start = SailboatLevel.Current.StartTime;
			Assert.NotNull(Find<SailboatPlaneExplosion>());
			Assert.Contains("Explosion(Clone): *BOOM*", Player.Texts());
			Assert.False(p.PhysicsEnabled || p.MeshNode.gameObject.active);
			// The camera zoom is 1 while the wreck shows and goes back to 0 once the plane is back
			// near the start.
			Assert.Equal(1, camera.Zoom);
			g.Do("wait 1");
			// After one second the plane is placed back between z = -250 and -200, with physics
			// off until its new take-off.
			Assert.InRange(p.transform.position.z, -250, -200);
			Assert.False(p.PhysicsEnabled);
			Assert.True(p.MeshNode.gameObject.active);
			Assert.Equal(0, camera.Zoom);
			g.Do("wait 3.5");
			Assert.True(p.PhysicsEnabled);
			Assert.Null(Find<SailboatPlaneExplosion>());
			g.Do("wait 3");
			Assert.Equal(2, SailboatLevel.Current.CurrentCheckpointNo);
			// The race goes on: the next checkpoint is 2 and StartTime is unchanged, so the
			// crash's time still counts.
			Assert.Equal(start, SailboatLevel.Current.StartTime);
		}

		[Fact]
		public void Job5_PauseThenResumeRestartAndExit()
		{
			GameRun g = Flight(Begin).Do("tap GUI/InGame/ButtonPause");
			Plane p = Plane;
			Vector3 at = p.transform.position;
			// The pause freezes time: the plane is still at the same spot after one second of
			// waiting.
			Assert.Equal(0, Time.timeScale);
			Assert.True(SoundManager.Instance.Pause);
			// The minimap toggle works while paused; it clears ShowMiniMap and swaps the button to
			// MiniMapOFF.
			g.Do("wait 1", "tap GUI/Pause/MiniMapON");
			Assert.Equal(at, p.transform.position);
			Assert.False(SailboatPrefs.ShowMiniMap);
			Assert.True(g.Shown("GUI/Pause/MiniMapOFF"));
			g.Do("tap GUI/Pause/ButtonResume", "wait 0.5");
			Assert.Equal(1, Time.timeScale);
			Assert.False(g.Shown("GUI/Pause"));
			Assert.NotEqual(at, p.transform.position);
			Assert.True(Find<SailboatPlaneController>().enabled);
			// A restart adds 1 to RepeatCount and goes straight to the Start screen, skipping the
			// minimap briefing.
			g.Do("tap GUI/InGame/ButtonPause", "tap GUI/Pause/ButtonRestart", "wait 3");
			Assert.Equal(1, SailboatPrefs.RepeatCount);
			Assert.True(g.Shown("GUI/TapToBegin") && !g.Shown("GUI/MiniMap"));
			g.Do("tap GUI/TapToBegin/ButtonStart", "wait 3.6", "tap GUI/InGame/ButtonPause", "tap GUI/Pause/ButtonExit", "wait 3");
			Assert.Equal(Scene.Menu, SailboatPrefs.Scene);
			Assert.NotNull(Find<MainMenuCameraScript>());
		}

		[Fact]
		public void ParticleKillerLivesItsLifeTimeAndAWreckOnTheWaterLonger()
		{
			new GameRun(null, false);
			// The test builds a small scene: tagged water, a puff with a 1-second life, and a
			// wreck that may fall into the water.
			Engine.RegisterScene("Wrecks", delegate
			{
				GameObject water = Common.Obj("Water");
				water.tag = "Water";
				FlightScene.Trigger(water, 100, 2, 100);
				Common.Obj("Puff", null, 0, 50).AddComponent<ParticleKiller>().LifeTime = 1;
				GameObject wreck = Common.Obj("Wreck");
				wreck.AddComponent<Rigidbody>();
				wreck.AddComponent<SphereCollider>().isTrigger = true;
				SailboatPlaneExplosion e = wreck.AddComponent<SailboatPlaneExplosion>();
				e.LifeTime = 1;
				e.TimeOnWaterTouch = 3;
			});
			Engine.LoadScene("Wrecks", false);
			// At 0.9 seconds the puff is still alive and the wreck has turned kinematic, which
			// marks its touch with the water.
			Engine.Run(0.9f);
			Assert.NotNull(Player.Find("Puff"));
			Assert.True(Player.Find("Wreck").rigidbody.isKinematic);
			// At 1.1 seconds the puff is gone but the wreck remains: touching the water gives it
			// TimeOnWaterTouch (3), which is longer than its LifeTime (1).
			Engine.Run(0.2f);
			Assert.Null(Player.Find("Puff"));
			Assert.NotNull(Player.Find("Wreck"));
			// At 3.1 seconds the wreck is gone too.
			Engine.Run(2);
			Assert.Null(Player.Find("Wreck"));
		}

		[Fact]
		public void AHitUnderATaggedParentCrashesOnceAndLeadsToANewTakeOff()
		{
			GameRun g = Flight(Begin);
			Plane p = Plane;
			GameObject cliff = Common.Obj("Cliff", null, 0, 0, p.transform.position.z);
			// The tag is on the parent while the trigger sits on the child Face, so the hit is
			// found through the parent's tag.
			cliff.tag = "LevelColliders";
			FlightScene.Trigger(Common.Obj("Face", cliff.transform), 40, 100, 40);
			g.Do("wait 0.2");
			Assert.False(p.PhysicsEnabled);
			// Moving the cliff onto the start position puts it in the way of the new take-off. A
			// single explosion afterwards shows the crash happened only once.
			cliff.transform.position = p.StartPosition;
			g.Do("wait 1");
			Assert.Single(Object.FindObjectsOfType(typeof(SailboatPlaneExplosion)));
			Assert.InRange(p.transform.position.z, -250, -200);
			// The cliff is removed so that the take-off can finish with full speed.
			Object.Destroy(cliff);
			g.Do("wait 3");
			Assert.True(p.PhysicsEnabled);
			Assert.Equal(p.Speed, p.CurrentSpeed);
		}
	}
}
