// Stand-in for Unity's Camera (UnityEngine): screen/world projection from the transform, field of view and Screen size, and renderer visibility.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A camera looking along its transform's +Z. Screen points are pixels with y up and z the distance
	/// along the camera's forward, as in Unity. Nothing is drawn.
	/// </summary>
	public class Camera : Behaviour
	{
		private float m_FieldOfView = 60f;
		private float m_Aspect;
		private bool m_AspectSet;
		private float m_NearClipPlane = 0.3f;
		private float m_FarClipPlane = 1000f;
		private Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		private RenderTexture m_TargetTexture;
		private bool m_Orthographic;
		private float m_OrthographicSize = 5f;
		private float m_Depth;
		private int m_CullingMask = -1;

		/// <summary>Vertical field of view, degrees.</summary>
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public float fov { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		/// <summary>Width over height: Screen.width / Screen.height unless set.</summary>
		public float aspect
		{
			get { return m_AspectSet ? m_Aspect : (float)Screen.width / Screen.height; }
			set { m_Aspect = value; m_AspectSet = true; }
		}
		public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
		public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float depth { get { return m_Depth; } set { m_Depth = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera cam in allCameras)
				{
					if (cam.CompareTag("MainCamera"))
					{
						return cam;
					}
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		/// <summary>Only set while a camera renders, which the stand-in never does.</summary>
		public static Camera current { get { return null; } }

		/// <summary>Enabled cameras on active objects.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera cam = (Camera)o;
					if (cam.enabled)
					{
						list.Add(cam);
					}
				}
				return list.ToArray();
			}
		}

		/// <summary>Half the view size at distance 1 (perspective) or in world units (orthographic).</summary>
		private Vector2 HalfView(float distance)
		{
			float fHalfH = m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
			return new Vector2(fHalfH * aspect, fHalfH);
		}

		/// <summary>World point to screen pixels (y up); z is the distance along the camera's forward.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 v = Quaternion.Inverse(t.rotation) * (position - t.position);
			Vector2 half = HalfView(v.z);
			float sx = half.x != 0f ? v.x / half.x : 0f;
			float sy = half.y != 0f ? v.y / half.y : 0f;
			return new Vector3((sx + 1f) * 0.5f * Screen.width, (sy + 1f) * 0.5f * Screen.height, v.z);
		}

		/// <summary>Screen pixels (y up) and a distance z along the forward to a world point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			Vector2 half = HalfView(position.z);
			Vector3 v = new Vector3((position.x / Screen.width * 2f - 1f) * half.x, (position.y / Screen.height * 2f - 1f) * half.y, position.z);
			return t.position + t.rotation * v;
		}

		/// <summary>The ray from the near plane through a screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
			Vector3 dir = m_Orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, dir);
		}

		/// <summary>True when the point is in front of the camera and on screen (with a 10% margin).</summary>
		private bool Sees(Vector3 point)
		{
			Vector3 s = WorldToScreenPoint(point);
			float mx = 0.1f * Screen.width, my = 0.1f * Screen.height;
			return s.z >= m_NearClipPlane && s.z <= m_FarClipPlane && s.x >= -mx && s.x <= Screen.width + mx
				&& s.y >= -my && s.y <= Screen.height + my;
		}

		/// <summary>Renderers that were visible at the last update (so deactivated ones can turn invisible).</summary>
		private static HashSet<Renderer> s_Visible = new HashSet<Renderer>();

		/// <summary>
		/// Each renderer on an active object is visible when enabled and its position is seen by an enabled
		/// camera whose cullingMask has the object's layer. Changes send OnBecameVisible/OnBecameInvisible.
		/// </summary>
		internal static void UpdateVisibility()
		{
			Camera[] cams = allCameras;
			HashSet<Renderer> visible = new HashSet<Renderer>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Renderer)))
			{
				Renderer r = (Renderer)o;
				bool bVisible = false;
				if (r.enabled)
				{
					int nLayerBit = 1 << r.gameObject.layer;
					Vector3 p = r.transform.position;
					foreach (Camera cam in cams)
					{
						if ((cam.m_CullingMask & nLayerBit) != 0 && cam.Sees(p))
						{
							bVisible = true;
							break;
						}
					}
				}
				if (bVisible)
				{
					visible.Add(r);
				}
				if (bVisible != r.m_IsVisible)
				{
					r.m_IsVisible = bVisible;
					r.gameObject.SendMessage(bVisible ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
				}
			}
			foreach (Renderer r in s_Visible)
			{
				if (!visible.Contains(r) && r.m_IsVisible)
				{
					// Destroyed or deactivated: invisible without a message.
					r.m_IsVisible = false;
				}
			}
			s_Visible = visible;
		}

		/// <summary>Forgets the visible renderers (scene reset).</summary>
		internal static void Reset()
		{
			s_Visible.Clear();
		}
	}
}
