// The boot scene: the splash with SailboatLoader, which loads the saved scene additively, and the
// DontDestroyOnLoad services (Game Center, the analytics listener).
using UnityEngine;

namespace Host
{
	/// <summary>Builds the "Boot" scene.</summary>
	public static class BootScene
	{
		public static void Build()
		{
			GameObject boot = Common.Obj("Boot", null, 0, -1000, 0);
			Common.Obj("Camera", boot.transform).AddComponent<Camera>().depth = 5;
			SailboatLoader loader = boot.AddComponent<SailboatLoader>();
			loader.WaitTime = 1.5f;
			loader.ProceedOnInput = true;
			loader.Logo = Part(boot, "Logo", "SAILBOAT RACING", 1);
			loader.Text = Part(boot, "Text", "Tap to continue", -2);
			loader.Text.EndType = GUICtrlAnim.FinishedAction.Loop;
			loader.TextBackground = Part(boot, "TextBackground", null, -2);
			loader.Backgrounds = new[] { Part(boot, "Background", null, 0) };
			loader.LoadingText = Common.Text(boot.transform, "LoadingText", "Loading...", 0, -3, 10).gameObject;
			Common.Obj("GameCenter").AddComponent<GameCenterObject>();
			Common.Obj("AnalyticsListener").AddComponent<IDiCloudEventListener>();
		}

		static GUICtrlAnim Part(GameObject boot, string name, string text, float y)
		{
			GameObject go = Common.Obj(name, boot.transform, 0, y, 10);
			if (text != null)
			{
				go.AddComponent<TextMesh>().text = text;
			}
			return Common.Anim(go, GUICtrlAnim.FinishedAction.Disable);
		}
	}
}
