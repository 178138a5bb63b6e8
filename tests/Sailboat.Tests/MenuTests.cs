// The menu's jobs (issue 4), each run from the start with typed commands, and the first game-code test (issue 2).
using Host;
using UnityEngine;
using Xunit;

namespace Sailboat.Tests
{
	public class MenuTests
	{
		/// <summary>
		/// These are path prefixes for the mode panel's buttons and the level list's buttons.
		/// </summary>
		const string Modes = "Mode/#ScrollPane/", Levels = "Level/#ScrollPane/Buttons/";

		static float CameraX
		{
			// Each menu panel has its own camera x: the main menu below 1, the mode panel above
			// 35, the level list above 75.
			get { return Camera.main.transform.position.x; }
		}

		/// <summary>From the start to the Captain level list: tutorial pressed, popup refused.</summary>
		static GameRun ToCaptainLevels()
		{
			// Training must be tapped first, and its list closed, before Captain can be chosen;
			// the hire popup is then refused.
			return new GameRun().ToModes().Do("tap " + Modes + "ButtonTraining", "wait 1.5", "tap Level/NoButton", "wait 1.5",
				"tap " + Modes + "ButtonCaptain", "wait 1", "tap HireSailor/NoButton", "wait 1.5");
		}

		[Fact]
		public void GlobalGameDataFormatsTimeAndFindsPlayerLevel()
		{
			new GameRun(null, false);
			// The scene is built with Common.Build and without the boot, so only what
			// GlobalGameData needs exists.
			Engine.RegisterScene("Data", () => Common.Build());
			Engine.LoadScene("Data", false);
			GlobalGameData data = GlobalGameData.Get();
			// For 125.37 the result is 02:05:37, as minutes, seconds and hundredths; a negative
			// time gives n/a.
			Assert.Equal("02:05:37", GlobalGameData.FormatTime(125.37f));
			Assert.Equal("n/a", GlobalGameData.FormatTime(-1));
			Assert.Equal("Sailor", data.GetPlayerLevel(150).Name);
			// 150 XP is the Sailor level, and 300 XP is the third player level.
			Assert.Equal(3, data.GetLevelNumber(data.GetPlayerLevel(300)));
		}

		[Fact]
		public void Job1_FirstPlayAsksForNameAndTheNameButtonChangesIt()
		{
			GameRun g = new GameRun().ToModes("Ann");
			Assert.True(SailboatPrefs.PlayerNameEntered);
			Assert.Equal("Ann", SailboatPrefs.PlayerName);
			Assert.Equal("Player: Ann", g.Text("Main/7.PlayersName"));
			Assert.True(CameraX > 35);
			// Closing the modes returns to the main menu, and from there the name button asks for
			// a new name.
			g.Do("tap Mode/NoButton", "wait 1.5", "tap Main/7.PlayersName", "type Bob");
			Assert.Equal("Player: Bob", g.Text("Main/7.PlayersName"));
			Assert.True(CameraX < 1);
		}

		[Fact]
		public void Job2_ModesAreGatedByTutorialXPAndStars()
		{
			GameRun g = new GameRun().ToModes();
			Assert.True(g.Shown(Modes + "ButtonTraining"));
			Assert.False(g.Shown(Modes + "ButtonCaptain"));
			// Steerman shows locked with the 3 stars it needs until a gold (3 stars) is won.
			Assert.Equal("3", g.Text(Modes + "ButtonSteerman/#Unavailable/TextStars"));
			g.Do("tap " + Modes + "ButtonTraining", "wait 1.5");
			Assert.Equal(GameMode.Tutorial, SailboatPrefs.GameMode);
			Assert.Equal("Tutorial_2", g.Text(Levels + "Level2/Name"));
			g.Do("tap Level/NoButton", "wait 1.5", "tap " + Modes + "ButtonSteerman", "wait 1.5");
			// Tapping the locked Steerman leaves the mode at Tutorial.
			Assert.Equal(GameMode.Tutorial, SailboatPrefs.GameMode);
			Assert.Equal("0/15", g.Text(Modes + "ButtonCaptain/#Available/TextStars"));
			PlayerPrefs.SetInt("Positions/Default/PRO Stage 1", 1);
			// The new GameRun reuses the same prefs file, like a restart. The saved gold now opens
			// Steerman and counts 3 of 15 stars.
			g = new GameRun(g.Prefs).Do("tap Main/1.Play", "wait 1.5", "tap " + Modes + "ButtonSteerman", "wait 1.5");
			Assert.Equal(GameMode.Steerman, SailboatPrefs.GameMode);
			// Steerman's first level is named PRO Stage 5.
			Assert.Equal("PRO Stage 5", g.Text(Levels + "Level1/Name"));
			Assert.Equal("3/15", g.Text(Modes + "ButtonCaptain/#Available/TextStars"));
			Assert.False(g.Shown(Modes + "ButtonHelp"));
			Assert.False(g.Shown(Modes + "ButtonYachtman"));
			Assert.False(SailboatLevelsSettings.Instance.NewMode.IsAvailable);
		}

