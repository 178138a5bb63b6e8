// Achievements and scores reach Game Center (issue 9): each source run from the start with typed commands,
// read from what the Social stand-in keeps.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Sailboat.Tests
{
	/// <summary>
	/// Social.Reported, Engine, SailboatPrefs and PlayerPrefs are all reached statically. The lists
	/// asserted here therefore hold only what one test caused, because each test builds its own
	/// GameRun and clears the reports, and GameRun's assembly attribute keeps tests from running
	/// side by side.
	/// </summary>
	public class AchievementTests
	{
		/// <summary>
		/// Mode is a path prefix that takes a button's name, so Mode + "Training" taps
		/// Mode/#ScrollPane/ButtonTraining.
		/// </summary>
		const string Begin = "tap GUI/TapToBegin/ButtonStart", Mode = "tap Mode/#ScrollPane/Button";

		/// <summary>A fresh game (with the saved XP, rescues and a gold on the first race, 3 stars, of an earlier player) on the main menu.</summary>
		static GameRun Game(int xp = 0, int rescued = 0, Scene scene = Scene.Menu, bool gold = false)
		{
			// With boot false, the fresh prefs file exists before the boot scene loads, so the XP,
			// rescues, gold and scene set below are what the game reads at start.
			GameRun g = new GameRun(null, false);
			SailboatPrefs.PlayerXP = xp;
			SailboatPrefs.CastawaysRescued = rescued;
			if (gold)
			{
				// This is the same key MenuTests sets to open the Steerman mode and count 3 stars.
				PlayerPrefs.SetInt("Positions/Default/PRO Stage 1", 1);
			}
			SailboatPrefs.Scene = scene;
			// Level 4 with Scene.Flight matches FlightTests.Flight and resumes the flight level;
			// any other scene gets -1.
			SailboatPrefs.Level = scene == Scene.Flight ? 4 : -1;
			// Clearing happens before the boot, so reports made while booting stay in the list the
			// tests check.
			Social.Reported.Clear();
			Engine.LoadScene(Host.Scenes.Boot, false);
			return g.Do("wait 3");
		}

		/// <summary>From the menu into level n of a mode (Training pressed first, which opens the others).</summary>
		static GameRun Race(GameRun g, string mode, int n, params string[] then)
		{
			// Training is tapped and its list closed before the wanted mode. The then commands
			// answer any popup that mode opens. Level 1 also has a help dialog to confirm, and
			// "wait 0" keeps the command list the same length when there is none.
			return g.ToModes().Do(Mode + "Training", "wait 1.5", "tap Level/NoButton", "wait 1.5", Mode + mode, "wait 1.5")
				.Do(then).Do("tap Level/#ScrollPane/Buttons/Level" + n, "wait 3")
				.Do(n == 1 ? "tap GUI/Help/ButtonOK" : "wait 0", "wait 1", "tap GUI/MiniMap/ButtonOK", "wait 1", Begin, "wait 6");
		}

		static string Achievement(string id)
		{
			return "Social: achievement id.SCPro.Ach." + id + " 100";
		}

		[Fact]
		public void TheLastHelpPageAndMoreGamesUnlockTheirs()
		{
			GameRun g = Game().Do("tap Main/3.Help", "wait 1.5", "tap Help/ButtonNext");
			// One Next alone reports nothing; only the second Next, which reaches the last help
			// page, adds S02.
			Assert.Empty(Social.Reported);
			g.Do("tap Help/ButtonNext", "tap Help/NoButton", "wait 1.5", "tap Main/5.MoreGames");
			// The order is checked as well: S02 from the help pages comes before S03 from More
			// Games.
			Assert.Equal(new[] { Achievement("S02"), Achievement("S03") }, Social.Reported);
			// The report also reaches the game's text output, not only Social.Reported.
			Assert.Contains(Achievement("S02"), g.Out.ToString());
		}

		[Fact]
		public void RankingsSubmitTheXPAndOpenTheLeaderboards()
		{
			GameRun g = Game(250);
			((MainMenuCameraScript)Object.FindObjectOfType(typeof(MainMenuCameraScript))).MainDialog.CustomButtons[1].gameObject.SetActive(true);
			g.Do("tap Main/2.Ranking", "wait 1");
			// The 250 XP passed to Game is submitted as the score, then the leaderboard opens.
			Assert.Equal(new[] { "Social: score id.SCPro.Rank.XP 250", "Social: leaderboard UI" }, Social.Reported);
		}

		[Fact]
		public void StayingAtThePalmIslandMakesATourist()
		{
			GameRun g = Race(Game(), "Captain", 2, "tap HireSailor/NoButton", "wait 1.5");
			string wheel = "drag GUI/PanelGame/#SteerCasual(Clone)/Wheel/Rim ";
			// The small drag holds a course for 28 seconds without earning anything. The larger
			// drag that follows is what completes the stay.
			g.Do("wait 2", wheel + "-80 0 2", "wait 28");
			Assert.Empty(Social.Reported);
			g.Do(wheel + "-250 0 5", "wait 2");
			Assert.Equal(new[] { Achievement("09") }, Social.Reported);
			Assert.True(SailboatPrefs.TouristAchievementUnlocked);
			// No ramming achievement in a time attack.
			Assert.Null(Object.FindObjectOfType(typeof(BanditAchievement)));
		}

		[Fact]
		public void RammingABoatHeadOnAtHighSpeedMakesABandit()
		{
			// The speedboat with the top speed skill is fast; an opponent turned back to meet it in its lane.
			GameRun g = Game(300);
			// Ten points of the speed skill are what make IsHighSpeed true in the next assert.
			SailboatPrefs.Skills[Skill.Speed] = 10;
			Race(g, "Captain", 4, "tap HireSailor/NoButton", "wait 1.5");
			Transform boat = RaceTests.Boat.transform, other = Host.Player.Find("Opponents/Opponent2").transform;
			Assert.True(RaceTests.Boat.IsHighSpeed);
			Assert.False(SailboatPrefs.BanditAchievementUnlocked);
			// The opponent is moved 12 units ahead and turned 180 degrees, so it faces the boat
			// head on in its lane.
			other.position = boat.position + boat.forward * 12;
			other.rotation = boat.rotation * Quaternion.Euler(0, 180, 0);
			g.Do("wait 1");
			Assert.True(SailboatPrefs.BanditAchievementUnlocked);
		}

		[Fact]
		public void AWonRaceUnlocksTheNewPlayerLevelAndTheLevelsGold()
		{
			GameRun g = Race(Game(), "Captain", 1, "tap HireSailor/NoButton", "wait 1.5");
			// Dragging the sail knob and waiting 90 seconds finishes the race. The win gives 100
			// XP, and the three achievements must come in the order 02, 05, 01.
			g.Do("drag GUI/PanelGame/#SailHorizontal(Clone)/Track/Knob -55 0 0.5", "wait 90", "tap GUI/Ranking/ButtonOK", "wait 5");
			Assert.Equal(100, SailboatPrefs.PlayerXP);
			Assert.Equal(new[] { Achievement("02"), Achievement("05"), Achievement("01") }, Social.Reported);
		}

		[Fact]
		public void RescuedCastawaysAreCountedAndTheHundredthUnlocksSavior()
		{
			// Starting from 99 rescues, with the gold that opens Steerman, the level's 60 seconds
			// should add two castaways (101); crossing 100 reports "20".
			GameRun g = Race(Game(0, 99, Scene.Menu, true), "Steerman", 2).Do("wait 60");
			Assert.Equal(101, SailboatPrefs.CastawaysRescued);
			Assert.Contains(Achievement("20"), Social.Reported);
		}

		[Fact]
		public void AFlightSubmitsItsTimeTheXPAndTheGlobalScore()
		{
			GameRun g = Game(0, 0, Scene.Flight);
			// Each turn is a tilted leg then a level one. After the 8.8 seconds from the start,
			// three of them replay FlightTests Job3's two-lap route.
			string[] turn = { "tilt 0 -0.5 -0.87", "wait 3.6", "tilt 0 0 -1", "wait 5.7" };
			g.Do("tap GUI/MiniMap/ButtonOK", "wait 1", "tap GUI/TapToBegin/ButtonStart", "wait 8.8").Do(turn).Do(turn).Do(turn).Do("wait 5");
			SailboatLevelInfo info = GlobalGameData.Get().LevelInfo;
			// Take(3) checks that the first three reports are, in order, the level's time, the
			// player's XP and the global score.
			Assert.Equal(new[] { "Social: score id.SCPro.Bonus1 " + info.Score, "Social: score id.SCPro.Rank.XP " + SailboatPrefs.PlayerXP,
				"Social: score id.SCPro.Rank.Global " + SailboatLevelsSettings.Instance.Score }, Social.Reported.Take(3));
			Assert.Contains(Achievement("02"), Social.Reported);
		}
	}
}
