// The tutorial's two lessons (issue 8), each run from the level list with typed commands.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Sailboat.Tests
{
	public class TutorialTests
	{
		/// <summary>
		/// Sail and Steer are path prefixes for the two lessons' task lists; Rim is a drag command
		/// without its numbers, and the steering test appends them in the same form as the knob
		/// drag.
		/// </summary>
		const string Sail = "GUI/TasksSail/Tasks/", Steer = "GUI/TasksSteer/Tasks/", Rim = "drag GUI/PanelGame/#SteerCasual(Clone)/Wheel/Rim ";

		/// <summary>From the start to the lesson's begin dialog; the player's boat is the one the menu chose.</summary>
		static GameRun Lesson(int n)
		{
			// The menu's boat is checked before and after the level is chosen: the lesson swaps in
			// "SerenityTut", and both tests check that "Serenity" is back by the end.
			GameRun g = new GameRun().ToModes().Do("tap Mode/#ScrollPane/ButtonTraining", "wait 1.5");
			Assert.Equal("Serenity", SailboatPrefs.PlayerBoatName);
			g.Do("tap Level/#ScrollPane/Buttons/Level" + n, "wait 3");
			Assert.Equal("Tutorial_" + n, g.Text("GUI/Begin/TextLevel"));
			Assert.Equal("SerenityTut", SailboatPrefs.PlayerBoatName);
			return g.Do("tap GUI/Begin/ButtonStart");
		}

		/// <summary>How many times the line was printed.</summary>
		static int Count(GameRun g, string line)
		{
			// A line counts only when the whole trimmed line matches, so "+ path: text" lines
			// printed as items appear can be counted exactly.
			return g.Out.ToString().Split('\n').Count(l => l.Trim() == line);
		}

		static SailboatLevelInfo Info(int n)
		{
			// Levels are numbered from 1 but stored from index 0, so Info(1) reads _Tutorial[0].
			return SailboatLevelsSettings.Instance._Tutorial[n - 1];
		}

		[Fact]
		public void SailLesson_TasksPerfectPauseResultAndOnToTheNext()
		{
			GameRun g = Lesson(1);
			// Task3 is already listed but Task1 is not yet done, so the tasks are shown up front
			// and ticked off one at a time.
			Assert.True(g.Shown(Sail + "frame") && g.Shown(Sail + "Task3") && !g.Shown(Sail + "Task1/Done"));
			Assert.True(g.Shown("GUI/PanelGame/#SailHorizontal(Clone)/Track/Knob"));
			Assert.False(g.Shown("GUI/PanelGame/#SteerCasual(Clone)"));
			Assert.False(((Boat)Object.FindObjectOfType(typeof(Boat))).IsAnchored);
			g.Do("wait 1", "drag GUI/PanelGame/#SailHorizontal(Clone)/Track/Knob -50 0 0.5", "wait 2");
			Assert.True(g.Shown(Sail + "Task1/Done") && g.Shown("GUI/Perfect/Text"));
			GUISailboatTutorial gui = GUISailboatTutorial.Instance;
			// The speed bar's Wymiary width must be at least half, and at most all, of the
			// max-speed bar's width.
			Assert.InRange(gui.SpriteSpeed.Wymiary.x, 0.5f * gui.SpriteMaxSpeed.Wymiary.x, gui.SpriteMaxSpeed.Wymiary.x);
			g.Do("wait 2", "key Escape");
			Assert.True(g.Shown("GUI/Pause/Sail/ButtonSailPro"));
			// Pausing stops game time by setting the time scale to zero.
			Assert.Equal(0, Time.timeScale);
			g.Do("tap GUI/Pause/ButtonResume", "wait 2");
			Assert.True(g.Shown(Sail + "Task2/Done") && g.Shown("GUI/Perfect/Text") && !g.Shown("GUI/Pause"));
			g.Do("wait 1", "wait 1", "wait 1", "wait 1", "wait 1", "wait 1", "wait 1");
			// Three "Perfect!" lines, one for each task, and a single Task3 tick show that no task
			// was counted twice.
			Assert.Equal(3, Count(g, "+ GUI/Perfect/Text: Perfect!"));
			Assert.Equal(1, Count(g, "+ " + Sail + "Task3/Done: done"));
			SailboatLevelInfo info = Info(1);
			Assert.Equal("Your time: " + GlobalGameData.FormatTime(info.BestTime), g.Text("GUI/End/TextYourTime"));
			// The time saved equals BestTime, which earns gold; PlayerXP equals XPForGold, so that
			// award is the player's only XP here.
			Assert.Equal(info.BestTime, SailboatPrefs.Times[info.Mode, info]);
			Assert.Equal(Medal.Gold, info.GetMedal());
			Assert.Equal(info.XPForGold, SailboatPrefs.PlayerXP);
			Assert.Equal(new[] { "Social: achievement id.SCPro.Ach.02 100" }, Social.Reported);
			Assert.Equal("Serenity", SailboatPrefs.PlayerBoatName);
			g.Do("tap GUI/End/ButtonNext", "wait 3");
			Assert.Equal("Tutorial_2", g.Text("GUI/Begin/TextLevel"));
		}

		[Fact]
		public void SteeringLesson_LeftAndRightTurnsThenBackToTheLevelList()
		{
			GameRun g = Lesson(2);
			int nTasks = 0;
			NoArgsMethod count = delegate { nTasks++; };
			// The handler is removed before the asserts, so the static event stops adding to this
			// test's counter.
			SailboatTutorialMainLoop.EventTaskCompleted += count;
			Assert.True(g.Shown(Steer + "Task1") && g.Shown("GUI/PanelGame/#SteerCasual(Clone)/Wheel"));
			Assert.False(g.Shown("GUI/PanelGame/#SailHorizontal(Clone)"));
			g.Do("wait 3", Rim + "-200 0 3");
			Assert.True(g.Shown(Steer + "Task1/Done") && !g.Shown(Steer + "Task2/Done"));
			g.Do("wait 1.5");
			Assert.True(g.Shown(Steer + "Task2/Done") && g.Shown("GUI/Perfect/Text"));
			g.Do(Rim + "200 0 3", "wait 1", "wait 1", "wait 1", "wait 1", "wait 1");
			SailboatTutorialMainLoop.EventTaskCompleted -= count;
			Assert.Equal(3, nTasks);
			Assert.Equal(1, Count(g, "+ " + Steer + "Task3/Done: done"));
			SailboatLevelInfo info = Info(2);
			// After the last lesson the end screen offers Repeat but not Next.
			Assert.True(g.Shown("GUI/End/ButtonRepeat") && !g.Shown("GUI/End/ButtonNext"));
			Assert.Equal(info.BestTime, SailboatPrefs.Times[info.Mode, info]);
			Assert.Equal(info.XPForGold, SailboatPrefs.PlayerXP);
			Assert.Equal("Serenity", SailboatPrefs.PlayerBoatName);
			g.Do("tap GUI/End/ButtonExit", "wait 3");
			Assert.Equal("Tutorial_2", g.Text("Level/#ScrollPane/Buttons/Level2/Name"));
			Assert.Equal(Scene.Menu, SailboatPrefs.Scene);
		}
	}
}