		[Fact]
		public void Job3_LevelListShowsStateAndStartsOnlyAvailableLevels()
		{
			GameRun g = ToCaptainLevels();
			GlobalGameData data = GlobalGameData.Get();
			Assert.Equal("PRO Stage 1", g.Text(Levels + "Level1/Name"));
			Assert.Same(data.MaterialMedalNone, Player.Find(Levels + "Level1/Medal").renderer.sharedMaterial);
			// Level3 still needs 2 stars and Level4 needs 300 XP, so both show locked.
			Assert.Same(data.MaterialMedalUnavailable, Player.Find(Levels + "Level3/Medal").renderer.sharedMaterial);
			Assert.Equal("2 stars to go", g.Text(Levels + "Level3/NonTutorial/Inactive/PointsRequired/Text"));
			Assert.Equal("300 XP to go", g.Text(Levels + "Level4/NonTutorial/Inactive/XPRequired/Text"));
			// Tapping the locked Level3 leaves the game in the menu.
			g.Do("tap " + Levels + "Level3", "wait 1");
			Assert.Equal(Scene.Menu, SailboatPrefs.Scene);
			g.Do("tap " + Levels + "Level2");
			Assert.Equal(GameMode.Default, SailboatPrefs.GameMode);
			// Level is zero-based, so the Level2 button stores level 1 in the Default (Captain)
			// mode.
			Assert.Equal(1, SailboatPrefs.Level);
			Assert.Equal(Scene.Game, SailboatPrefs.Scene);
			Assert.NotNull(Object.FindObjectOfType(typeof(LoadingScreen)));
			g.Do("wait 1");
			// One second later the loading screen has replaced the menu, and PRO Stage 2 is the
			// level loaded.
			Assert.Null(Object.FindObjectOfType(typeof(MainMenuCameraScript)));
			Assert.Equal("PRO Stage 2", GlobalGameData.Get().LevelInfo.FullName);
		}

		[Fact]
		public void Job4_BoatPagesShowStatsAndSelectRefusesALockedBoat()
		{
			GameRun g = new GameRun().ToModes().Do("tap " + Modes + "ButtonTraining", "wait 1.5", "tap Level/NoButton", "wait 1.5",
				"tap " + Modes + "ButtonBoatSelector", "wait 1.5");
			Assert.Equal("1/2", g.Text("SelectBoat/Pages/Boat_01/Text1"));
			Assert.Equal("Serenity", g.Text("SelectBoat/Pages/Boat_01/Text2"));
			// Serenity's speed bar shows 0.2, checked to 3 decimals.
			Assert.Equal(0.2f, Player.Find("SelectBoat/Pages/Boat_01/ProgressBars/SpeedProgressBar").GetComponent<GUIProgressBar>().Ratio, 3);
			KineticPageScroll scroll = Player.Find("SelectBoat").GetComponent<KineticPageScroll>();
			g.Do("tap SelectBoat/ButtonNext", "wait 1");
			Assert.Equal(1, scroll.CurrentPage);
			Assert.Equal("300 XP to unlock", g.Text("SelectBoat/Pages/Boat_02/Select/#Locked/TextReq"));
			// Selecting Boat_02, which needs 300 XP, leaves Serenity as the chosen boat.
			g.Do("tap SelectBoat/Pages/Boat_02/Select", "wait 0.5");
			Assert.Equal("Serenity", SailboatPrefs.PlayerBoatName);
			g.Do("tap SelectBoat/ButtonPrev", "wait 1");
			Assert.Equal(0, scroll.CurrentPage);
		}

		[Fact]
		public void Job5_HireASailorSavesForcedAutoSail()
		{
			GameRun g = new GameRun().ToModes().Do("tap " + Modes + "ButtonTraining", "wait 1.5", "tap Level/NoButton", "wait 1.5",
				"tap " + Modes + "ButtonAutoSail", "wait 1");
			Assert.True(g.Shown("HireSailor/YesButton"));
			// Yes forces auto-sail and closes the popup; tapping the button again clears it.
			g.Do("tap HireSailor/YesButton", "wait 1");
			Assert.True(SailboatPrefs.ForcedAutoSail);
			Assert.False(g.Shown("HireSailor"));
			Assert.True(g.Shown(Modes + "ButtonAutoSail/#Checked"));
			g.Do("tap " + Modes + "ButtonAutoSail");
			Assert.False(SailboatPrefs.ForcedAutoSail);
			Assert.True(g.Shown(Modes + "ButtonAutoSail/#Unchecked"));
		}

