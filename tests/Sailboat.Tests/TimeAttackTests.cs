// Time attack against the clock and the ghost of the best run (issue 6): one test per job, from the start
// with typed commands, and the rules it rests on. "PRO Stage 2" is the Captain mode's time attack.
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

namespace Sailboat.Tests
{
	public class TimeAttackTests
	{
		/// <summary>
		/// Level is the Captain time attack's full name. PanelTA is the prefix of its race panel.
		/// </summary>
		const string Level = "PRO Stage 2", PanelTA = RaceTests.Panel + "#PanelTimeAttack(Clone)/";

		/// <summary>A ghost sailing the course along +z at speed, with its split times at start, CP1 and CP2.</summary>
		static Ghost MakeGhost(float seconds, float speed)
		{
			Ghost ghost = new Ghost();
			// The 0.33 s recording step matches the loop's time step.
			ghost.RecordingTimeDelta = 0.33f;
			for (float t = 0; t <= seconds; t += 0.33f)
			{
				// Each sample places the ghost at z = speed × t. For example, with speed 9.5 and t
				// = 0.99, z is about 9.4.
				ghost.AddNewValues(new BoatData { angle = 90, position = new Vector3(0, 0, speed * t), time = t });
			}
			// The split times are course distances 0, 20, 140 and 260 divided by speed. At 9.5 the
			// last split is about 27.4 s.
			ghost.Data.checkpointsTimes = new List<float> { 0, 20 / speed, 140 / speed, 260 / speed };
			return ghost;
		}

		/// <summary>Prefs of a player with a best run of 40 s and its ghost (and XP that a gold won't rank up).</summary>
		static string PrefsWithGhost()
		{
			return RaceTests.Prefs(delegate
			{
				// The XP that a gold does not rank up, as the summary says. 300 is also the
				// next-stage amount seen in the duel test.
				SailboatPrefs.PlayerXP = 300;
				PlayerPrefs.SetFloat("Times/Default/" + Level, 40);
				// The saved ghost is a 40 s run at 9.5, matching the saved best time of 40.
				SailboatPrefs.SetGhostString(MakeGhost(40, 9.5f).SaveAsXMLString(), Level);
			});
		}

		static GameRun Start(string prefs)
		{
			// Captain level 2 is the PRO Stage 2 time attack.
			return RaceTests.Begin(RaceTests.Level("Captain", 2, prefs));
		}

		static float MedalU
		{
			// The medal sprite's U start picks its medal in the atlas: 0 while the time is inside
			// gold, 0.25 once it passes 50 s.
			get { return Player.Find(PanelTA + "SpriteMedal").GetComponent<GUIRectC>().UvStart.x; }
		}

		static float Clock
		{
			// Seconds since this level's start time.
			get { return Time.time - SailboatLevel.Current.StartTime; }
		}

		[Fact]
		public void Job1_FirstRunClockAndMedalFollowTheTimeAndTheRecordAndGhostAreSaved()
		{
			GameRun g = Start(null).Do("wait 2");
			Assert.NotEqual("00:00:00", g.Text(PanelTA + "TextTime"));
			Assert.Equal(0, MedalU);
			while (Clock < 52)
			{
				g.Do("wait 1");
			}
			// At 52 s the time has passed the 50 s gold limit, so the sprite shifts to 0.25.
			Assert.Equal(0.25f, MedalU);
			RaceTests.Finish(g).Do("wait 4");
			Assert.Same(GlobalGameData.Get().MaterialMedalSilver, Player.Find("GUI/LevelFinished/SpriteMedal").renderer.sharedMaterial);
			// The run finishes in the silver range, which earns 60 XP.
			Assert.Equal(60, SailboatPrefs.PlayerXP);
			Assert.StartsWith("Your time: 00:5", g.Text("GUI/LevelFinished/TextYourTime"));
			// The ghost is still unsaved on the results screen. It and the time are written once
			// Next is tapped.
			Assert.Equal("", SailboatPrefs.GetGhostString(Level));
			g.Do("tap GUI/LevelFinished/ButtonNext", "wait 4");
			Assert.InRange(PlayerPrefs.GetFloat("Times/Default/" + Level, -1), 50, 60);
			Ghost ghost = SailboatPrefs.GetGhost(Level);
			// The saved ghost has over 100 samples and all 4 split times, and the game has moved
			// on to Stage 3.
			Assert.True(ghost.Data.boatDataList.Count > 100);
			Assert.Equal(4, ghost.Data.checkpointsTimes.Count);
			Assert.Equal("PRO Stage 3", GlobalGameData.Get().LevelInfo.FullName);
		}

