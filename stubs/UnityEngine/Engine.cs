// Stand-in for Unity's player loop (no Unity counterpart by this name): the frame, scenes, messages,
// coroutines, activation and destruction, and the host's handle on all of it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("host")]
[assembly: InternalsVisibleTo("Sailboat.Tests")]

namespace UnityEngine
{
	/// <summary>The engine's state and the host's API: scenes, prefabs, the frame, output and errors.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<GameObject> s_Prefabs = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> s_DestroyQueue = new List<Object>();
		internal static bool s_Building;
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<string, bool>> s_Loads = new List<KeyValuePair<string, bool>>();
		static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Dictionary<Type, (MethodInfo, bool)>> s_Methods = new Dictionary<string, Dictionary<Type, (MethodInfo, bool)>>();
		static double s_FixedTime;
		static TextWriter s_Output;

		/// <summary>Length of one frame in unscaled seconds.</summary>
		public static float FrameDelta { get; set; } = 0.02f;
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; set; }
		/// <summary>Every exception thrown by game code during messages and coroutines.</summary>
		public static List<Exception> Exceptions { get; } = new List<Exception>();
		/// <summary>Where stand-ins print (OpenURL, Social, Flurry...); Console.Out unless set.</summary>
		public static TextWriter Output { get { return s_Output ?? Console.Out; } set { s_Output = value; } }
		/// <summary>All scene GameObjects, inactive ones included, prefabs excluded (a snapshot).</summary>
		public static IEnumerable<GameObject> SceneObjects { get { return s_Objects.ToArray(); } }

		public static void Print(string text)
		{
			Output.WriteLine(text);
		}

		public static void RegisterScene(string name, Action build)
		{
			s_Scenes[name] = build;
		}

		/// <summary>A GameObject that is an asset: it and all parented under it get no messages and are not found.</summary>
		public static GameObject CreatePrefab(string name, Transform parent = null)
		{
			var g = new GameObject(name);
			MarkPrefab(g);
			if (parent is not null)
				g.m_Transform.parent = parent;
			return g;
		}

		/// <summary>Loads a scene at once: destroys all but DontDestroyOnLoad objects unless additive, runs the
		/// builder, then sends Awake and OnEnable to the new active components in creation order.</summary>
		public static void LoadScene(string name, bool additive)
		{
			if (!s_Scenes.TryGetValue(name, out Action build))
				throw new ArgumentException("No scene is registered under the name '" + name + "'");
			if (!additive)
			{
				foreach (GameObject g in s_Objects.ToArray())
					if (!g.m_Destroyed && g.m_Transform.m_Parent is null && !g.m_DontDestroy)
						DestroyNow(g);
				Application.loadedLevelName = name;
			}
			s_Building = true;
			try
			{
				build();
			}
			finally
			{
				s_Building = false;
			}
			foreach (GameObject g in s_Objects.ToArray())
				if (!g.m_Destroyed && g.activeInHierarchy)
					Activate(g);
		}

		internal static void QueueLoad(string name, bool additive)
		{
			s_Loads.Add(new KeyValuePair<string, bool>(name, additive));
		}

		/// <summary>Runs frames for that many seconds of FrameDelta.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameDelta - 1e-4);
			for (int i = 0; i < frames; i++)
				Frame();
		}

		/// <summary>One frame: fixed steps, Start, Update, animation, coroutines, LateUpdate, visibility, OnGUI,
		/// end-of-frame coroutines, destroys, queued scene loads and their Starts, input.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			float dt = FrameDelta * Time.timeScale;
			Time.s_Real += FrameDelta;
			Time.s_Time += dt;
			Time.deltaTime = dt;
			StartPending();
			if (Time.timeScale > 0f)
			{
				s_FixedTime += dt;
				float step = Time.fixedDeltaTime;
				while (s_FixedTime >= step - 1e-6)
				{
					s_FixedTime -= step;
					Time.deltaTime = step;
					Each("FixedUpdate");
					Guard(() => Physics.Simulate(step));
				}
				Time.deltaTime = dt;
			}
			StartPending();
			Each("Update");
			Guard(() => Animation.Advance(Time.deltaTime));
			Resume(false);
			Each("LateUpdate");
			Guard(Camera.UpdateVisibility);
			Guard(GUI.BeginFrame);
			Each("OnGUI");
			Resume(true);
			while (s_DestroyQueue.Count > 0)
			{
				Object[] batch = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
			KeyValuePair<string, bool>[] loads = s_Loads.ToArray();
			s_Loads.Clear();
			foreach (KeyValuePair<string, bool> load in loads)
				Guard(() => LoadScene(load.Key, load.Value));
			if (loads.Length > 0)
				StartPending();
			Guard(Input.EndFrame);
			s_Behaviours.RemoveAll(b => b.m_Destroyed || b.m_GameObject.m_IsPrefab);
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		/// <summary>Unloads the scene (OnDisable, OnDestroy), destroys the prefabs and clears time, scenes' state and the other stand-ins.</summary>
		public static void Reset()
		{
			foreach (GameObject g in s_Objects.ToArray())
				if (g.m_Transform.m_Parent == null)
					DestroyNow(g);
			foreach (List<GameObject> list in new[] { s_Objects, s_Prefabs })
				foreach (GameObject g in list)
				{
					g.m_Destroyed = true;
					foreach (Component c in g.m_Components)
						c.m_Destroyed = true;
				}
			s_Objects.Clear();
			s_Prefabs.Clear();
			s_Behaviours.Clear();
			s_DestroyQueue.Clear();
			s_Coroutines.Clear();
			s_Loads.Clear();
			s_Building = false;
			s_FixedTime = 0;
			FrameDelta = 0.02f;
			QuitRequested = false;
			Exceptions.Clear();
			Time.Reset();
			Application.Reset();
			Resources.Clear();
			Physics.Reset();
			Camera.Reset();
			Input.Reset();
			TouchScreenKeyboard.Reset();
			Random.Reset();
			GUI.Shown.Clear();
			Social.Reported.Clear();
		}

		/// <summary>OnApplicationQuit to every script on an active object.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (!b.m_Destroyed && !b.m_GameObject.m_IsPrefab && b.m_GameObject.activeInHierarchy)
					Call(b, "OnApplicationQuit", null);
		}

		internal static void Report(Exception e)
		{
			Console.Error.WriteLine(e);
			Exceptions.Add(e);
		}

		static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		static bool Live(MonoBehaviour b)
		{
			return !b.m_Destroyed && b.m_Enabled && !b.m_GameObject.m_IsPrefab && b.m_GameObject.activeInHierarchy;
		}

		static void StartPending()
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (!b.m_Started && b.m_Awoken && Live(b))
				{
					b.m_Started = true;
					Call(b, "Start", null);
				}
		}

		static void Each(string message)
		{
			Dictionary<Type, (MethodInfo, bool)> methods = Methods(message);
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (b.m_Started && Live(b))
					Call(b, message, null, methods);
		}

		// ---- messages

		/// <summary>The message method on the most derived class that has one (private too), with 0 or 1 parameter.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			return name == null ? null : Lookup(type, name, Methods(name)).Item1;
		}

		static Dictionary<Type, (MethodInfo, bool)> Methods(string name)
		{
			if (!s_Methods.TryGetValue(name, out Dictionary<Type, (MethodInfo, bool)> methods))
				s_Methods[name] = methods = new Dictionary<Type, (MethodInfo, bool)>();
			return methods;
		}

		static (MethodInfo, bool) Lookup(Type type, string name, Dictionary<Type, (MethodInfo, bool)> methods)
		{
			if (methods.TryGetValue(type, out (MethodInfo, bool) found))
				return found;
			for (Type t = type; found.Item1 == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= 1)
					{
						found = (m, m.GetParameters().Length == 1);
						break;
					}
			return methods[type] = found;
		}

		/// <summary>Calls a method of a script; an exception is reported and the call returns null.</summary>
		internal static object Invoke(MonoBehaviour b, MethodInfo method, object arg)
		{
			return Invoke(b, method, method.GetParameters().Length == 1, arg);
		}

		static object Invoke(MonoBehaviour b, MethodInfo method, bool hasArg, object arg)
		{
			try
			{
				return method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, hasArg ? new[] { arg } : null, null);
			}
			catch (Exception e)
			{
				Report(e);
				return null;
			}
		}

		/// <summary>Sends a message to one script; a returned IEnumerator starts as a coroutine. False if it has no such method.</summary>
		internal static bool Call(MonoBehaviour b, string name, object arg)
		{
			return name != null && Call(b, name, arg, Methods(name));
		}

		static bool Call(MonoBehaviour b, string name, object arg, Dictionary<Type, (MethodInfo, bool)> methods)
		{
			(MethodInfo method, bool hasArg) = Lookup(b.GetType(), name, methods);
			if (method == null)
				return false;
			if (Invoke(b, method, hasArg, arg) is IEnumerator routine)
				StartCoroutine(b, routine, null);
			return true;
		}

		internal static void Send(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in targets)
				if (!g.m_IsPrefab && !g.m_Destroyed)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour b && !b.m_Destroyed && Call(b, methodName, value))
							received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- activation

		/// <summary>Applies a change of active flags or parent and sends Awake/OnEnable/OnDisable where the
		/// active-in-hierarchy state of an object under root changed.</summary>
		internal static void ChangeHierarchy(GameObject root, Action change)
		{
			List<GameObject> all = root.Walk(true);
			var before = new bool[all.Count];
			for (int i = 0; i < all.Count; i++)
				before[i] = all[i].activeInHierarchy;
			change();
			for (int i = 0; i < all.Count; i++)
			{
				bool now = all[i].activeInHierarchy;
				if (now && !before[i])
					Activate(all[i]);
				else if (!now && before[i])
					Deactivate(all[i]);
			}
		}

		/// <summary>Awake (once) then OnEnable (if enabled) for each component of an active scene object.</summary>
		internal static void Activate(GameObject g)
		{
			if (s_Building || g.m_IsPrefab)
				return;
			foreach (Component c in g.m_Components.ToArray())
			{
				if (c.m_Destroyed || !g.activeInHierarchy)
					continue;
				if (!c.m_Awoken)
				{
					c.m_Awoken = true;
					try
					{
						c.OnEngineAwake();
					}
					catch (Exception e)
					{
						Report(e);
					}
					if (c is MonoBehaviour m)
						Call(m, "Awake", null);
				}
				if (c is Behaviour b && b.m_Enabled && !b.m_OnEnableSent && !b.m_Destroyed && g.activeInHierarchy)
				{
					b.m_OnEnableSent = true;
					if (b is MonoBehaviour m)
						Call(m, "OnEnable", null);
				}
			}
		}

		static void Deactivate(GameObject g)
		{
			foreach (Component c in g.m_Components.ToArray())
				Deactivate(c);
		}

		static void Deactivate(Component c)
		{
			if (c is Behaviour b && b.m_OnEnableSent)
			{
				b.m_OnEnableSent = false;
				if (b is MonoBehaviour m)
					Call(m, "OnDisable", null);
			}
			if (c is MonoBehaviour mb)
				StopCoroutines(mb, null);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.m_Awoken || b.m_Destroyed || b.m_GameObject.m_IsPrefab || !b.m_GameObject.activeInHierarchy)
				return;
			if (b.m_Enabled != b.m_OnEnableSent)
			{
				b.m_OnEnableSent = b.m_Enabled;
				if (b is MonoBehaviour m)
					Call(m, b.m_Enabled ? "OnEnable" : "OnDisable", null);
			}
		}

		internal static void MarkPrefab(GameObject root)
		{
			foreach (GameObject g in root.Walk(true))
				if (!g.m_IsPrefab)
				{
					g.m_IsPrefab = true;
					s_Objects.Remove(g);
					s_Prefabs.Add(g);
				}
		}

		/// <summary>Destroys at once: OnDisable, then OnDestroy (to awoken scripts), then the object is fake null.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			if (obj is GameObject go)
			{
				List<GameObject> all = go.Walk(true);
				foreach (GameObject g in all)
					if (!g.m_IsPrefab && g.activeInHierarchy)
						Deactivate(g);
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray())
						if (c.m_Awoken && c is MonoBehaviour b)
							Call(b, "OnDestroy", null);
				go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
				go.m_Transform.m_Parent = null;
				foreach (GameObject g in all)
				{
					g.m_Destroyed = true;
					foreach (Component c in g.m_Components)
					{
						c.m_Destroyed = true;
						if (c is MonoBehaviour b)
							StopCoroutines(b, null);
					}
				}
				s_Objects.RemoveAll(g => g.m_Destroyed);
				s_Prefabs.RemoveAll(g => g.m_Destroyed);
			}
			else if (obj is Component c)
			{
				if (c is Transform)
					return;
				if (!c.m_GameObject.m_IsPrefab && c.m_GameObject.activeInHierarchy)
					Deactivate(c);
				if (c.m_Awoken && c is MonoBehaviour b)
					Call(b, "OnDestroy", null);
				c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
				if (c is MonoBehaviour mb)
					StopCoroutines(mb, null);
			}
			else
				obj.m_Destroyed = true;
		}

		// ---- coroutines

		/// <summary>Runs the routine to its first yield; it then resumes in the frame's coroutine steps.</summary>
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Name = name, m_Done = true };
			if (routine == null)
				return c;
			if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return c;
			}
			c.m_Done = false;
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in s_Coroutines)
				if (ReferenceEquals(c.m_Owner, owner) && (name == null || c.m_Name == name))
					c.m_Done = true;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			if (c.m_Done)
				return;
			if (!more)
			{
				c.m_Done = true;
				return;
			}
			c.m_Wait = c.m_Routine.Current;
			c.m_Frame = Time.frameCount;
			if (c.m_Wait is WaitForSeconds w)
				c.m_Until = Time.s_Time + w.m_Seconds;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (!c.m_Done && (c.m_Wait is WaitForEndOfFrame) == endOfFrame && (endOfFrame || Ready(c)))
					Step(c);
		}

		static bool Ready(Coroutine c)
		{
			if (c.m_Frame == Time.frameCount)
				return false;
			switch (c.m_Wait)
			{
				case WaitForSeconds _:
					return Time.s_Time + 1e-5 >= c.m_Until;
				case Coroutine inner:
					return inner.m_Done;
				case WWW www:
					return www.isDone;
				default:
					return true;
			}
		}
	}
}
