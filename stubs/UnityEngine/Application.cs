// Stand-in for Unity's Application, NetworkReachability and SystemInfo (UnityEngine): scenes, URLs, quitting.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>The running application as the game sees it.</summary>
	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>The last scene loaded with LoadLevel (not additively).</summary>
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>Settable by the host and tests.</summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>Env SAILBOAT_DATA, else Data/ beside the program.</summary>
		public static string dataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("SAILBOAT_DATA");
				return string.IsNullOrEmpty(path) ? Path.Combine(AppContext.BaseDirectory, "Data") : path;
			}
		}

		/// <summary>Queued: the scene loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.QueueLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.QueueLoad(name, true); }
		public static void OpenURL(string url) { Engine.Print("OpenURL: " + url); }
		public static void CaptureScreenshot(string filename) { Engine.Print("CaptureScreenshot: " + filename); }

		public static void Quit()
		{
			Engine.QuitRequested = true;
			Engine.Print("Application.Quit");
		}

		internal static void Reset()
		{
			loadedLevelName = "";
			targetFrameRate = -1;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2,
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn"; } }
	}
}
