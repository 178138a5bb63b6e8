// Rules the jobs rest on: the claiming of touches (issue 3).
using UnityEngine;
using Xunit;

namespace Sailboat.Tests
{
	/// <summary>
	/// Two buttons on one collider, touched at the same point, show how touches are handed out.
	/// </summary>
	public class RulesTests
	{
		[Fact]
		public void ATouchClaimedByOneCallerIsNotHandedToASecond()
		{
			new GameRun(null, false);
			// A scene with a camera and one box 10 units in front of it. The box carries two
			// buttons, so one touch lands on both.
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
			// Turns platform input on so that the host's touch calls reach the buttons.
			PlatformInput.IsEnabled = true;
			GUICtrlButton[] buttons = Object.FindObjectsOfType(typeof(GUICtrlButton)) as GUICtrlButton[];
			Vector2 centre = Camera.main.WorldToScreenPoint(buttons[0].transform.position);
			Input.HostTouchDown(1, centre);
			Engine.Run(0.1f);
			// The first touch presses exactly one of the two buttons, the one that claimed it.
			Assert.NotEqual(buttons[0].Pressed, buttons[1].Pressed);
			// A second touch, id 2, at the same point is claimed by the other button, so both end
			// up pressed.
			Input.HostTouchDown(2, centre);
			Engine.Run(0.1f);
			Assert.True(buttons[0].Pressed && buttons[1].Pressed);
		}
	}
}
