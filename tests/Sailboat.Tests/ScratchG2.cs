using Host;
using UnityEngine;
using Xunit;
namespace Sailboat.Tests
{
	public class ScratchG2
	{
		[Fact]
		public void G2()
		{
			const string Modes = "Mode/#ScrollPane/", Levels = "Level/#ScrollPane/Buttons/";
			GameRun g = new GameRun().ToModes().Do("tap " + Modes + "ButtonTraining", "wait 1.5", "tap Level/NoButton", "wait 1.5",
				"tap " + Modes + "ButtonCaptain", "wait 1", "tap HireSailor/NoButton", "wait 1.5", "tap " + Levels + "Level2", "wait 2");
			SailboatLevelInfo info = GlobalGameData.Get().LevelInfo;
			info.SetScore(45); info.Save(); SailboatPrefs.PlayerXP += 100;
			GlobalGameData.Get().LoadMenu(MainMenuCameraScript.Dialog.Level);
			g.Do("wait 1.2", "key Escape", "wait 0.3", "tap " + Modes + "ButtonSteerman", "wait 10");
			System.IO.File.WriteAllText("/tmp/g2/out.txt", g.Out.ToString());
			Assert.False(Player.Find("Level").transform.FindChild("#ScrollPane/Buttons/Level3").GetComponent<MainMenuLevelButton>().Description.IsAvailable);
		}
	}
}
