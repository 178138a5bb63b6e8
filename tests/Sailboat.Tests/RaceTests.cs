// A race against boats (issue 5): one test per job, from the start with typed commands, and the rules
// the race rests on.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Sailboat.Tests
{
	public class RaceTests
	{
		/// <summary>
		/// Panel is the prefix of every in-race control, which is cloned under GUI/PanelGame. Knob
		/// is the sail slider's knob; the tests drag it 55 units left to trim the sail.
		/// </summary>
		internal const string Panel = "GUI/PanelGame/", Knob = Panel + "#SailHorizontal(Clone)/Track/Knob";

		/// <summary>A PlayerPrefs file holding what set writes (a player's progress before the start).</summary>
		internal static string Prefs(Action set)
		{
			// Loading a fresh temp file makes it the prefs store, so the writes in set land in it.
			// The returned path is then handed to GameRun to boot with that progress.
			string path = Path.GetTempFileName();
			PlayerPrefs.Load(path);
			set();
			return path;
		}

		/// <summary>From the start to a level's briefing: a name, the tutorial pressed (first-run gating), the mode, the level.</summary>
		internal static GameRun Level(string mode, int level, string prefs = null, bool hire = false)
		{
			// Training is opened and closed before the chosen mode, as the first-run gating needs.
			// "Me" is the player name typed by ToModes.
			GameRun g = new GameRun(prefs).ToModes("Me").Do("tap Mode/#ScrollPane/ButtonTraining", "wait 1.5", "tap Level/NoButton",
				"wait 1.5", "tap Mode/#ScrollPane/Button" + mode, "wait 1");
			// The hire offer does not appear on every run, so it is answered only when shown. With
			// hire the answer is yes, otherwise no.
			if (g.Shown("HireSailor/NoButton"))
			{
				g.Do(hire ? "tap HireSailor/YesButton" : "tap HireSailor/NoButton");
			}
			// The final wait of 3 s lets the level load up to its briefing.
			return g.Do("wait 1.5", "tap Level/#ScrollPane/Buttons/Level" + level, "wait 3");
		}

		/// <summary>Through the help, the mini-map and "tap to begin", to the race's first second.</summary>
		internal static GameRun Begin(GameRun g)
		{
			// Help and the mini-map do not show on every level, so each is dismissed only when it
			// is up.
			foreach (string d in new[] { "Help", "MiniMap" })
			{
				if (g.Shown("GUI/" + d))
				{
					// The 1 s wait after each OK lets the next dialog come up before it is
					// checked.
					g.Do("tap GUI/" + d + "/ButtonOK", "wait 1");
				}
			}
			// The countdown: 3 s of camera, then the race, with the countdown dialog up 1 s more.
			return g.Do(g.Shown("GUI/TapToBegin") ? "tap GUI/TapToBegin/ButtonStart" : "tap GUI/TapToBeginDuel/ButtonStart", "wait 4");
		}

		/// <summary>Runs until the level is finished (at most a minute and a half).</summary>
		internal static GameRun Finish(GameRun g)
		{
			// Waits in 1 s steps and stops as soon as the level is finished. The assert fails the
			// test if 90 steps were not enough.
			for (int i = 0; i < 90 && !SailboatLevel.Current.IsFinished; i++)
			{
				g.Do("wait 1");
			}
			Assert.True(SailboatLevel.Current.IsFinished);
			return g;
		}

		internal static Boat Boat
		{
			// Looks the boat up by type on every read, so after a scene reload it returns the new
			// boat.
			get { return (Boat)UnityEngine.Object.FindObjectOfType(typeof(Boat)); }
		}

		static float Yaw
		{
			// DeltaAngle(0, y) maps the heading into -180..180. For example, 350 degrees reads as
			// -10, so a turn to the left gives a negative yaw.
			get { return Mathf.DeltaAngle(0, Boat.transform.eulerAngles.y); }
		}

		[Fact]
		public void Job1_BriefingShowsHelpMapAndTargetsAndExitReturnsToTheLevels()
		{
			// Captain level 1 is the "PRO Stage 1" race, and loading it makes it the current
			// level.
			GameRun g = Level("Captain", 1);
			Assert.Same(SailboatLevel.Current, SailboatLevelsLoader.Instance.GetLevel("PRO Stage 1"));
			Assert.True(g.Shown("GUI/Help/SpriteHelp"));
			g.Do("tap GUI/Help/ButtonOK", "wait 1");
			Assert.Equal("Laps: 1", g.Text("GUI/MiniMap/Laps"));
			Assert.Equal("PRO Stage 1", g.Text("GUI/MiniMap/TextLevel"));
			g.Do("tap GUI/MiniMap/ButtonOK", "wait 1");
			// A race level states its targets as places. Level 2, a time attack, states them as
			// times.
			Assert.Equal("Gold: 1st Place", g.Text("GUI/TapToBegin/TextGold"));
			Assert.Equal("Bronze: 3rd Place", g.Text("GUI/TapToBegin/TextBronze"));
			Assert.Equal("Best time: n/a", g.Text("GUI/TapToBegin/TextBestTime"));
			// ButtonExit leaves the briefing. The 4 s wait covers the return to the level list.
			g.Do("tap GUI/TapToBegin/ButtonExit", "wait 4");
			Assert.True(g.Shown("Level/#ScrollPane/Buttons/Level2"));
			// Not the first level: no help; a time attack shows its medal times.
			g.Do("tap Level/#ScrollPane/Buttons/Level2", "wait 3");
			Assert.False(g.Shown("GUI/Help"));
			g.Do("tap GUI/MiniMap/ButtonOK", "wait 1");
			Assert.Equal("Gold: 00:50:00", g.Text("GUI/TapToBegin/TextGold"));
			Assert.Equal("Silver: 01:00:00", g.Text("GUI/TapToBegin/TextSilver"));
		}

		[Fact]
		public void Job2_CountdownFliesTheCameraPathAndThePanelBuildsTheSavedControls()
		{
			// Vertical sail control and Pro steering are saved before the boot, so the panel must
			// build #SailVertical and #SteerPro.
			string prefs = Prefs(delegate
			{
				SailboatPrefs.SpeedControlMode = SpeedControlMode.SailVertical;
				PlayerPrefs.SetInt("SteerControlMode", (int)SteerControlMode.Pro);
			});
			GameRun g = Level("Captain", 1, prefs).Do("tap GUI/Help/ButtonOK", "wait 1", "tap GUI/MiniMap/ButtonOK", "wait 1");
			// The first camera-path node, read before the start. Half a second after Start the
			// main camera must be within 2 units of it.
			Transform node = SailboatLevel.Current.transform.FindChild("#CameraPath/Camera1");
			g.Do("tap GUI/TapToBegin/ButtonStart", "wait 0.5");
			Assert.True(g.Shown("GUI/Countdown"));
			Assert.True(Vector3.Distance(Camera.main.transform.position, node.position) < 2);
			// Together with the earlier 0.5 s this makes 6 s, past the 3 s camera flight and the 1
			// s the countdown stays up.
			g.Do("wait 5.5");
			Assert.False(g.Shown("GUI/Countdown"));
			foreach (string part in new[] { "#SailVertical", "#SteerPro", "#WindControl", "#SailDisplay", "#PanelRace", "#CheckpointsOnCollect" })
			{
				Assert.True(g.Shown(Panel + part + "(Clone)"), part);
			}
			FallowCameraScript follow = Camera.main.GetComponent<FallowCameraScript>();
			// The chase camera looks at the boat's LookAtMe point.
			Assert.Same(Boat.LookAtMe, follow.LookAt);
			// Fingers apart zoom the chase camera in (race.md G5).
			g.Do("pinch 200");
			Assert.InRange(Camera.main.GetComponent<MainLoop>().CameraZoom, 0.5f, 0.95f);
			Assert.True(follow.Distance < 30);
			// The zoom's height (5 to 14) is the one the camera keeps.
			Assert.InRange(follow.Height, 9.5f, 13.6f);
		}

		[Fact]
		public void Job3_KeysSteerTheSailTrimsAndTheDeadAngleStops()
		{
			// Pro steering is saved so that the arrow keys turn the boat.
			string prefs = Prefs(delegate { PlayerPrefs.SetInt("SteerControlMode", (int)SteerControlMode.Pro); });
			GameRun g = Begin(Level("Captain", 1, prefs)).Do("wait 3");
			// With the sail untrimmed, the boat reaches 7 to 7.5 after the 4 s of Begin plus 3 s.
			Assert.InRange(Boat.Velocity, 7, 7.5f);
			Transform track = Player.Find(Panel + "#SailHorizontal(Clone)/Track").transform;
			// The track's resting place, taken before the drag, so the shake can be measured
			// against it.
			Vector3 rest = track.localPosition;
			// The slider a quarter from the left: the sail 45 degrees out, near the best angle on a beam reach.
			g.Do("drag " + Knob + " -55 0 0.5", "wait 3");
			Assert.InRange(Boat.SailAngle, 40, 50);
			// The trimmed sail shakes the slider about its place, by at most its amplitude each way.
			Assert.True(Boat.IsOptimalSailAngle);
			// The shake stays within 0.03 units on both axes.
			Assert.InRange(track.localPosition.x - rest.x, -0.03f, 0.03f);
			Assert.InRange(track.localPosition.y - rest.y, -0.03f, 0.03f);
			// Trimmed, the speed rises to 13.5 to 14.5, about twice the untrimmed 7 to 7.5.
			Assert.InRange(Boat.Velocity, 13.5f, 14.5f);
			GUIRectC icon = Player.Find(Panel + "#SailDisplay(Clone)/Background/SailIcon").GetComponent<GUIRectC>();
			Assert.Equal(1, icon.UvEnd.y);
			// Holding Left for 1 s turns the boat left, to a yaw between -30 and -5.
			g.Do("hold LeftArrow 1");
			Assert.InRange(Yaw, -30, -5);
			// Turned into the wind: no speed, and the warning.
			g.Do("hold RightArrow 5", "wait 3");
			Assert.True(Boat.IsInDeadAngle);
			Assert.InRange(Boat.Velocity, 0, 0.5f);
			Assert.True(g.Shown(Panel + "#PanelRace(Clone)/SailingUpwindText"));
		}

		[Fact]
		public void Job3_WheelSteersTheHiredSailorTrimsAndTheMapEdgeSaysTurnAround()
		{
			// Hiring the sailor puts #SailYachtsman on the panel in place of the slider. The
			// sailor then holds the sail within 10 degrees of the best angle.
			GameRun g = Begin(Level("Captain", 1, null, true));
			Assert.True(g.Shown(Panel + "#SailYachtsman(Clone)"));
			Assert.True(Mathf.Abs(Boat.SailAngle - Boat.OptimalSailAngle) < 10);
			// Drags the wheel rim (-150, -50) over 3 s, which turns the heading 45 to 90 degrees
			// left.
			g.Do("drag " + Panel + "#SteerCasual(Clone)/Wheel/Rim -150 -50 3");
			Assert.InRange(Yaw, -90, -45);
			// The arrow points to the next buoy, ahead on the course, now to the right.
			Assert.InRange(Player.Find("GUI/DirectionArrow").transform.localEulerAngles.y, 30, 100);
			g.Do("wait 2");
			// Two seconds after the drag ends, the steering is back within 1 degree of centre.
			Assert.InRange(Boat.SteerAngle, -1, 1);
			Assert.True(Mathf.Abs(Boat.SailAngle - Boat.OptimalSailAngle) < 10);
			g.Do("wait 8");
			// Eight more seconds on the new heading carry the boat into the buffer zone at the map
			// edge, where the turn-around text shows.
			Assert.True(Boat.IsInBufferZone);
			Assert.Contains("Boat/TurnAround: TURN AROUND NOW!", Player.Texts());
		}

		[Fact]
		public void Job3_SpeedboatRunsOnThrustBrakesAndSteersByTilt()
		{
			// 300 XP is saved first. The duel test shows the next stage needs that much: 30 earned
			// plus 270 more.
			GameRun g = Begin(Level("Captain", 4, Prefs(delegate { SailboatPrefs.PlayerXP = 300; })));
			Assert.True(g.Shown(Panel + "#Thrust(Clone)") && g.Shown(Panel + "#SteerSpeedboat(Clone)"));
			Assert.Equal(SailboatBoatType.Speedboat, Boat.Type);
			g.Do("wait 2");
			Assert.InRange(Boat.Velocity, 15, 16.5f);
			// A device tilt of 0.2 turns the speedboat to a positive yaw of 5 to 40.
			g.Do("tilt 0.2 0 -1", "wait 1");
			Assert.InRange(Yaw, 5, 40);
			// Levels the tilt, then holds the brake for 2 s.
			g.Do("tilt 0 0 -1", "drag " + Panel + "#Thrust(Clone)/Brake 0 0 2");
			// Braked to a stop for 2 s, then 0.3 s of thrust again.
			Assert.InRange(Boat.Velocity, 0, 8);
			g.Do("wait 3");
			// Three seconds later the speedboat is back near its cruising speed of 14 to 16.5.
			Assert.InRange(Boat.Velocity, 14, 16.5f);
		}

		[Fact]
		public void Job4_RaceAgainstBoatsOnTheirPathsGivesThePositionAndMedal()
		{
			// The sail is trimmed, then 10 s of racing before the standings are read.
			GameRun g = Begin(Level("Captain", 1)).Do("drag " + Knob + " -55 0 0.5", "wait 10");
			string[] rows = new string[4];
			for (int i = 0; i < 4; i++)
			{
				rows[i] = g.Text(Panel + "#PanelRace(Clone)/Standings/Entry" + i + "/TextPlayer");
			}
			// Substring(3) drops a 3-character lead from each row. The names are then sorted
			// ordinally, so the check does not depend on the order of the standings.
			string[] names = Array.ConvertAll(rows, r => r.Substring(3));
			Array.Sort(names, StringComparer.Ordinal);
			Assert.Equal(new[] { "Ann", "Bob", "Cid", "Me" }, names);
			// Each opponent keeps to its path's lane.
			foreach (SailboatBoatNPC npc in UnityEngine.Object.FindObjectsOfType(typeof(SailboatBoatNPC)))
			{
				// Each opponent stays within 2 units, across the course, of its path's first node,
				// and has moved past z = 100.
				Assert.InRange(npc.transform.position.x - npc.Path.transform.GetChild(0).position.x, -2, 2);
				Assert.True(npc.transform.position.z > 100);
			}
			Finish(g).Do("wait 5");
			Assert.Equal("Me", g.Text("GUI/Ranking/Pos1"));
			Assert.Equal("Ann", g.Text("GUI/Ranking/Pos2"));
			g.Do("tap GUI/Ranking/ButtonOK", "wait 2");
			// First place gives the gold medal material and is saved as the level's best position,
			// 1.
			Assert.Same(GlobalGameData.Get().MaterialMedalGold, Player.Find("GUI/LevelFinished/SpriteMedal").renderer.sharedMaterial);
			Assert.Equal(1, GlobalGameData.Get().LevelInfo.BestPosition);
		}

		[Fact]
		public void Job4_DuelWonGivesBronze()
		{
			// Level 3 is a duel. It is booted with a first place already saved on PRO Stage 1.
			GameRun g = Level("Captain", 3, Prefs(delegate { PlayerPrefs.SetInt("Positions/Default/PRO Stage 1", 1); }));
			g.Do("tap GUI/MiniMap/ButtonOK", "wait 1");
			// Because the duel has its own tap-to-begin dialog, Begin picks TapToBeginDuel's start
			// button.
			Assert.True(g.Shown("GUI/TapToBeginDuel"));
			Begin(g).Do("drag " + Knob + " -55 0 0.5", "wait 12");
			Assert.Equal("Position 1/2", g.Text(Panel + "#PanelDuel(Clone)/Standings/Position"));
			Finish(g).Do("wait 5");
			Assert.Equal("Me", g.Text("GUI/Ranking/Pos1"));
			g.Do("tap GUI/Ranking/ButtonOK", "wait 3");
			Assert.Same(GlobalGameData.Get().MaterialMedalBronze, Player.Find("GUI/LevelFinished/SpriteMedal").renderer.sharedMaterial);
			// Bronze earns 30 XP (see Rule_MedalAndXPOfAPosition). With 300 needed, the screen
			// asks for 270 more.
			Assert.Equal(30, SailboatPrefs.PlayerXP);
			Assert.Equal("270 XP more for the next stage", g.Text("GUI/LevelFinished/NextStageLocked/Text3"));
		}

		[Fact]
		public void Job5_PauseTogglesAreSavedAndResumeRestartExitWork()
		{
			// Escape pauses the game, which sets timeScale to 0.
			GameRun g = Begin(Level("Captain", 1)).Do("key Escape");
			Assert.Equal(0, Time.timeScale);
			Vector3 at = Boat.transform.position;
			// During 1 s of pause the boat must not move. Four toggles are then flipped: ghost,
			// mini-map, the one under Wheel, and casual sail.
			g.Do("wait 1", "tap GUI/Pause/GhostON", "tap GUI/Pause/MiniMapON", "tap GUI/Pause/Wheel/WheelON", "tap GUI/Pause/Sail/ButtonSailCasual");
			Assert.Equal(at, Boat.transform.position);
			// After these taps the boat's compass renderer is off, and CompasEnabled is saved as
			// false.
			Assert.False(Boat.transform.FindChild("Compass").renderer.enabled);
			// Tapping SailorOFF turns the auto sailor on (ForcedAutoSail becomes true), and the
			// sail-mode choice is hidden.
			g.Do("tap GUI/Pause/SailorOFF");
			Assert.False(g.Shown("GUI/Pause/Sail"));
			// Prefs are reloaded from the file to check that the toggles were written out and not
			// only held in memory.
			PlayerPrefs.Load(g.Prefs);
			Assert.False(SailboatPrefs.ShowGhost || SailboatPrefs.ShowMiniMap || SailboatPrefs.CompasEnabled);
			Assert.True(SailboatPrefs.ForcedAutoSail);
			// The casual sail button saves the SailVertical mode.
			Assert.Equal(SpeedControlMode.SailVertical, SailboatPrefs.SpeedControlMode);
			g.Do("tap GUI/Pause/ButtonResume", "wait 1");
			Assert.Equal(1, Time.timeScale);
			Assert.True(g.Shown(Panel + "#SailYachtsman(Clone)"));
			// After 1 s of resumed play the boat is more than 3 units further along z.
			Assert.True(Boat.transform.position.z > at.z + 3);
			// Restart adds 1 to RepeatCount and goes straight to tap-to-begin, with no mini-map.
			g.Do("tap GUI/InGame/ButtonPause", "tap GUI/Pause/ButtonRestart", "wait 4");
			Assert.Equal(1, SailboatPrefs.RepeatCount);
			Assert.True(g.Shown("GUI/TapToBegin") && !g.Shown("GUI/MiniMap"));
			// After a start and 6 s of racing, Escape and Exit lead back to the level list.
			g.Do("tap GUI/TapToBegin/ButtonStart", "wait 6", "key Escape", "tap GUI/Pause/ButtonExit", "wait 4");
			Assert.True(g.Shown("Level/#ScrollPane/Buttons/Level1"));
		}

		[Fact]
		public void Job6_ResultsGiveXPSaveTheRecordAndSpendSkillPoints()
		{
			// A pause just after the line (race.md G13) must not lose the results.
			GameRun g = Finish(Begin(Level("Captain", 1)).Do("drag " + Knob + " -55 0 0.5")).Do("wait 0.3", "tap GUI/InGame/ButtonPause");
			Assert.Equal(0, Time.timeScale);
			g.Do("tap GUI/Pause/ButtonResume", "wait 5", "tap GUI/Ranking/ButtonOK", "wait 4");
			// A first place earns 100 XP.
			Assert.Equal(100, SailboatPrefs.PlayerXP);
			// The achievements of a new rank are reported (race.md G6).
			Assert.NotEmpty(Social.Reported);
			Assert.Equal("XP: 100", g.Text("GUI/LevelFinished/XP/TextXP"));
			Assert.True(g.Shown("GUI/LevelFinished/SpriteNewRecord"));
			// Exit is hidden until the skill screen has been visited. After it closes, Exit and
			// the other three buttons show.
			Assert.False(g.Shown("GUI/LevelFinished/ButtonExit"));
			g.Do("tap GUI/LevelFinished/ButtonNextPlayerLevel", "wait 2");
			// The saved place is 1, and the saved time, 26 to 29 s, is what the level button shows
			// as "00:2…".
			Assert.Equal(1, PlayerPrefs.GetInt("Positions/Default/PRO Stage 1", -1));
			Assert.InRange(PlayerPrefs.GetFloat("Times/Default/PRO Stage 1", -1), 26, 29);
			Assert.Equal("Points left: 3/3", g.Text("GUI/NextPlayerLevel/TextPointsLeft"));
			const string Skills = "tap GUI/NextPlayerLevel/Upgrade";
			// Speed +2 then -1 leaves 1 point, plus 1 on Sails and 1 on Agility: all 3 points
			// spent. Sails then reads 55.
			g.Do(Skills + "Speed/ButtonAdd", Skills + "Speed/ButtonAdd", Skills + "Speed/ButtonSub", Skills + "Sails/ButtonAdd", Skills + "Agility/ButtonAdd");
			Assert.Equal("Points left: 0/3", g.Text("GUI/NextPlayerLevel/TextPointsLeft"));
			Assert.Equal(0, SailboatPrefs.SkillPoints);
			Assert.Equal(1, SailboatPrefs.Skills[Skill.Speed]);
			Assert.Equal("55", g.Text("GUI/NextPlayerLevel/UpgradeSails/Current"));
			g.Do("tap GUI/NextPlayerLevel/ButtonClose", "wait 3");
			foreach (string b in new[] { "ButtonExit", "ButtonRepeat", "ButtonNext", "ButtonStageUnlocked" })
			{
				Assert.True(g.Shown("GUI/LevelFinished/" + b), b);
			}
			g.Do("tap GUI/LevelFinished/ButtonExit", "wait 4");
			const string Button = "Level/#ScrollPane/Buttons/Level1/NonTutorial/Active/";
			Assert.StartsWith("00:2", g.Text(Button + "Time"));
			Assert.True(Player.Find(Button + "Stars/Star2").renderer.enabled);
		}

		[Fact]
		public void Job7_FollowPathModeSailsTheRouteLapsByItself()
		{
			// Steerman mode with auto sail forced on, started from a saved first place on PRO
			// Stage 1.
			GameRun g = Level("Steerman", 1, Prefs(delegate
			{
				SailboatPrefs.ForcedAutoSail = true;
				PlayerPrefs.SetInt("Positions/Default/PRO Stage 1", 1);
			}));
			// The route is drawn as a mesh with vertices, and the boat is given a path to follow.
			Assert.True(Player.Find("Route").GetComponent<MeshFilter>().mesh.vertexCount > 0);
			Assert.NotNull(Boat.Path);
			// Twenty-five seconds after the start, the boat is on lap 2 of 2 with no input.
			Begin(g).Do("wait 25");
			Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)), t => ((TextMesh)t).text.StartsWith("LAP: 2/2"));
			Finish(g);
			// At the finish the lap counter has reached checkpoint 6.
			Assert.Equal(6, Boat.GetComponent<SailboatLapCounter>().CurrentCheckpoint);
		}

		// --- rules

		/// <summary>The game scene of a level, loaded straight from the saved mode and level (frames run).</summary>
		internal static GameRun Scene(GameMode mode, int level)
		{
			GameRun g = new GameRun(null, false);
			SailboatPrefs.GameMode = mode;
			SailboatPrefs.Level = level;
			Engine.LoadScene(Scenes.Game, false);
			// 0.2 s of frames let the loaded scene's objects start before the rules are checked.
			return g.Do("wait 0.2");
		}

		[Fact]
		public void Rule_MedalAndXPOfAPosition()
		{
			Scene(GameMode.Default, 0);
			SailboatModeInfo captain = GlobalGameData.Get().ModeInfo;
			// In the Captain mode's list, index 0 is the race and index 2 the duel.
			SailboatLevelInfo race = captain[0], duel = captain[2];
			// A race gives gold, silver and bronze for places 1 to 3 and nothing from 4th. A duel
			// gives only bronze, and only for 1st.
			Assert.Equal(new[] { Medal.Gold, Medal.Silver, Medal.Bronze, Medal.None }, new[] { race.GetMedal(1), race.GetMedal(2), race.GetMedal(3), race.GetMedal(4) });
			Assert.Equal(new[] { Medal.Bronze, Medal.None }, new[] { duel.GetMedal(1), duel.GetMedal(2) });
			// XP per medal is 100, 60, 30 and 10 for no medal.
			Assert.Equal(new[] { 100, 60, 30, 10 }, new[] { race.GetXP(Medal.Gold), race.GetXP(Medal.Silver), race.GetXP(Medal.Bronze), race.GetXP(Medal.None) });
		}

		[Fact]
		public void Rule_TheDeadAngleGivesNoSpeed()
		{
			Scene(GameMode.Default, 0);
			SailboatBoatPhysics physics = Boat.Physics;
			// 160 and -175 are dead angles and 145 is not, so the dead zone starts between 145 and
			// 160 and applies on both sides.
			Assert.True(physics.IsDeadAngle(160) && physics.IsDeadAngle(-175) && !physics.IsDeadAngle(145));
			for (int sail = 0; sail <= 90; sail += 10)
			{
				// At 160 degrees the speed is 0 for every sail angle from 0 to 90 in steps of 10.
				Assert.Equal(0, physics.GetSpeed(160, sail));
			}
			// At 90 degrees to the wind with the sail at 40, GetSpeed is 1 to three decimal
			// places.
			Assert.Equal(1, physics.GetSpeed(90, 40), 3);
			Assert.True(physics.GetSpeed(145, 10) > 0);
		}

		[Fact]
		public void Rule_CheckpointsCountInOrderAndLapsRepeatThemWithoutTheStart()
		{
			Scene(GameMode.Steerman, 0);
			SailboatLevel level = SailboatLevel.Current;
			SailboatLapCounter counter = Boat.GetComponent<SailboatLapCounter>();
			// cp maps a buoy's child name to that buoy's checkpoint object.
			Func<string, SailboatBouyCheckpoint> cp = n => level.transform.FindChild(n).GetComponent<SailboatBouy>().Checkpoint;
			// The start and finish buoys made their checkpoints as wide as the level says.
			Assert.Equal(new[] { 24f, 24f, 24f, 24f }, new[] { level.StartWidth, cp("Start").transform.localScale.x, level.FinishWidth,
				cp("Finish").transform.localScale.x });
			// pass reports the checkpoint to both the level and the lap counter, as a boat
			// crossing a buoy does.
			Action<string> pass = n =>
			{
				level.OnCheckpoint(cp(n));
				counter.OnCheckPoint(cp(n));
			};
			Assert.Same(cp("Start"), level.CurrentCheckpoint);
			// Passing Top before Start is not counted: the current number stays 0.
			level.OnCheckpoint(cp("Top"));
			Assert.Equal(0, level.CurrentCheckpointNo);
			pass("Start");
			Assert.Equal(1, level.CurrentCheckpointNo);
			// Out of order: counts for neither.
			pass("Bottom");
			Assert.Equal(1, level.CurrentCheckpointNo);
			Assert.Same(cp("Top"), level.CurrentCheckpoint);
			Assert.Equal(0, counter.CurrentCheckpoint);
			// One lap of Top, Bottom and Finish brings the counter to 3. The level is not finished
			// yet, and the next expected checkpoint is Top, not Start.
			foreach (string n in new[] { "Top", "Bottom", "Finish" })
			{
				pass(n);
			}
			Assert.Equal(3, counter.CurrentCheckpoint);
			Assert.False(level.IsFinished);
			Assert.Same(cp("Top"), level.CurrentCheckpoint);
			foreach (string n in new[] { "Top", "Bottom", "Finish" })
			{
				pass(n);
			}
			Assert.True(level.IsFinished && counter.Finished);
			// After the second lap the counter's lap reads 3.
			Assert.Equal(3, counter.CurrentLap);

			// In any order, over two laps: each lap opens every checkpoint but the finish.
			Scene(GameMode.Steerman, 1);
			level = SailboatLevel.Current;
			level.NoOfLaps = 2;
			foreach (string n in new[] { "Start", "CP2", "CP1", "Finish", "CP1", "CP2", "Finish" })
			{
				level.OnCheckpoint(cp(n));
			}
			Assert.True(level.IsFinished);
		}

		[Fact]
		public void Rule_ASkillIsNotRaisedPastItsMaximum()
		{
			Scene(GameMode.Default, 0);
			GlobalGameData data = GlobalGameData.Get();
			PlayerSkill speed = data.GetSkill(Skill.Speed);
			// Upgrades Speed until it reaches MaxLevel. One more upgrade throws, and the saved
			// level stays at MaxLevel.
			while (speed.Level < speed.MaxLevel)
			{
				data.UpgradeSkill(Skill.Speed);
			}
			Assert.Throws<InvalidOperationException>(() => data.UpgradeSkill(Skill.Speed));
			Assert.Equal(speed.MaxLevel, SailboatPrefs.Skills[Skill.Speed]);
		}

		[Fact]
		public void Rule_TheBestTimeAndPositionAreKeptOnlyWhenBetter()
		{
			Scene(GameMode.Default, 0);
			SailboatLevelInfo info = GlobalGameData.Get().LevelInfo;
			// -1 in both stores means there is no record yet.
			Assert.Equal(-1, SailboatPrefs.Times[info.Mode, info]);
			Assert.Equal(-1, SailboatPrefs.Positions[info.Mode, info]);
			// SetScore returns true only for a lower time: 50 yes, 55 no, 45 yes. SetPosition
			// treats a tie as not better: 3 yes, 3 no, 1 yes.
			Assert.True(info.SetScore(50));
			Assert.False(info.SetScore(55));
			Assert.True(info.SetScore(45));
			Assert.Equal(45, info.BestTime);
			Assert.True(info.SetPosition(3));
			Assert.False(info.SetPosition(3));
			Assert.True(info.SetPosition(1));
			Assert.Equal(1, info.BestPosition);
		}
	}
}
