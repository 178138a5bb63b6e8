// Stand-in for Unity's Object (UnityEngine): fake null, names, Instantiate, Destroy and the Find functions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

// Unity's serialization rules are read from the [Serializable]/[NonSerialized] flags.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	/// <summary>Base of everything the engine knows: scene objects, components and plain assets.</summary>
	public class Object
	{
		internal string m_Name = "";
		internal bool m_Destroyed;

		static readonly Assembly s_Engine = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>The object's name (a component shares its GameObject's name).</summary>
		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public override string ToString()
		{
			// Gives the short type name, as in "Player (GameObject)"; Unity's ToString puts the
			// full type name in the brackets, as in "Player (UnityEngine.GameObject)".
			return name + " (" + GetType().Name + ")";
		}

		static bool IsNull(Object o)
		{
			return o is null || o.m_Destroyed;
		}

		/// <summary>Unity's fake null: a destroyed object equals null.</summary>
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj)
				Engine.s_DestroyQueue.Add(obj);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		/// <summary>Keeps the object's root (and all under it) alive through LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			// Any object in a hierarchy marks its topmost root to survive LoadLevel here; Unity
			// applies DontDestroyOnLoad only to root GameObjects or components on them, and warns
			// otherwise.
			GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
			if (go)
				go.m_Transform.root.m_GameObject.m_DontDestroy = true;
		}

		/// <summary>The first object or component of the type on an active scene object.</summary>
		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjects(type, true);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return FindObjects(type, false);
		}

		static Object[] FindObjects(Type type, bool first)
		{
			var found = new List<Object>();
			foreach (GameObject g in Engine.s_Objects)
			{
				if (g.m_Destroyed || !g.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(g))
					found.Add(g);
				foreach (Component c in g.m_Components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
				if (first && found.Count > 0)
					break;
			}
			// Typed array, so that callers may cast the result to T[] as in Unity.
			Object[] result = typeof(Object).IsAssignableFrom(type) ? (Object[])Array.CreateInstance(type, found.Count) : new Object[found.Count];
			found.CopyTo(result);
			return result;
		}

		/// <summary>
		/// Deep copy of the original's GameObject tree. References into the copied tree point into the copy;
		/// game classes keep only their serialized fields, engine classes copy all fields.
		/// </summary>
		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
			if (source is null)
			{
				// A plain asset, with no GameObject behind it, is copied by MemberwiseClone, so
				// its reference fields point at the same objects as the original's. Unity copies
				// such an asset through its serialization.
				Object asset = (Object)original.MemberwiseClone();
				asset.m_Name = original.m_Name + "(Clone)";
				return asset;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var components = new List<Component>();
			var clones = new List<GameObject>();
			foreach (GameObject s in source.Walk(true))
			{
				var g = new GameObject(s.m_Name) { m_ActiveSelf = s.m_ActiveSelf, m_Tag = s.m_Tag, m_Layer = s.m_Layer };
				Transform st = s.m_Transform, t = g.m_Transform;
				map[s] = g;
				map[st] = t;
				clones.Add(g);
				if (!ReferenceEquals(s, source))
				{
					t.m_Parent = (Transform)map[st.m_Parent];
					t.m_Parent.m_Children.Add(t);
				}
				t.m_LocalPosition = st.m_LocalPosition;
				t.m_LocalRotation = st.m_LocalRotation;
				t.m_LocalScale = st.m_LocalScale;
				foreach (Component c in s.m_Components)
				{
					if (c is Transform)
						continue;
					var copy = (Component)Activator.CreateInstance(c.GetType(), true);
					if (c is Behaviour b)
						((Behaviour)copy).m_Enabled = b.m_Enabled;
					g.Attach(copy);
					map[c] = copy;
					components.Add(c);
				}
			}
			foreach (Component c in components)
				CopyFields(c, map[c], map);
			GameObject root = clones[0];
			root.m_Name += "(Clone)";
			root.m_Transform.m_LocalPosition = position ?? source.m_Transform.position;
			root.m_Transform.m_LocalRotation = rotation ?? source.m_Transform.rotation;
			foreach (GameObject g in clones)
				if (!g.m_Destroyed && g.activeInHierarchy)
					Engine.Activate(g);
			return (Object)map[original];
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(source.GetType()))
				f.SetValue(target, CloneValue(f.GetValue(source), map));
		}

		/// <summary>Fields that Instantiate copies: all of engine classes, the serialized ones of game classes.</summary>
		static FieldInfo[] Fields(Type type)
		{
			if (s_Fields.TryGetValue(type, out FieldInfo[] found))
				return found;
			var list = new List<FieldInfo>();
			for (Type t = type; t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == s_Engine || (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serialized(f.FieldType)))
						list.Add(f);
			return s_Fields[type] = list.ToArray();
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray)
				t = t.GetElementType();
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				t = t.GetGenericArguments()[0];
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == s_Engine
				|| (IsSerializable(t) && !t.IsGenericType && t.Assembly != typeof(object).Assembly);
		}

		static bool IsSerializable(Type t)
		{
			return (t.Attributes & TypeAttributes.Serializable) != 0;
		}

		static object CloneValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
				return value;
			if (map.TryGetValue(value, out object done))
				return done;
			if (value is Object)
				return value;
			Type type = value.GetType();
			object copy;
			if (value is Array array)
			{
				Type element = type.GetElementType();
				if (array.Rank != 1 || element.IsValueType || element == typeof(string))
					return map[value] = array.Clone();
				Array items = Array.CreateInstance(element, array.Length);
				map[value] = items;
				for (int i = 0; i < array.Length; i++)
					items.SetValue(CloneValue(array.GetValue(i), map), i);
				return items;
			}
			if (type.IsGenericType && (value is IList || value is IDictionary))
			{
				copy = map[value] = Activator.CreateInstance(type);
				if (value is IList list)
					foreach (object item in list)
						((IList)copy).Add(CloneValue(item, map));
				else
					foreach (DictionaryEntry e in (IDictionary)value)
						((IDictionary)copy)[CloneValue(e.Key, map)] = CloneValue(e.Value, map);
				return copy;
			}
			if (type.Assembly != s_Engine && (!IsSerializable(type) || type.Assembly == typeof(object).Assembly))
				return value;
			copy = map[value] = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, copy, map);
			return copy;
		}
	}
}
