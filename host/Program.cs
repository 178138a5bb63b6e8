// The host program: registers the scene builders, builds the boot scene and plays typed commands.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>Marks a static void method that builds the scene of that name (it replaces the placeholder).</summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class SceneBuilderAttribute : Attribute
	{
		public readonly string Name;
		public SceneBuilderAttribute(string name) { Name = name; }
	}

	/// <summary>Marks a static method returning the level prefab (a GameObject from Engine.CreatePrefab) of that level FullName.</summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class LevelPrefabAttribute : Attribute
	{
		public readonly string Name;
		public LevelPrefabAttribute(string name) { Name = name; }
	}

	/// <summary>The scene names the code loads and their builders.</summary>
	public static class Scenes
	{
		public const string Boot = "Boot", Menu = "SailboatRacing_menu_PRO", Game = "SailboatRacing_game_PRO",
			Flight = "SailboatRacing_flight_PRO", Tutorial = "SailboatRacing_tutorial";

		/// <summary>Registers Boot, the menu, placeholders for the other scenes, then every [SceneBuilder] and [LevelPrefab] method.</summary>
		public static void Register()
		{
			Engine.RegisterScene(Boot, BootScene.Build);
			Engine.RegisterScene(Menu, MenuScene.Build);
			foreach (string name in new[] { Game, Flight, Tutorial })
			{
				string title = name;
				Engine.RegisterScene(name, delegate
				{
					Common.Build();
					GameObject cam = Common.Obj("Camera", null, 0, 2000, 0);
					cam.AddComponent<Camera>();
					Common.Text(cam.transform, "Title", title, 0, 0, 10);
				});
			}
			Engine.RegisterScene("Lake", delegate { });
			Engine.RegisterScene("Lake_AIR", delegate { });
			foreach (Type type in typeof(Scenes).Assembly.GetTypes())
			{
				foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					foreach (SceneBuilderAttribute a in m.GetCustomAttributes<SceneBuilderAttribute>())
					{
						Engine.RegisterScene(a.Name, (Action)m.CreateDelegate(typeof(Action)));
					}
					foreach (LevelPrefabAttribute a in m.GetCustomAttributes<LevelPrefabAttribute>())
					{
						Common.LevelPrefabs[a.Name] = (Func<GameObject>)m.CreateDelegate(typeof(Func<GameObject>));
					}
				}
			}
		}
	}

	/// <summary>`dotnet run --project host [file]`: typed commands from the file or standard input.</summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			Scenes.Register();
			NewsServer.StartUnlessSet();
			Engine.LoadScene(Scenes.Boot, false);
			Player player = new Player(Console.Out);
			Engine.Frame();
			player.PrintChanges();
			using (TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
			{
				player.Run(input);
			}
			return 0;
		}
	}
}
