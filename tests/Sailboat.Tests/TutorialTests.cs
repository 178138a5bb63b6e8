using Host;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Object = UnityEngine.Object;

namespace Sailboat.Tests
{
	public class TutorialTests
	{
		readonly ITestOutputHelper m_Out;
		public TutorialTests(ITestOutputHelper o) { m_Out = o; }

		[Fact]
		public void Explore()
		{
			GameRun g = new GameRun().ToModes().Do("tap Mode/#ScrollPane/ButtonTraining", "wait 1.5", "tap Level/#ScrollPane/Buttons/Level" + (System.Environment.GetEnvironmentVariable("LESSON") ?? "1"), "wait 3", "tap GUI/Begin/ButtonStart");
			Boat b = (Boat)Object.FindObjectOfType(typeof(Boat));
			foreach (string c in (System.Environment.GetEnvironmentVariable("CMDS") ?? "").Split(';'))
			{
				if (c.Length > 0) g.Do(c);
				for (int i = 0; i < 1; i++)
				{
					m_Out.WriteLine(string.Format("t={0:0.0} pos={1} yaw={2:0} v={3:0.0}/{4:0.0} sail={5:0} opt={6:0} against={7:0} steer={8:0} bar={9:0.00} cp={10}", Time.time, b.transform.position, b.transform.eulerAngles.y, b.Velocity, b.BoatSpeed, b.SailAngle, b.OptimalSailAngle, b.BoatAgainstWindAngle, b.SteerAngle, GUISailboatTutorial.Instance.SpriteSpeed.Wymiary.x, SailboatLevel.Current.CurrentCheckpointNo));
				}
			}
			m_Out.WriteLine(g.Out.ToString());
		}
	}
}
