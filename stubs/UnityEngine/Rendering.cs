// Stand-in for Unity's rendering types (UnityEngine): textures, shaders, materials, meshes, renderers, lights, TextMesh; nothing is drawn, values are kept.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>A texture asset: only its size is known.</summary>
	public class Texture : Object
	{
		private int m_Width;
		private int m_Height;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	/// <summary>A blank image of a size.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Takes the size from a PNG or JPEG header; false when the bytes are neither.</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (!ReadImageSize(data, out w, out h))
			{
				return false;
			}
			width = w;
			height = h;
			return true;
		}

		/// <summary>Reads width and height from a PNG (IHDR) or JPEG (SOFn) header.</summary>
		internal static bool ReadImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d == null)
			{
				return false;
			}
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return true;
			}
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
			{
				return false;
			}
			int i = 2;
			while (i + 9 < d.Length)
			{
				if (d[i] != 0xFF)
				{
					i++;
					continue;
				}
				byte marker = d[i + 1];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					h = (d[i + 5] << 8) | d[i + 6];
					w = (d[i + 7] << 8) | d[i + 8];
					return true;
				}
				i += 2 + ((d[i + 2] << 8) | d[i + 3]);
			}
			return false;
		}
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
	}

	/// <summary>A render target (nothing is rendered into it).</summary>
	public class RenderTexture : Texture
	{
		private int m_Depth;
		private RenderTextureFormat m_Format;
		private bool m_UseMipMap;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
			m_Depth = depth;
			m_Format = format;
		}

		public int depth { get { return m_Depth; } }
		public RenderTextureFormat format { get { return m_Format; } }
		public bool useMipMap { get { return m_UseMipMap; } set { m_UseMipMap = value; } }

		public bool Create()
		{
			return true;
		}
	}

	/// <summary>A shader by name; the global values are only kept.</summary>
	public class Shader : Object
	{
		private static int s_GlobalMaximumLOD = int.MaxValue;
		private static Dictionary<string, object> s_Globals = new Dictionary<string, object>();

		/// <summary>A shader object of that name.</summary>
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}

		public static int globalMaximumLOD { get { return s_GlobalMaximumLOD; } set { s_GlobalMaximumLOD = value; } }

		public static void SetGlobalFloat(string propertyName, float value)
		{
			s_Globals[propertyName] = value;
		}

		public static void SetGlobalColor(string propertyName, Color color)
		{
			s_Globals[propertyName] = color;
		}
	}

	/// <summary>A material: a shader and named property values.</summary>
	public class Material : Object
	{
		private Shader m_Shader;
		private Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			m_Shader = shader;
			name = shader != null ? shader.name : "";
		}

		/// <summary>A copy of another material (its shader and values).</summary>
		public Material(Material source)
		{
			m_Shader = source.m_Shader;
			m_Properties = new Dictionary<string, object>(source.m_Properties);
			name = source.name;
		}

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string propertyName, Color color) { m_Properties[propertyName] = color; }
		public Color GetColor(string propertyName) { return Get(propertyName, propertyName == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f)); }
		public void SetFloat(string propertyName, float value) { m_Properties[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetTexture(string propertyName, Texture texture) { m_Properties[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetMatrix(string propertyName, Matrix4x4 matrix) { m_Properties[propertyName] = matrix; }

		/// <summary>True for a property that was set, or the common _Color and _MainTex.</summary>
		public bool HasProperty(string propertyName)
		{
			return m_Properties.ContainsKey(propertyName) || propertyName == "_Color" || propertyName == "_MainTex";
		}

		private T Get<T>(string propertyName, T fallback)
		{
			object value;
			return m_Properties.TryGetValue(propertyName, out value) && value is T ? (T)value : fallback;
		}
	}

	/// <summary>Mesh data, kept as given (arrays are copied in and out, as in Unity).</summary>
	public class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Vector3[] m_Normals = new Vector3[0];
		private Vector2[] m_Uv = new Vector2[0];
		private Color[] m_Colors = new Color[0];
		private List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

		public Mesh()
		{
		}

		/// <summary>A copy (used when a MeshFilter instantiates its mesh).</summary>
		internal Mesh(Mesh source)
		{
			name = source.name + " Instance";
			m_Vertices = source.vertices;
			m_Normals = source.normals;
			m_Uv = source.uv;
			m_Colors = source.colors;
			m_SubMeshes = new List<int[]>(source.m_SubMeshes);
		}

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = Copy(value); } }
		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = Copy(value); } }
		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = Copy(value); } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = Copy(value); } }
		public int vertexCount { get { return m_Vertices.Length; } }

		/// <summary>All submeshes' triangles; setting makes one submesh.</summary>
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] sub in m_SubMeshes)
				{
					all.AddRange(sub);
				}
				return all.ToArray();
			}
			set
			{
				m_SubMeshes = new List<int[]> { Copy(value) };
			}
		}

		public int subMeshCount
		{
			get
			{
				return m_SubMeshes.Count;
			}
			set
			{
				List<int[]> subs = new List<int[]>();
				for (int i = 0; i < value; i++)
				{
					subs.Add(i < m_SubMeshes.Count ? m_SubMeshes[i] : new int[0]);
				}
				m_SubMeshes = subs;
			}
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			List<int[]> subs = new List<int[]>(m_SubMeshes);
			subs[submesh] = Copy(triangles);
			m_SubMeshes = subs;
		}

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Normals = new Vector3[0];
			m_Uv = new Vector2[0];
			m_Colors = new Color[0];
			m_SubMeshes = new List<int[]> { new int[0] };
		}

		public void Optimize()
		{
		}

		public void RecalculateBounds()
		{
		}

		private static T[] Copy<T>(T[] a)
		{
			return a != null ? (T[])a.Clone() : new T[0];
		}
	}

	/// <summary>
	/// Draws nothing. Keeps its materials: reading material/materials gives this renderer its own copies
	/// once, as Unity does (an Instantiate copy makes its own again); isVisible is kept by Camera.UpdateVisibility.
	/// </summary>
	public class Renderer : Component
	{
		/// <summary>Renderers whose materials are their own copies (not a field: an Instantiate copy makes its own again).</summary>
		private static ConditionalWeakTable<Object, object> s_Instanced = new ConditionalWeakTable<Object, object>();

		private bool m_Enabled = true;
		private Material[] m_Materials = new Material[0];
		private int m_LightmapIndex = -1;
		internal bool m_IsVisible;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public int lightmapIndex { get { return m_LightmapIndex; } set { m_LightmapIndex = value; } }
		public bool isVisible { get { return m_IsVisible; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { SetFirst(value); s_Instanced.Remove(this); }
		}

		/// <summary>This renderer's own copy of the first material (a blank one when it has none).</summary>
		public Material material
		{
			get
			{
				if (m_Materials.Length == 0)
				{
					m_Materials = new Material[] { new Material((Shader)null) };
				}
				Instance();
				return m_Materials[0];
			}
			set { SetFirst(value); s_Instanced.AddOrUpdate(this, null); }
		}

		/// <summary>This renderer's own copies of its materials (a new array each time).</summary>
		public Material[] materials
		{
			get { Instance(); return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); s_Instanced.AddOrUpdate(this, null); }
		}

		private void SetFirst(Material value)
		{
			Material[] mats = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
			mats[0] = value;
			m_Materials = mats;
		}

		private void Instance()
		{
			object mark;
			if (s_Instanced.TryGetValue(this, out mark))
			{
				return;
			}
			Material[] mats = new Material[m_Materials.Length];
			for (int i = 0; i < mats.Length; i++)
			{
				if (m_Materials[i] != null)
				{
					mats[i] = new Material(m_Materials[i]);
					mats[i].name = m_Materials[i].name + " (Instance)";
				}
			}
			m_Materials = mats;
			s_Instanced.AddOrUpdate(this, null);
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		private Mesh m_SharedMesh;

		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; } }
	}

	/// <summary>Holds the mesh; reading mesh gives this filter its own copy once, as Unity does.</summary>
	public class MeshFilter : Component
	{
		/// <summary>Filters whose mesh is their own copy (not a field: an Instantiate copy makes its own again).</summary>
		private static ConditionalWeakTable<Object, object> s_Instanced = new ConditionalWeakTable<Object, object>();

		private Mesh m_Mesh;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; s_Instanced.Remove(this); } }

		public Mesh mesh
		{
			get
			{
				object mark;
				if (!s_Instanced.TryGetValue(this, out mark))
				{
					m_Mesh = m_Mesh != null ? new Mesh(m_Mesh) : new Mesh();
					s_Instanced.AddOrUpdate(this, null);
				}
				return m_Mesh;
			}
			set
			{
				m_Mesh = value;
				s_Instanced.AddOrUpdate(this, null);
			}
		}
	}

	/// <summary>3D text: the text is what the host's screen listing shows.</summary>
	public class TextMesh : Component
	{
		private string m_Text = "";
		private Color m_Color = Color.white;

		public string text { get { return m_Text; } set { m_Text = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class Light : Behaviour
	{
		private Color m_Color = Color.white;
		private float m_Intensity = 0.5f;

		public Color color { get { return m_Color; } set { m_Color = value; } }
		public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
	}

	public class Skybox : Behaviour
	{
		private Material m_Material;

		public Material material { get { return m_Material; } set { m_Material = value; } }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass)
		{
		}

		public static void Blit(Texture source, RenderTexture dest)
		{
		}
	}

	/// <summary>Editor drawing: nothing is drawn.</summary>
	public static class Gizmos
	{
		private static Color s_Color = Color.white;

		public static Color color { get { return s_Color; } set { s_Color = value; } }

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
	}

	/// <summary>Scene render settings, kept as values.</summary>
	public static class RenderSettings
	{
		private static bool s_Fog;
		private static Color s_FogColor = Color.gray;
		private static float s_FogDensity = 0.01f;
		private static Color s_AmbientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		private static Material s_Skybox;

		public static bool fog { get { return s_Fog; } set { s_Fog = value; } }
		public static Color fogColor { get { return s_FogColor; } set { s_FogColor = value; } }
		public static float fogDensity { get { return s_FogDensity; } set { s_FogDensity = value; } }
		public static Color ambientLight { get { return s_AmbientLight; } set { s_AmbientLight = value; } }
		public static Material skybox { get { return s_Skybox; } set { s_Skybox = value; } }
	}

	public class LightmapData
	{
		private Texture2D m_LightmapFar;
		private Texture2D m_LightmapNear;

		public Texture2D lightmapFar { get { return m_LightmapFar; } set { m_LightmapFar = value; } }
		public Texture2D lightmapNear { get { return m_LightmapNear; } set { m_LightmapNear = value; } }
	}

	public static class LightmapSettings
	{
		private static LightmapData[] s_Lightmaps = new LightmapData[0];

		public static LightmapData[] lightmaps { get { return s_Lightmaps; } set { s_Lightmaps = value; } }
	}
}
