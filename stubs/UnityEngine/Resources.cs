// Stand-in for Unity's Resources (UnityEngine): the host registers what Resources.Load finds.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		/// <summary>The object registered under that path, or null.</summary>
		public static Object Load(string path)
		{
			s_Assets.TryGetValue(path, out Object found);
			return found;
		}

		public static void Add(string path, Object obj) { s_Assets[path] = obj; }
		internal static void Clear() { s_Assets.Clear(); }
	}
}
