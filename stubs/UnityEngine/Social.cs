// Stand-in for Unity's Social (UnityEngine, Game Center): a local record of the achievements and scores reported.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>Keeps each report in Reported and prints it through Engine.Print; callbacks get true.</summary>
	public static class Social
	{
		/// <summary>The reports so far, e.g. "Social: achievement ID 100".</summary>
		public static readonly List<string> Reported = new List<string>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Report("Social: achievement " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
			if (callback != null)
			{
				callback(true);
			}
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Report("Social: score " + board + " " + score.ToString(CultureInfo.InvariantCulture));
			if (callback != null)
			{
				callback(true);
			}
		}

		public static void ShowLeaderboardUI()
		{
			Report("Social: leaderboard UI");
		}

		private static void Report(string line)
		{
			Reported.Add(line);
			Engine.Print(line);
		}
	}
}
