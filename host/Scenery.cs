// Scenery, effects and cameras (issue 11; flight-and-visuals.md J17-J43, race.md J14): the map's weather,
// wind waves, vane, birds and props; the race's development camera and panel, bloom layer and screen-aligned
// pause button; the menu's panel frames and bar segments; the flight's underwater fog. Each scene builder
// calls one method here at its end.
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
	/// <summary>
	/// Adds the scenery components to a scene with their inspector values. The race map lies around the
	/// course along +z from the start at the origin, so the props stand beside it, not on it.
	/// </summary>
	public static class Scenery
	{
		/// <summary>The map "Lake" (its water given), loaded into a scene that holds the player's boat.</summary>
		public static void AddToMap(GameObject water)
		{
			Boat boat = (Boat)Object.FindObjectOfType(typeof(Boat));
			Skybox sky = Sky(Camera.main);

			// The water: the loader picks its material by device and swaps the HD shore material in;
			// the wave scroll follows the wind.
			Material waterMat = Common.Mat("Water");
			waterMat.SetTexture("_BumpMap", Tex("WaterBump"));
			waterMat.SetTexture("_Fresnel", Tex("Fresnel"));
			waterMat.SetFloat("_WaveScale", 0.07f);
			waterMat.SetColor("_WaterSpecularColor", Color.grey);
			waterMat.SetFloat("_Shininess", 40);
			GameObject shore = Common.Obj("Shore", null, 0, 0, 700);
			MeshRenderer shoreR = Common.Mesh(shore);
			Resources.Add("HD/Shore", Common.Mat("HD/Shore"));
			LevelMaterialLoader loader = water.AddComponent<LevelMaterialLoader>();
			loader._HDBaseName = "HD/";
			loader._SDBaseName = "SD/";
			loader._WaterPlane = water.renderer;
			loader._WaterMaterial = waterMat;
			loader._SpecularWaterMaterial = loader._DXWaterMaterial = Common.Mat("WaterSpecular");
			loader._MaterialGroups = new[] { new LevelMaterialLoader.RenderGroup { _Name = "Shore", _Renderers = new[] { shoreR } } };
			ForceLightmapSettings lightmaps = shore.AddComponent<ForceLightmapSettings>();
			lightmaps._LightmapNear = new[] { Tex("LightmapNear") };
			lightmaps._LightmapFar = new Texture2D[0];
			lightmaps._LightmapIndices = new[] { new ForceLightmapSettings.LightmapIndexPusher { _Renderers = new[] { shoreR } } };
			lightmaps._CheckForIndex = shoreR;
			Water woda = water.AddComponent<Water>();
			WindTexture scroll = water.AddComponent<WindTexture>();
			scroll.WodaMAC = woda;
			scroll.PredkoscWarstwy1 = 30;
			scroll.PredkoscWarstwy2 = 18;

			// The sun (its colour goes to the clouds' and shore's materials) and the clouds.
			Light sun = Common.Obj("Sun", null, 0, 300, 0).AddComponent<Light>();
			sun.transform.rotation = Quaternion.Euler(50, -30, 0);
			GameObject clouds = Common.Obj("Clouds", null, 0, 150, 300);
			MaterialLightColor tint = sun.gameObject.AddComponent<MaterialLightColor>();
			tint.TheLight = sun;
			tint.Items = new Renderer[] { Common.Mesh(clouds), shoreR };

			// Two wave panes that cross-fade when the wind turns.
			WindChangeEffects change = Common.Obj("WaterWaves").AddComponent<WindChangeEffects>();
			change.WaterA = Pane(change.transform, "WavesA");
			change.WaterB = Pane(change.transform, "WavesB");
			change.PlayerBoat = boat;
			change.FadeSpeed = 0.5f;

			// The weather: fog, light, water and sky from the level; rain; wave and arrow emitters at the boat.
			GameObject go = Common.Obj("Weather");
			Weather weather = go.AddComponent<Weather>();
			weather.fogColor = new Color(0.62f, 0.7f, 0.78f, 1);
			weather.fogDensity = 0.004f;
			weather.DefaultBoatRainPrefab = Particles(Engine.CreatePrefab("BoatRain").transform, 0, 12, 0).gameObject;
			weather.DefaultCameraRainPrefab = Particles(Engine.CreatePrefab("CameraRain").transform, 0, 0, 4).gameObject;
			weather.WavesEmitter = Emitter(go.transform, "WaveEmitter", 40, 2);
			weather.ArrowsEmitter = Emitter(go.transform, "ArrowEmitter", 15, 4);
			ParticleDirectionRotator rotator = weather.ArrowsEmitter.gameObject.AddComponent<ParticleDirectionRotator>();
			rotator.Emitter = weather.ArrowsEmitter.Emiter;
			rotator.MaterialSource = weather.ArrowsEmitter.renderer;
			weather.Clouds = clouds;
			weather.SceneLight = sun;
			weather.Water1 = water.renderer;
			weather.Water2 = change.WaterA.renderer;
			Curve curve = go.AddComponent<Curve>();
			curve.value2 = 4;
			curve.value3 = 8;
			curve.value4 = 10;
			EnviroPimper pimper = go.AddComponent<EnviroPimper>();
			pimper._GuiCamera = GameObject.FindGameObjectWithTag("GUICamera").camera;
			pimper._SkyboxComponent = sky;
			pimper._Skyboxes = new[] { sky.material, Common.Mat("SkyDusk") };
			pimper._Bumps = new Texture[] { waterMat.GetTexture("_BumpMap"), Tex("WaterBumpCalm") };
			pimper._Fresnels = new Texture[] { waterMat.GetTexture("_Fresnel") };
			Common.Mesh(Common.Obj("SkyDome", null, 0, 0, 900)).gameObject.AddComponent<ParentToCamera>();

			// Props beside the course: a wind vane, a buoy that wobbles when hit, a bobbing barrel,
			// driftwood gone once out of sight, a drifting castaway and a ferry on its route.
			Common.Mesh(Common.Obj("WindVane", null, 12, 4, 20)).gameObject.AddComponent<Icek>();
			GameObject buoy = Common.Obj("Buoy", null, -25, 0, 60);
			Common.Mesh(buoy);
			buoy.AddComponent<Rigidbody>().drag = 1;
			buoy.AddComponent<SphereCollider>().radius = 1;
			SailboatBouyPhysics wobble = buoy.AddComponent<SailboatBouyPhysics>();
			wobble.ReturnForce = 2;
			wobble.DistanceRotationFactor = 10;
			wobble.DistanceDisplacementFactor = 0.3f;
			VelocityLimiter limiter = buoy.AddComponent<VelocityLimiter>();
			limiter.MaxVelocity = 4;
			limiter.DragStartVelocity = 1;
			limiter.DragMaxVelocity = 3;
			limiter.MaxDrag = 3;
			buoy.AddComponent<TurnOffCollisionsWhenInvisible>();
			GameObject buoyMesh = Common.Obj("#MeshTransform", buoy.transform);
			Common.Mesh(buoyMesh).GetComponent<MeshFilter>().mesh = Quad(1, 2);
			buoyMesh.AddComponent<MeshColorer>().Color = Color.red;
			Common.Mesh(Common.Obj("Barrel", null, 18, 0, 140)).gameObject.AddComponent<SurfaceWave>().WavingRatio = 0.05f;
			Common.Mesh(Common.Obj("Driftwood", null, -10, 0, 30)).gameObject.AddComponent<DestroyWhenInvisible>();
			GameObject corpse = Common.Obj("DriftCorpse", null, 14, 0, 90);
			Common.Mesh(corpse);
			Animation anim = corpse.AddComponent<Animation>();
			anim.wrapMode = WrapMode.ClampForever;
			anim.AddClip(Common.Clip(2), "withhands");
			anim.AddClip(Common.Clip(2.5f), "nohands");
			anim.AddClip(Common.Clip(1.5f), "wave");
			corpse.AddComponent<SailboatDriftCorpse>().RotateSpeed = 15;
			GameObject route = Common.Obj("FerryRoute");
			float[] xz = { -150, 0, -150, 300, -250, 300, -250, 0, -150, 0 };
			for (int i = 0; i < xz.Length; i += 2)
			{
				Common.Obj("Node" + (i / 2 + 1), route.transform, xz[i], 0, xz[i + 1]);
			}
			RNS rns = route.AddComponent<RNS>();
			rns.NodesOffsets = new float[0];
			GameObject ferry = Common.Obj("Ferry", null, -150, 0, 0);
			Common.Mesh(ferry);
			PathWalker walker = ferry.AddComponent<PathWalker>();
			walker.Path = rns;
			walker.Speed = 6;

			// Gulls around the pier that flee the boat and a hawk, drawn by one sprite batch.
			Transform pier = Common.Mesh(Common.Obj("Pier", null, 60, 0, 20)).transform;
			GameObject birds = Common.Obj("Birds");
			Common.Mesh(birds);
			SpriteManager sprites = birds.AddComponent<SpriteManager>();
			sprites.SpritesNumber = 21;
			sprites.Zaczepienie = SpriteManager.eZaczepienie.Center;
			sprites.UvEnd = Vector2.one;
			Boids world = birds.AddComponent<Boids>();
			world.spriteManaga = sprites;
			world.Predators = MakeFlock(world, "Hawk", 1, 25);
			world.Predators.MaxSpeed = 1.2f;
			Flock gulls = MakeFlock(world, "Gulls", 20, 12);
			gulls.ReactToPredators = gulls.RestingPossible = true;
			gulls.Attractors = new[] { pier };
			gulls.RemotePredators = new[] { boat.transform };

			// Water panes the boat passes from one to the next (race.md G17: nothing reads them).
			for (int i = 0; i < 2; i++)
			{
				GameObject pane = Common.Obj("WaterPane" + (i + 1), null, 0, 0, 500 * i);
				BoxCollider box = pane.AddComponent<BoxCollider>();
				box.size = new Vector3(500, 4, 500);
				box.isTrigger = true;
				pane.AddComponent<SailboatInfiniteWaterPane>();
			}
		}

		/// <summary>The race scene: the development free camera and panel, the bloom layer and the pause button kept in the screen's corner.</summary>
		public static void AddToGame(MainLoop loop, GUISailboat gui, Camera guiCam)
		{
			Camera main = loop.camera;
			Transform yaw = Common.Obj("CinematicDummy").transform;
			Transform pitch = Common.Obj("CinematicPitch", yaw).transform;
			GameObject lens = Common.Obj("CinematicCamera", pitch, 0, 0, 20);
			lens.transform.localRotation = Quaternion.Euler(0, 180, 0);
			lens.AddComponent<Skybox>();
			CinematicCamera cinematic = Common.Obj("Cinematic").AddComponent<CinematicCamera>();
			cinematic._CinematicCamera = lens.AddComponent<Camera>();
			cinematic._CinematicCamera.enabled = false;
			cinematic._GuiCamera = guiCam;
			cinematic._MainCameraSkybox = Sky(main);
			cinematic._Dummies = new[] { yaw, pitch };
			cinematic._MaxCameraDistance = 40;
			Transform opponents = loop.OpponentsContainer;
			cinematic._Targets = new CinematicCamera.TargetAndKey[opponents.childCount + 1];
			for (int i = 0; i < cinematic._Targets.Length; i++)
			{
				cinematic._Targets[i] = new CinematicCamera.TargetAndKey { _Target = i == 0 ? loop.Boat.transform : opponents.GetChild(i - 1), _Key = KeyCode.Alpha1 + i };
			}

			OptionsTest options = Common.Obj("Options").AddComponent<OptionsTest>();
			options._GuiCamera = guiCam;
			options._Boat = loop.Boat.gameObject;
			options._VignettePlane = Common.Mesh(Common.Obj("Vignette", main.transform, 0, 0, 0.5f));

			// The bloom layer stands far below the lake, so its cameras see nothing of the scene.
			GameObject layer = Common.Obj("BloomLayer", null, 0, -5000, 0);
			layer.AddComponent<Camera>().orthographic = true;
			RenderLayers layers = layer.AddComponent<RenderLayers>();
			layers.bloomMaterial = Common.Mat("Bloom");
			layers.bloomFadeMaterial = Common.Mat("BloomFade");
			layers.alphaBlendMaterial = Common.Mat("AlphaBlend");
			layers.Quad = Common.Mesh(Common.Obj("Quad", layer.transform, 0, 0, 1));
			GameObject bloomCam = Common.Obj("BloomCamera", layer.transform);
			bloomCam.AddComponent<Camera>();
			bloomCam.AddComponent<BloomRenderer>().blurMaterial = Common.Mat("Blur");
			RotationSynchro synchro = layer.AddComponent<RotationSynchro>();
			synchro._Source = main.transform;
			synchro._Target = bloomCam.transform;

			// The pause button's place on a 960x640 screen, kept in the top right corner on other screens.
			AlignToScreen align = gui.DialogInGame.gameObject.AddComponent<AlignToScreen>();
			align._ReferenceCamera = guiCam;
			align._Coordinates = new Vector3(0.9157f, 0.9244f, 10);
			align._BroadcastMessage = "";
		}

		/// <summary>The menu: the frame rate cap (its FPS label off), a frame behind each panel and the segments of the boat bars.</summary>
		public static void AddToMenu(MainMenuCameraScript menu)
		{
			Common.Obj("FrameRate").AddComponent<FrameRateManager>().enabled = false;
			foreach (GUIDialog3DScript dialog in new[] { menu.MainDialog, menu.ModeDialog, menu.HireSailorDialog, menu.LevelDialog,
				menu.SelectBoatDialog, menu.HelpDialog, menu.AboutDialog, menu.NewsDialog, menu.TrainingDialog })
			{
				Vector3 size = ((BoxCollider)dialog.collider).size;
				GameObject go = Common.Obj("Frame", dialog.transform, 0, 0, 0.1f);
				Common.Mesh(go);
				MeshFrame frame = go.AddComponent<MeshFrame>();
				frame._Width = size.x;
				frame._Height = size.y;
				frame._Margin = 0.5f;
				frame._AppendixWidth = 2;
				frame._AppendixHeight = 0.8f;
				frame._AppendixPosition = -1;
				frame._SubmeshInside = true;
			}
			menu.MainDialog.transform.FindChild("Frame").gameObject.AddComponent<IPadTransform>().ScaleFactor = 1.1f;
			foreach (GameObject go in Engine.SceneObjects)
			{
				if (go.GetComponent<GUIProgressBarRects>() != null)
				{
					for (int i = 1; i <= 5; i++)
					{
						Segment(go.transform, "On" + i, i, 0);
						Segment(go.transform, "Off" + i, i, 0.5f);
					}
				}
			}
		}

		/// <summary>The flight scene: underwater fog at the chase camera (a water volume under the surface) and the development tilt steering, off.</summary>
		public static void AddToFlight(MainLoopFlight loop)
		{
			GameObject cam = loop.Camera.gameObject;
			cam.AddComponent<SphereCollider>().radius = 0.3f;
			UnderWater under = cam.AddComponent<UnderWater>();
			under.AirFogColor = loop.FogColor;
			under.AirFogDensity = loop.FogDensity;
			under.UnderWaterFogColor = new Color(0.1f, 0.3f, 0.35f, 1);
			under.UnderWaterFogDensity = 0.05f;
			under.ParticleZanurzenia = Particles(Common.Obj("Diving", cam.transform).transform, 0, -1, 2);
			under.ParticleWynurzenia = Particles(Common.Obj("Surfacing", cam.transform).transform, 0, -1, 2);
			under.ParticleUnderWaterCaustic = Particles(Common.Obj("Caustics", cam.transform).transform, 0, 0, 3);
			GameObject volume = Common.Obj("WaterVolume", null, 0, -50, 0);
			volume.AddComponent<Rigidbody>().isKinematic = true;
			BoxCollider box = volume.AddComponent<BoxCollider>();
			box.size = new Vector3(4000, 100, 4000);
			box.isTrigger = true;
			AccelerometerCamera tilt = cam.AddComponent<AccelerometerCamera>();
			tilt.Plane = loop.plane;
			tilt.enabled = false;
		}

		/// <summary>The camera's skybox, added with the day sky when it has none.</summary>
		static Skybox Sky(Camera cam)
		{
			Skybox sky = cam.GetComponent<Skybox>();
			if (sky == null)
			{
				sky = cam.gameObject.AddComponent<Skybox>();
				sky.material = Common.Mat("SkyDay");
			}
			return sky;
		}

		internal static Texture2D Tex(string name)
		{
			Texture2D tex = new Texture2D(64, 64);
			tex.name = name;
			return tex;
		}

		/// <summary>A flat w by h quad on the water plane, centred.</summary>
		static Mesh Quad(float w, float h)
		{
			Mesh mesh = new Mesh();
			mesh.vertices = new[] { new Vector3(-w / 2, 0, -h / 2), new Vector3(-w / 2, 0, h / 2), new Vector3(w / 2, 0, h / 2), new Vector3(w / 2, 0, -h / 2) };
			mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
			return mesh;
		}

		/// <summary>A wave pane of 200 by 200 just above the water.</summary>
		static MeshFilter Pane(Transform parent, string name)
		{
			GameObject go = Common.Obj(name, parent, 0, 0.05f, 0);
			Common.Mesh(go);
			MeshFilter filter = go.GetComponent<MeshFilter>();
			filter.mesh = Quad(200, 200);
			return filter;
		}

		/// <summary>A particle emitter with its renderer on the object, at a local position.</summary>
		static ParticleEmitter Particles(Transform t, float x, float y, float z)
		{
			t.localPosition = new Vector3(x, y, z);
			Common.Mesh(t.gameObject);
			return t.gameObject.AddComponent<ParticleEmitter>();
		}

		/// <summary>An emitter of particles drifting with the wind at speed over an area of size by size.</summary>
		static DirectionalEmiitter Emitter(Transform parent, string name, float size, float speed)
		{
			ParticleEmitter particles = Particles(Common.Obj(name, parent).transform, 0, 0, 0);
			particles.worldVelocity = new Vector3(0, 0, speed);
			particles.minEmission = 4;
			particles.maxEmission = 6;
			DirectionalEmiitter emitter = particles.gameObject.AddComponent<DirectionalEmiitter>();
			emitter.Emiter = particles;
			emitter.Ellipsoid = new Vector3(size, 0, size);
			emitter.color = Color.white;
			return emitter;
		}

		/// <summary>A flock of count boids flying at height in the world.</summary>
		static Flock MakeFlock(Boids world, string name, int count, float height)
		{
			Flock flock = Common.Obj(name, world.transform).AddComponent<Flock>();
			flock.World = world;
			flock.BoidsCount = count;
			flock.FlockHeight = height;
			return flock;
		}

		/// <summary>One lit (v 0) or unlit (v 0.5) segment of a bar, in a row right of its label.</summary>
		static void Segment(Transform bar, string name, int i, float v)
		{
			GameObject go = Common.Obj(name, bar, 1 + 0.5f * i, 0.2f, -0.05f);
			Common.Mesh(go);
			GUIRectC rect = go.AddComponent<GUIRectC>();
			rect.Wymiary = new Vector2(0.4f, 0.4f);
			rect.UvStart = new Vector2(0, v);
			rect.UvEnd = new Vector2(1, v + 0.5f);
		}
	}
}
