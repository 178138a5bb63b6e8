// Stand-in for Unity's Time (UnityEngine): frame time that the host steps in fixed frames.
namespace UnityEngine
{
	/// <summary>Scaled game time and the unscaled clock; both advance only in Engine.Frame.</summary>
	public static class Time
	{
		internal static double s_Time;
		internal static double s_Real;

		public static float time { get { return (float)s_Time; } }
		/// <summary>Scaled length of this frame; Time.fixedDeltaTime inside FixedUpdate.</summary>
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		/// <summary>Unscaled: Engine.FrameDelta per frame, so runs repeat exactly.</summary>
		public static float realtimeSinceStartup { get { return (float)s_Real; } }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			s_Time = s_Real = 0;
			deltaTime = fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
