// Rules the jobs rest on: the save layer over PlayerPrefs and the claiming of touches (issue 3).
using Host;
using UnityEngine;
using Xunit;

namespace Sailboat.Tests
{
	public class RulesTests
	{
		[Fact]
		public void BestTimeAndPositionSurviveAReloadAndUnsetReadsMinusOne()
		{
			GameRun g = new GameRun(null, false);
			Engine.RegisterScene("Data", () => Common.Build());
			Engine.LoadScene("Data", false);
			SailboatModeInfo mode = SailboatLevelsSettings.Instance[GameMode.Default];
			SailboatLevelInfo level = mode[1], other = mode[0];
			level.BestTime = 42.5f;
			level.BestPosition = 2;
			level.Save();
			PlayerPrefs.Load(g.Prefs);
			level.BestTime = -1;
			level.BestPosition = -1;
			mode.Restore();
			Assert.Equal(42.5f, level.BestTime);
			Assert.Equal(2, level.BestPosition);
			Assert.Equal(-1, other.BestTime);
			Assert.Equal(-1, other.BestPosition);
		}

		[Fact]
		public void ATouchClaimedByOneCallerIsNotHandedToASecond()
		{
			new GameRun(null, false);
			Engine.RegisterScene("Touch", () =>
			{
				new GameObject("Camera").AddComponent<Camera>().tag = "MainCamera";
				GameObject box = new GameObject("Box");
				box.AddComponent<BoxCollider>();
				box.transform.position = new Vector3(0, 0, 10);
				box.AddComponent<GUICtrlButton>();
				box.AddComponent<GUICtrlButton>();
			});
			Engine.LoadScene("Touch", false);
			PlatformInput.IsEnabled = true;
			GUICtrlButton[] buttons = Object.FindObjectsOfType(typeof(GUICtrlButton)) as GUICtrlButton[];
			Vector2 centre = Camera.main.WorldToScreenPoint(buttons[0].transform.position);
			Input.HostTouchDown(1, centre);
			Engine.Run(0.1f);
			Assert.NotEqual(buttons[0].Pressed, buttons[1].Pressed);
			Input.HostTouchDown(2, centre);
			Engine.Run(0.1f);
			Assert.True(buttons[0].Pressed && buttons[1].Pressed);
		}
	}
}
