// Test helper: a fresh engine and PlayerPrefs file, the host's scenes, the boot scene, and typed commands.
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sailboat.Tests
{
	/// <summary>Starts the game from the boot scene and plays typed commands through the host's Player.</summary>
	public class GameRun
	{
		public readonly StringWriter Out = new StringWriter();
		public readonly string Prefs;
		public Player Player;

		/// <summary>The news server (host/Data/news) that the menu's IDNews asks, started once for all tests.</summary>
		public static readonly NewsServer News;

		static GameRun()
		{
			News = new NewsServer();
		}

		/// <summary>Starts with a fresh PlayerPrefs file, or with the given one (a restart).</summary>
		public GameRun(string prefs = null, bool boot = true)
		{
			Prefs = prefs ?? Path.GetTempFileName();
			Engine.Reset();
			PlayerPrefs.Load(Prefs);
			Engine.Output = Out;
			Scenes.Register();
			Player = new Player(Out);
			if (boot)
			{
				Engine.LoadScene(Scenes.Boot, false);
				Do("wait 3");
			}
		}

		/// <summary>Plays the commands in order.</summary>
		public GameRun Do(params string[] lines)
		{
			foreach (string line in lines)
			{
				Player.Do(line);
			}
			return this;
		}

		/// <summary>Plays Play, types a name and waits for the mode panel.</summary>
		public GameRun ToModes(string name = "Ann")
		{
			return Do("tap Main/1.Play", "type " + name, "wait 1.5");
		}

		/// <summary>The text of the TextMesh at the path, or null when it is not active.</summary>
		public string Text(string path)
		{
			GameObject go = Player.Find(path);
			return go != null ? go.GetComponent<TextMesh>().text : null;
		}

		/// <summary>Whether the object at the path is active.</summary>
		public bool Shown(string path)
		{
			return Player.Find(path) != null;
		}
	}
}
