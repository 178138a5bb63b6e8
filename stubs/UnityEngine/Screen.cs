// Stand-in for Unity's Screen, ScreenOrientation, iPhoneSettings and iPhoneScreenOrientation (UnityEngine): a landscape phone screen whose size the host sets.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
	}

	/// <summary>The Unity 3 iPhone orientation names.</summary>
	public enum iPhoneScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
	}

	/// <summary>The screen: 960x640 pixels at 326 dpi, landscape, unless the host sets it.</summary>
	public static class Screen
	{
		private static int s_Width = 960;
		private static int s_Height = 640;
		private static bool s_ShowCursor = true;
		private static ScreenOrientation s_Orientation = ScreenOrientation.LandscapeLeft;
		private static int s_SleepTimeout = -2;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static float dpi { get { return 326f; } }
		public static bool showCursor { get { return s_ShowCursor; } set { s_ShowCursor = value; } }
		public static ScreenOrientation orientation { get { return s_Orientation; } set { s_Orientation = value; } }
		public static int sleepTimeout { get { return s_SleepTimeout; } set { s_SleepTimeout = value; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
		}
	}

	/// <summary>Unity 3 iPhone settings: the orientation follows Screen.orientation.</summary>
	public static class iPhoneSettings
	{
		public static iPhoneScreenOrientation screenOrientation { get { return (iPhoneScreenOrientation)Screen.orientation; } }
	}
}