		[Fact]
		public void Job6_HelpPagesCreditsAndRank()
		{
			GameRun g = new GameRun();
			// At 0 XP the rank reads level 1, Deckhand, with 100 XP needed for the next level.
			Assert.Equal("Level 1: Deckhand\nExp: 0/100", g.Text("Main/ExpInfo"));
			KineticPageScroll help = Player.Find("Help").GetComponent<KineticPageScroll>();
			g.Do("tap Main/3.Help", "wait 1.5", "tap Help/ButtonNext", "wait 1", "tap Help/ButtonNext", "wait 1");
			// Two Next taps reach page 2, the last one, where Next is hidden.
			Assert.Equal(2, help.CurrentPage);
			Assert.False(g.Shown("Help/ButtonNext"));
			g.Do("tap Help/ButtonPrev", "wait 1");
			Assert.Equal(1, help.CurrentPage);
			g.Do("tap Help/NoButton", "wait 1.5", "tap Main/4.About", "wait 3");
			// After three seconds on About, the credits have scrolled past half way.
			Assert.True(Player.Find("About").GetComponent<KineticScroll>().CurrentScroll > 0.5f);
		}

		[Fact]
		public void Job7_BackAndEscapeReturnAndEscapeOnMainQuits()
		{
			GameRun g = new GameRun().ToModes().Do("tap Mode/NoButton", "wait 1.5");
			Assert.True(CameraX < 1);
			// Escape on the mode panel goes back to the main menu, like NoButton.
			g.Do("tap Main/1.Play", "wait 1.5", "key Escape", "wait 1.5");
			Assert.True(CameraX < 1);
			// Escape with the hire-a-sailor popup open closes it and goes on to the level list (G3).
			g.Do("tap Main/1.Play", "wait 1.5", "tap " + Modes + "ButtonTraining", "wait 1.5", "tap Level/NoButton", "wait 1.5",
				"tap " + Modes + "ButtonCaptain", "wait 1", "key Escape", "wait 1.5");
			Assert.False(g.Shown("HireSailor"));
			Assert.Equal(GameMode.Default, SailboatPrefs.GameMode);
			Assert.True(CameraX > 75);
			// Two Escapes lead back from the level list to the main menu without quitting; only
			// the third, on the main menu, asks to quit.
			g.Do("key Escape", "wait 1.5", "key Escape", "wait 1.5");
			Assert.False(Engine.QuitRequested);
			g.Do("key Escape");
			Assert.True(Engine.QuitRequested);
		}

		[Fact]
		public void Job8_LoadMenuAnimatesChangedLevelsAndProgressSurvivesARestart()
		{
			GameRun g = ToCaptainLevels().Do("tap " + Levels + "Level2", "wait 2");
			SailboatLevelInfo info = GlobalGameData.Get().LevelInfo;
			// A 45-second score is saved and its XP added, then the menu is loaded straight onto
			// the level list.
			info.SetScore(45);
			info.Save();
			SailboatPrefs.PlayerXP += info.GetXP(45f);
			GlobalGameData.Get().LoadMenu(MainMenuCameraScript.Dialog.Level);
			g.Do("wait 0.98");
			// Just under a second after loading, the new time is not shown yet; it appears later,
			// while the list animates.
			Assert.Equal("", g.Text(Levels + "Level2/NonTutorial/Active/Time"));
			Assert.True(CameraX > 75);
			g.Do("wait 8");
			Assert.Equal("00:45:00", g.Text(Levels + "Level2/NonTutorial/Active/Time"));
			// After the animation, 45 seconds shows two stars, and that unlocks Level3, which
			// needed 2 stars.
			Assert.True(Player.Find(Levels + "Level2/NonTutorial/Active/Stars/Star2").renderer.enabled);
			Assert.True(g.Shown(Levels + "Level3/NonTutorial/Active"));
			// After a restart on the same prefs file, the time and the unlock are still there with
			// no animation to wait for.
			g = new GameRun(g.Prefs).Do("tap Main/1.Play", "wait 1.5", "tap " + Modes + "ButtonCaptain", "wait 1.5");
			Assert.Equal("00:45:00", g.Text(Levels + "Level2/NonTutorial/Active/Time"));
			Assert.False(g.Shown(Levels + "Level3/NonTutorial/Inactive"));
		}
	}
}
