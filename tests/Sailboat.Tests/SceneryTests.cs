// The scenery whose result can be read (issue 11): the birds' flock, the weather's fog, rain and level art
// and the screen-aligned pause button, each in a race started from the boot scene.
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Sailboat.Tests
{
	public class SceneryTests
	{
		/// <summary>Boots into the second Captain race (saved as the scene being played); the level prefabs may be changed first.</summary>
		static GameRun Race(Action<SailboatLevel> level = null)
		{
			GameRun g = new GameRun(null, false);
			foreach (string name in Common.LevelPrefabs.Keys.ToList())
			{
				Func<GameObject> make = Common.LevelPrefabs[name];
				Common.LevelPrefabs[name] = delegate
				{
					GameObject go = make();
					level?.Invoke(go.GetComponent<SailboatLevel>());
					return go;
				};
			}
			SailboatPrefs.Level = 1;
			SailboatPrefs.Scene = Scene.Game;
			Engine.LoadScene(Scenes.Boot, false);
			return g.Do("wait 3");
		}

		/// <summary>The race's gulls.</summary>
		static Flock Gulls()
		{
			return Object.FindObjectsOfType(typeof(Flock)).Cast<Flock>().Single(f => f.name == "Gulls");
		}

		/// <summary>How far the first gull moves in a second away from the side where a predator stands at that distance.</summary>
		static float Away(float distance)
		{
			Race();
			Boid boid = Gulls().Boids[0];
			Vector2 start = boid.Position, side = new Vector2(boid.Velocity.y, -boid.Velocity.x).normalized;
			GameObject predator = new GameObject("Predator");
			predator.transform.position = new Vector3(start.x + side.x * distance, 0, start.y + side.y * distance);
			Gulls().RemotePredators = new[] { predator.transform };
			Engine.Run(1);
			return Vector2.Dot(boid.Position - start, -side);
		}

		[Fact]
		public void Birds_StayWithinTheirBoundsAndFleeAPredator()
		{
			// The same flight twice: with a predator just beside the first gull, and with it far away.
			float near = Away(0.5f), far = Away(1000);
			Assert.True(near > far + 2, near + " against " + far);

			Flock gulls = Gulls();
			Assert.Equal(gulls.BoidsCount, gulls.Boids.Count);
			// One frame's flight; a boid out over a corner wraps one axis a frame.
			float step = gulls.MaxSpeed * Engine.FrameDelta * 30;
			Vector2[] start = gulls.Boids.Select(b => b.Position).ToArray();
			for (int i = 0; i < 1500; i++)
			{
				Engine.Frame();
				foreach (Boid b in gulls.Boids)
				{
					Assert.InRange(b.Position.x, -gulls.ConstraintSize.x - step, gulls.ConstraintSize.x + step);
					Assert.InRange(b.Position.y, -gulls.ConstraintSize.y - step, gulls.ConstraintSize.y + step);
				}
			}
			Assert.All(gulls.Boids, b => Assert.NotEqual(start[gulls.Boids.IndexOf(b)], b.Position));
		}

		[Fact]
		public void Weather_TakesTheLevelsFogAndLight()
		{
			Color fog = new Color(0.3f, 0.4f, 0.5f, 1), light = new Color(1, 0.9f, 0.7f, 1);
			Race(level =>
			{
				level.IsFog = level.UseCustomFog = true;
				level.FogColor = fog;
				level.FogDensity = 0.02f;
				level.LightColor = light;
			}).Do("wait 0.5");
			Assert.True(RenderSettings.fog);
			Assert.Equal(fog, RenderSettings.fogColor);
			Assert.Equal(0.02f, RenderSettings.fogDensity);
			Assert.Equal(light, GameObject.Find("Sun").GetComponent<Light>().color);
			Assert.Equal(light, GameObject.Find("Clouds").renderer.sharedMaterial.color);

			// Without the level's own fog the weather's fog is used; a level without fog has none.
			Race(level => level.IsFog = true).Do("wait 0.5");
			Weather weather = (Weather)Object.FindObjectOfType(typeof(Weather));
			Assert.True(RenderSettings.fog);
			Assert.Equal(weather.fogColor, RenderSettings.fogColor);
			Assert.Equal(weather.fogDensity, RenderSettings.fogDensity);
			Race().Do("wait 0.5");
			Assert.False(RenderSettings.fog);

			// The level's rain at the boat and under the GUI camera, its sky, mini-map and vignette.
			Assert.NotNull(RaceTests.Boat.transform.FindChild("BoatRain(Clone)"));
			Assert.NotNull(GameObject.Find("GUICamera").transform.FindChild("CameraRain(Clone)"));
			Assert.Equal("SkyRain", Camera.main.GetComponent<Skybox>().material.name);
			Assert.Equal("MiniMap", Player.Find("GUI/MiniMap/MiniMap").renderer.material.mainTexture.name);
			Assert.Equal("Vignette", SailboatLevel.Current.VignetteTexture.name);
		}

		[Fact]
		public void Bloom_ItsTexturesAndMaterialCopyGoWithTheScene()
		{
			GameRun g = Race();
			BloomRenderer bloom = (BloomRenderer)Object.FindObjectOfType(typeof(BloomRenderer));
			Object[] made = { bloom.bloomTexture, bloom.bloomTexture2, bloom.blurMaterial };
			Assert.All(made, o => Assert.True(o));
			Application.LoadLevel(Scenes.Menu);
			g.Do("wait 0.1");
			Assert.All(made, o => Assert.False(o));
		}

		[Fact]
		public void PauseButton_StaysInTheTopRightCornerOfA4To3Screen()
		{
			Screen.SetResolution(1024, 768, true);
			try
			{
				GameRun g = Race().Do("tap GUI/MiniMap/ButtonOK", "wait 1", "tap GUI/TapToBegin/ButtonStart", "wait 1");
				Assert.True(g.Shown("GUI/InGame/ButtonPause"));
				// The 960x640 layout has it at x=7.2; a 4:3 screen is 7.7 units wide each side at the GUI's distance.
				Vector3 p = Player.Find("GUI/InGame").transform.position;
				Assert.Equal(6.40f, p.x, 2);
				Assert.Equal(5004.90f, p.y, 2);
				Assert.Equal(10f, p.z, 3);
				Assert.InRange(Player.Point("GUI/InGame/ButtonPause").x, 900, 1024);
				g.Do("tap GUI/InGame/ButtonPause");
				Assert.Equal(0, Time.timeScale);
			}
			finally
			{
				Screen.SetResolution(960, 640, true);
			}
		}
	}
}
