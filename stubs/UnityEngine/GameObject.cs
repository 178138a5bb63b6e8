// Stand-in for Unity's GameObject (UnityEngine): components, activation, tags, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A scene object (or a prefab asset): a Transform plus components.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsPrefab;
		internal bool m_DontDestroy;
		internal string m_Tag = "Untagged";
		internal int m_Layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			m_Name = name;
			m_Transform = new Transform();
			Attach(m_Transform);
			Engine.s_Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public int layer { get { return m_Layer; } set { m_Layer = value; } }

		/// <summary>Active and all parents active.</summary>
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t is not null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				return true;
			}
		}

		/// <summary>Unity 3 name: reads and sets this object's own flag.</summary>
		public bool active { get { return m_ActiveSelf; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (value != m_ActiveSelf)
				Engine.ChangeHierarchy(this, () => m_ActiveSelf = value);
		}

		/// <summary>Sets the own flag of this object and of everything under it.</summary>
		public void SetActiveRecursively(bool state)
		{
			Engine.ChangeHierarchy(this, () =>
			{
				foreach (GameObject g in Walk(true))
					g.m_ActiveSelf = state;
			});
		}

		public bool CompareTag(string tag)
		{
			return m_Tag == tag;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Adds a component; on an active scene object outside a scene build it awakes at once.</summary>
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
				return m_Transform;
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (activeInHierarchy)
				Engine.Activate(this);
			return c;
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			if (!m_IsPrefab && c is MonoBehaviour b)
				Engine.s_Behaviours.Add(b);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T found)
					return found;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T found)
					list.Add(found);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		/// <summary>Components of this object and all below it, depth first; inactive objects only if asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			foreach (GameObject g in Walk(includeInactive))
				foreach (Component c in g.m_Components)
					if (c is T found)
						list.Add(found);
			return list.ToArray();
		}

		/// <summary>This object and its descendants, depth first (inactive ones skipped unless asked).</summary>
		internal List<GameObject> Walk(bool includeInactive)
		{
			var list = new List<GameObject>();
			if (includeInactive || activeInHierarchy)
				Walk(list, includeInactive);
			return list;
		}

		void Walk(List<GameObject> list, bool includeInactive)
		{
			list.Add(this);
			foreach (Transform t in m_Transform.m_Children)
				if (includeInactive || t.m_GameObject.m_ActiveSelf)
					t.m_GameObject.Walk(list, includeInactive);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		/// <summary>Calls the method on every MonoBehaviour of this object, disabled ones included.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Send(new[] { this }, methodName, value, options);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		/// <summary>SendMessage to this object and every active object below it.</summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			Engine.Send(Walk(false), methodName, parameter, options);
		}

		/// <summary>The first active scene object of that name, or at that "a/b" path.</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Split(new[] { '/' }, 2, StringSplitOptions.RemoveEmptyEntries);
			foreach (GameObject g in Engine.s_Objects)
			{
				if (g.m_Destroyed || g.m_Name != parts[0] || (name.StartsWith("/") && g.m_Transform.m_Parent is not null))
					continue;
				Transform t = parts.Length == 1 ? g.m_Transform : g.m_Transform.FindChild(parts[1]);
				if (t is not null && t.m_GameObject.activeInHierarchy)
					return t.m_GameObject;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Engine.s_Objects)
				if (!g.m_Destroyed && g.m_Tag == tag && g.activeInHierarchy)
					return g;
			return null;
		}
	}
}
