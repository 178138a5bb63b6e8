// The news banner, the sounds and the boot's outside services (issue 10), each run from the start.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Sailboat.Tests
{
	/// <summary>
	/// Each test boots a fresh GameRun and reads the outcome from shown objects, the captured
	/// output in g.Out, saved prefs and Engine.Exceptions.
	/// </summary>
	public class NewsAndSoundTests
	{
		/// <summary>
		/// The menu object that marks unread news; GameRun.Shown reports whether it is visible.
		/// </summary>
		const string Mark = "Main/NewsExclamation";

		[Fact]
		public void Job1_NewsMarkShowsForTheServedVersionGoesWhenReadAndComesBackForANewerOne()
		{
			// A temporary folder that the news server serves. It holds the bundled banner and link
			// files and a version file that the test rewrites.
			string folder = Directory.CreateTempSubdirectory().FullName;
			foreach (string file in new[] { "banner.png", "link.txt" })
			{
				File.Copy(Path.Combine(Application.dataPath, "news", file), Path.Combine(folder, file));
			}
			// The served version starts at 5. After the board is read, NewsIDLoaded must hold this
			// same number.
			File.WriteAllText(Path.Combine(folder, "version.txt"), "5");
			try
			{
				GameRun g;
				// Leaving the using block disposes the server. The later offline checks depend on
				// it being stopped.
				using (new NewsServer(folder))
				{
					g = new GameRun();
					Assert.True(g.Shown(Mark));
					// The Board tap opens the news link, which shows in the output as an OpenURL
					// line. NoButton then closes the news screen.
					g.Do("tap Main/6.News", "wait 2", "tap News/Board", "tap News/NoButton", "wait 2");
					Assert.Contains("OpenURL: http://www.newsportal.example/sailboat", g.Out.ToString());
					Assert.Equal(5, SecurePrefs.GetInt("NewsIDLoaded", -1));
					Assert.False(g.Shown(Mark));
					// A new GameRun over the same prefs file shows that the read version survives
					// a restart and is not only held in memory.
					Assert.False(new GameRun(g.Prefs).Shown(Mark));
					// A served 6 is newer than the saved 5, so the next boot must show the mark
					// again.
					File.WriteAllText(Path.Combine(folder, "version.txt"), "6");
					Assert.True(new GameRun(g.Prefs).Shown(Mark));
				}
				// The server stopped: no mark, a tap on the board opens nothing, nothing is thrown.
				g = new GameRun(g.Prefs).Do("tap Main/6.News", "wait 2", "tap News/Board");
				Assert.False(g.Shown(Mark));
				Assert.DoesNotContain("OpenURL", g.Out.ToString());
				Assert.Empty(Engine.Exceptions);
			}
			finally
			{
				// Resets the news setting to the default URL even if an assertion fails, so later
				// tests are not left pointing at the stopped server.
				Environment.SetEnvironmentVariable(NewsServer.Setting, GameRun.News.Url);
			}
		}

		[Fact]
		public void Job2_MenuMusicPlaysFadesInToItsVolumeAndThePauseMutesAll()
		{
			new GameRun(null, false);
			Engine.LoadScene(Scenes.Menu, false);
			ManagedSound music = Camera.main.GetComponent<ManagedSound>();
			// After 1 s the music plays at full volume. At 2.6 s it is partway through a fade (0.2
			// to 0.8). By 3.6 s it is back at 1.
			Engine.Run(1);
			Assert.True(music.IsPlaying);
			Assert.Equal(1f, music.Volume);
			Engine.Run(1.6f);
			Assert.InRange(music.Volume, 0.2f, 0.8f);
			Engine.Run(1);
			Assert.Equal(1f, music.Volume);
			SoundManager.Instance.Pause = true;
			// Pausing drops the listener volume to 0.001, not to 0. Unpausing restores 1.
			Assert.Equal(0.001f, AudioListener.volume);
			SoundManager.Instance.Pause = false;
			Assert.Equal(1f, AudioListener.volume);
		}

		[Fact]
		public void Job2_ExternalSoundIsLoadedFromTheDataFolderAndAMissingOneIsReported()
		{
			new GameRun();
			AudioSource music = SoundManager.Instance.transform.FindChild("MenuMusic").audio;
			Assert.Equal("MenuMusic", music.clip.name);
			Assert.Empty(Engine.Exceptions);
			// An empty data folder leaves MenuMusic with no file, so the next boot must report the
			// missing sound as an exception.
			Environment.SetEnvironmentVariable("SAILBOAT_DATA", Directory.CreateTempSubdirectory().FullName);
			try
			{
				new GameRun();
				Assert.Contains(Engine.Exceptions, e => e.Message == "Brak dźwięku: MenuMusic");
			}
			finally
			{
				// Clears the variable so that later boots load sounds from the default data folder
				// again.
				Environment.SetEnvironmentVariable("SAILBOAT_DATA", null);
			}
		}

		/// <summary>Whether the SoundManager's source of that name plays.</summary>
		static bool Playing(string name)
		{
			return SoundManager.Instance.transform.FindChild(name).audio.isPlaying;
		}

		[Fact]
		public void Job2_ScrollingHelpPagesTheGateJustPassedAndTheTurnedWheelSound()
		{
			new GameRun().Do("tap Main/3.Help", "wait 1.5", "tap Help/ButtonNext", "wait 0.3");
			Assert.True(Playing("Scroll"));
			// Three seconds into the race the boat has passed the first gate, so Checkpoint plays
			// and the earlier Scroll sound has stopped.
			GameRun g = RaceTests.Begin(RaceTests.Scene(GameMode.Default, 0)).Do("wait 3");
			Assert.True(Playing("Checkpoint"));
			Assert.False(Playing("Scroll"));
			// Drags the wheel rim 50 units left over 0.5 s. Turning the wheel plays the Scroll
			// sound again.
			g.Do("drag " + RaceTests.Panel + "#SteerCasual(Clone)/Wheel/Rim -50 0 0.5");
			Assert.True(Playing("Scroll"));
		}

		[Fact]
		public void Job3_BootPingsStatisticsQuietlyAndStartsTheAnalyticsSession()
		{
			GameRun g = new GameRun();
			// The analytics start is read from the captured output, with the key name as it
			// appears there.
			Assert.Contains("Flurry: session started FLURRY_API_KEY", g.Out.ToString());
			Assert.Empty(Engine.Exceptions);
			// The boot goes on to show the main menu's Play button, so these outside calls do not
			// stop the start.
			Assert.True(g.Shown("Main/1.Play"));
		}
	}
}
