// The typed-command interpreter used by the host program and the tests: turns commands into device
// input, runs frames and prints what changed on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
	/// <summary>
	/// Plays typed commands: wait S, tap PATH, drag PATH DX DY S, pinch D, key NAME, hold NAME S,
	/// tilt X Y Z, type TEXT, screen, quit.
	/// </summary>
	public class Player
	{
		readonly TextWriter m_Out;
		HashSet<string> m_Shown = new HashSet<string>();
		int m_nExceptions;

		public Player(TextWriter output)
		{
			m_Out = output;
		}

		/// <summary>Plays every line until the end, `quit` or an application quit.</summary>
		public void Run(TextReader input)
		{
			string line;
			while ((line = input.ReadLine()) != null && Do(line))
			{
			}
		}

		/// <summary>Plays one command and prints the screen changes; false once the game has quit.</summary>
		public bool Do(string line)
		{
			string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || a[0].StartsWith("#"))
			{
				return true;
			}
			m_Out.WriteLine("> " + line.Trim());
			try
			{
				switch (a[0])
				{
					case "wait": Engine.Run(F(a[1])); break;
					case "tap": Drag(Point(a[1]), Vector2.zero, 0.04f); Engine.Run(0.5f); break;
					case "drag": Drag(Point(a[1]), new Vector2(F(a[2]), F(a[3])), F(a[4])); Engine.Run(0.3f); break;
					case "pinch": Pinch(F(a[1])); break;
					case "key": Key(a[1], 0); break;
					case "hold": Key(a[1], F(a[2])); break;
					case "tilt": Input.HostAcceleration = new Vector3(F(a[1]), F(a[2]), F(a[3])); Engine.Frame(); break;
					case "type": TouchScreenKeyboard.HostType(line.Trim().Substring(4).TrimStart()); Engine.Run(0.5f); break;
					case "screen": Screen(); break;
					case "quit": Engine.Quit(); return false;
					default: m_Out.WriteLine("? commands: wait S, tap PATH, drag PATH DX DY S, pinch D, key NAME, hold NAME S, tilt X Y Z, type TEXT, screen, quit"); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				m_Out.WriteLine("? " + e.Message);
			}
			PrintChanges();
			if (Engine.QuitRequested)
			{
				m_Out.WriteLine("(application quit)");
				return false;
			}
			return true;
		}

		static float F(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>Touch down at p, move by d over s seconds, lift.</summary>
		static void Drag(Vector2 p, Vector2 d, float s)
		{
			Input.HostTouchDown(0, p);
			Engine.Frame();
			int n = Mathf.Max(1, (int)(s / Engine.FrameDelta));
			for (int i = 1; i <= n; i++)
			{
				Input.HostTouchMove(0, p + d * ((float)i / n));
				Engine.Frame();
			}
			Input.HostTouchUp(0);
			Engine.Frame();
			Engine.Frame();
		}

		/// <summary>Two fingers around the screen centre move apart by d pixels (closer when negative).</summary>
		static void Pinch(float d)
		{
			Vector2 c = new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2), o = new Vector2(100, 0);
			Input.HostTouchDown(0, c - o);
			Input.HostTouchDown(1, c + o);
			Engine.Frame();
			for (int i = 1; i <= 10; i++)
			{
				Vector2 m = o + new Vector2(d / 20 * i, 0);
				Input.HostTouchMove(0, c - m);
				Input.HostTouchMove(1, c + m);
				Engine.Frame();
			}
			Input.HostTouchUp(0);
			Input.HostTouchUp(1);
			Engine.Run(0.3f);
		}

		static void Key(string name, float s)
		{
			KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
			Input.HostKey(k, true);
			Engine.Run(Mathf.Max(s, Engine.FrameDelta));
			Input.HostKey(k, false);
			Engine.Run(0.5f);
		}

		/// <summary>The screen point of the object at the path, through the camera that shows it.</summary>
		public static Vector2 Point(string path)
		{
			GameObject go = Find(path);
			if (go == null)
			{
				throw new ArgumentException("no active object " + path);
			}
			Collider c = go.collider;
			Vector3? seen = null;
			foreach (Camera cam in Cameras())
			{
				Vector3 s = cam.WorldToScreenPoint(go.transform.position);
				RaycastHit hit;
				if (!OnScreen(s))
				{
					continue;
				}
				if (c != null && c.enabled && c.Raycast(cam.ScreenPointToRay(s), out hit, 1e6f))
				{
					return s;
				}
				seen = seen ?? s;
			}
			if (seen == null)
			{
				throw new ArgumentException(path + " is not on the screen");
			}
			return (Vector3)seen;
		}

		/// <summary>The active scene object at a path "Root/child/child", or null.</summary>
		public static GameObject Find(string path)
		{
			int slash = path.IndexOf('/');
			string root = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Engine.SceneObjects)
			{
				if (go.name == root && go.transform.parent == null && Active(go.transform))
				{
					Transform t = slash < 0 ? go.transform : go.transform.FindChild(path.Substring(slash + 1));
					if (t != null && Active(t))
					{
						return t.gameObject;
					}
				}
			}
			return null;
		}

		static bool Active(Transform t)
		{
			return t.gameObject.active && (t.parent == null || Active(t.parent));
		}

		/// <summary>The path of a transform from its root.</summary>
		public static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		/// <summary>Enabled cameras of active objects, highest depth first.</summary>
		static List<Camera> Cameras()
		{
			return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).OrderByDescending(c => c.depth).ToList();
		}

		static bool OnScreen(Vector3 s)
		{
			return s.z > 0 && s.x >= 0 && s.y >= 0 && s.x <= UnityEngine.Screen.width && s.y <= UnityEngine.Screen.height;
		}

		static bool Seen(List<Camera> cams, Vector3 p)
		{
			return cams.Any(c => OnScreen(c.WorldToScreenPoint(p)));
		}

		/// <summary>Every text on the screen: "path: text" for TextMeshes some camera sees (not shrunk to nothing), "gui: text" for IMGUI.</summary>
		public static List<string> Texts()
		{
			List<Camera> cams = Cameras();
			List<string> list = new List<string>();
			foreach (TextMesh t in Object.FindObjectsOfType(typeof(TextMesh)))
			{
				Renderer r = t.GetComponent<Renderer>();
				if (!string.IsNullOrEmpty(t.text) && (r == null || r.enabled) && t.transform.lossyScale.sqrMagnitude > 1e-6f
					&& Seen(cams, t.transform.position))
				{
					list.Add(PathOf(t.transform) + ": " + t.text.Replace("\n", " | "));
				}
			}
			list.AddRange(GUI.Shown.Select(s => "gui: " + s));
			return list;
		}

		/// <summary>The dialogs some camera sees ("(off)" when the script is disabled).</summary>
		public static List<string> Dialogs()
		{
			List<Camera> cams = Cameras();
			return Object.FindObjectsOfType(typeof(GUIDialog3DScript)).Cast<GUIDialog3DScript>()
				.Where(d => Seen(cams, d.transform.position)).Select(d => d.name + (d.enabled ? "" : " (off)")).ToList();
		}

		void Screen()
		{
			m_Out.WriteLine("dialogs: " + string.Join(", ", Dialogs()));
			foreach (string s in Texts())
			{
				m_Out.WriteLine("  " + s);
			}
		}

		/// <summary>Prints the texts that appeared (+) and went (-) since the last call, and new exceptions.</summary>
		public void PrintChanges()
		{
			HashSet<string> now = new HashSet<string>(Texts());
			foreach (string s in m_Shown.Where(s => !now.Contains(s)))
			{
				m_Out.WriteLine("- " + s);
			}
			foreach (string s in now.Where(s => !m_Shown.Contains(s)))
			{
				m_Out.WriteLine("+ " + s);
			}
			m_Shown = now;
			for (; m_nExceptions < Engine.Exceptions.Count; m_nExceptions++)
			{
				m_Out.WriteLine("! " + Engine.Exceptions[m_nExceptions].GetType().Name + ": " + Engine.Exceptions[m_nExceptions].Message);
			}
		}
	}
}