		[Fact]
		public void Job2_GhostReplaysInStepShowsTheGapsAndIsSavedOnlyWhenBetter()
		{
			GameRun g = Start(PrefsWithGhost()).Do("drag " + RaceTests.Knob + " -55 0 0.5", "wait 10");
			Transform ghost = Player.Find("Ghost").transform;
			// The replayed ghost stays within 1 unit of 9.5 × Clock along z.
			Assert.InRange(ghost.position.z - 9.5f * Clock, -1, 1);
			Assert.True(ghost.GetComponentInChildren<Renderer>().enabled);
			// The trimmed player is over 10 units ahead, and the gap text starts with "-".
			Assert.True(RaceTests.Boat.transform.position.z > ghost.position.z + 10);
			Assert.StartsWith("-", g.Text(PanelTA + "GhostTime"));
			// At the line, the gap to the best time.
			RaceTests.Finish(g).Do("wait 0.5");
			Assert.StartsWith("-", g.Text(PanelTA + "GhostTime"));
			g.Do("wait 4");
			string xml = SailboatPrefs.GetGhostString(Level);
			// Repeat saves this run. The best time becomes 25 to 35 s and the stored ghost string
			// changes.
			g.Do("tap GUI/LevelFinished/ButtonRepeat", "wait 4");
			float best = PlayerPrefs.GetFloat("Times/Default/" + Level, -1);
			Assert.InRange(best, 25, 35);
			Assert.NotEqual(xml, xml = SailboatPrefs.GetGhostString(Level));
			// A slower run against the new ghost: behind at each split, and nothing is saved.
			RaceTests.Begin(g).Do("wait 25");
			Assert.StartsWith("+", g.Text(PanelTA + "GhostTime"));
			RaceTests.Finish(g).Do("wait 4", "tap GUI/LevelFinished/ButtonExit", "wait 2");
			// The slower run leaves both the best time and the ghost as they were.
			Assert.Equal(best, PlayerPrefs.GetFloat("Times/Default/" + Level, -1));
			Assert.Equal(xml, SailboatPrefs.GetGhostString(Level));
		}

		[Fact]
		public void Job3_PauseToggleHidesAndShowsTheGhostAndIsSaved()
		{
			GameRun g = Start(PrefsWithGhost()).Do("wait 1");
			// The ghost's sailboat hull shows. Its speedboat model does not.
			Renderer hull = Player.Find("Ghost/Sailboat").renderer;
			Assert.True(hull.enabled);
			Assert.False(g.Shown("Ghost/Speedboat"));
			g.Do("key Escape", "tap GUI/Pause/GhostON");
			// Tapping GhostON hides the hull and sets ShowGhost to false.
			Assert.False(hull.enabled || SailboatPrefs.ShowGhost);
			g.Do("tap GUI/Pause/ButtonResume", "wait 2");
			Assert.False(hull.enabled);
			// Reloads prefs from the file to check that the off state was written out.
			PlayerPrefs.Load(g.Prefs);
			Assert.False(SailboatPrefs.ShowGhost);
			g.Do("key Escape", "tap GUI/Pause/GhostOFF", "tap GUI/Pause/ButtonResume", "wait 1");
			// Tapping GhostOFF brings the hull back and sets ShowGhost to true.
			Assert.True(hull.enabled && SailboatPrefs.ShowGhost);
		}

		// --- rules

		[Fact]
		public void Rule_TheMedalOfATimeAtAndJustPastEachThreshold()
		{
			RaceTests.Scene(GameMode.Default, 1);
			SailboatLevelInfo info = GlobalGameData.Get().LevelInfo;
			Assert.Equal(Level, info.FullName);
			// The limits are 50, 60 and 75 s. A time exactly at a limit keeps the better medal,
			// 0.01 s past it drops one, and a time of 0 gets none.
			float[] times = { 0, 1, 50, 50.01f, 60, 60.01f, 75, 75.01f };
			Medal[] medals = { Medal.None, Medal.Gold, Medal.Gold, Medal.Silver, Medal.Silver, Medal.Bronze, Medal.Bronze, Medal.None };
			Assert.Equal(medals, System.Array.ConvertAll(times, info.GetMedal));
		}

		[Fact]
		public void Rule_TheGhostXmlSurvivesARestart()
		{
			Ghost ghost = MakeGhost(10, 9.5f);
			string prefs = RaceTests.Prefs(delegate { SailboatPrefs.SetGhostString(ghost.SaveAsXMLString(), Level); });
			// Booting over the prefs file reads the ghost back as a restart would.
			new GameRun(prefs, false);
			Ghost loaded = SailboatPrefs.GetGhost(Level);
			// The samples, the split times and the 0.33 s step all come back equal.
			Assert.Equal(ghost.Data.boatDataList, loaded.Data.boatDataList);
			Assert.Equal(ghost.Data.checkpointsTimes, loaded.Data.checkpointsTimes);
			Assert.Equal(0.33f, loaded.RecordingTimeDelta);
		}
	}
}
