// Stand-in for Unity's Debug (UnityEngine): logs go to stderr; plain Log only when env SAILBOAT_DEBUG is set.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly bool s_Verbose = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SAILBOAT_DEBUG"));

		public static void Log(object message)
		{
			if (s_Verbose)
				Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}
}
