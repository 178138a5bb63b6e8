// Stand-in for Unity's Physics, Collider, BoxCollider, SphereCollider, Rigidbody, Collision, RaycastHit and ForceMode (UnityEngine): plain physics for the game's scripts.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>How AddForce changes the velocity.</summary>
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5,
	}

	/// <summary>
	/// A body moved by its velocity at each fixed step (drag v *= 1 - drag*dt, no gravity).
	/// Kinematic bodies follow their transform and move only through MovePosition/MoveRotation.
	/// </summary>
	public class Rigidbody : Component
	{
		private Vector3 m_Velocity;
		private Vector3 m_AngularVelocity;
		private float m_Drag;
		private float m_AngularDrag = 0.05f;
		private float m_Mass = 1f;
		private bool m_IsKinematic;
		private Vector3 m_CenterOfMass;
		private Vector3 m_PendingVelocity;
		private bool m_HasMovePosition;
		private Vector3 m_MovePosition;
		private bool m_HasMoveRotation;
		private Quaternion m_MoveRotation;
		/// <summary>How far the last step moved the body (for the swept trigger test).</summary>
		internal Vector3 m_StepDelta;

		/// <summary>World velocity, units per second.</summary>
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		/// <summary>World angular velocity, radians per second.</summary>
		public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }
		public float drag { get { return m_Drag; } set { m_Drag = value; } }
		public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public Vector3 centerOfMass { get { return m_CenterOfMass; } set { m_CenterOfMass = value; } }
		/// <summary>The transform's world position.</summary>
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		/// <summary>The transform's world rotation.</summary>
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		/// <summary>Changes the velocity at the next step.</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.VelocityChange: m_PendingVelocity += force; break;
				case ForceMode.Impulse: m_PendingVelocity += force / m_Mass; break;
				case ForceMode.Acceleration: m_PendingVelocity += force * dt; break;
				default: m_PendingVelocity += force * (dt / m_Mass); break;
			}
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		/// <summary>Moves the body there at the next step (a kinematic body then reports the move as its velocity).</summary>
		public void MovePosition(Vector3 position)
		{
			m_HasMovePosition = true;
			m_MovePosition = position;
		}

		/// <summary>Turns the body to this rotation at the next step.</summary>
		public void MoveRotation(Quaternion rot)
		{
			m_HasMoveRotation = true;
			m_MoveRotation = rot;
		}

		/// <summary>True when the body has (almost) stopped.</summary>
		public bool IsSleeping()
		{
			return m_Velocity.sqrMagnitude < 1e-4f && m_AngularVelocity.sqrMagnitude < 1e-4f
				&& m_PendingVelocity.sqrMagnitude < 1e-4f && !m_HasMovePosition && !m_HasMoveRotation;
		}

		/// <summary>Step part 1: pending velocity changes, then drag.</summary>
		internal void ApplyForces(float dt)
		{
			if (m_IsKinematic)
			{
				m_PendingVelocity = Vector3.zero;
				return;
			}
			m_Velocity = (m_Velocity + m_PendingVelocity) * Mathf.Max(0f, 1f - m_Drag * dt);
			m_AngularVelocity *= Mathf.Max(0f, 1f - m_AngularDrag * dt);
			m_PendingVelocity = Vector3.zero;
		}

		/// <summary>Step part 2: moves the transform by the velocity, or to MovePosition/MoveRotation.</summary>
		internal void Integrate(float dt)
		{
			Transform t = transform;
			Vector3 from = t.position;
			Vector3 to = m_HasMovePosition ? m_MovePosition : from;
			if (m_IsKinematic)
			{
				if (m_HasMovePosition)
				{
					m_Velocity = (to - from) / dt;
				}
			}
			else
			{
				to += m_Velocity * dt;
			}
			if (m_HasMovePosition || !m_IsKinematic)
			{
				t.position = to;
			}
			float fAngle = m_IsKinematic ? 0f : m_AngularVelocity.magnitude;
			if (m_HasMoveRotation || fAngle > 0f)
			{
				Quaternion rot = m_HasMoveRotation ? m_MoveRotation : t.rotation;
				if (fAngle > 0f)
				{
					rot = Quaternion.AngleAxis(fAngle * dt * Mathf.Rad2Deg, m_AngularVelocity / fAngle) * rot;
				}
				t.rotation = rot;
			}
			m_StepDelta = to - from;
			m_HasMovePosition = false;
			m_HasMoveRotation = false;
		}

		/// <summary>Removes the part of the velocity that points along -normal.</summary>
		internal void StopAgainst(Vector3 normal)
		{
			float fInto = Vector3.Dot(m_Velocity, normal);
			if (fInto < 0f)
			{
				m_Velocity -= normal * fInto;
			}
		}
	}

	/// <summary>A collider's world shape: an oriented box or a sphere.</summary>
	internal class Shape
	{
		public Vector3 Center;
		public Vector3[] Axes;
		public float[] Half;
		/// <summary>Sphere radius, or -1 for a box.</summary>
		public float Radius = -1f;

		public bool IsSphere { get { return Radius >= 0f; } }

		/// <summary>Half the extent of this shape along a unit direction.</summary>
		public float Extent(Vector3 dir)
		{
			if (IsSphere)
			{
				return Radius;
			}
			return Half[0] * Mathf.Abs(Vector3.Dot(Axes[0], dir)) + Half[1] * Mathf.Abs(Vector3.Dot(Axes[1], dir))
				+ Half[2] * Mathf.Abs(Vector3.Dot(Axes[2], dir));
		}

		/// <summary>The smallest full size of the shape.</summary>
		public float MinSize
		{
			get { return IsSphere ? 2f * Radius : 2f * Mathf.Min(Half[0], Mathf.Min(Half[1], Half[2])); }
		}

		/// <summary>The point of this shape closest to p.</summary>
		public Vector3 Closest(Vector3 p)
		{
			Vector3 d = p - Center;
			if (IsSphere)
			{
				return d.sqrMagnitude <= Radius * Radius ? p : Center + d.normalized * Radius;
			}
			Vector3 q = Center;
			for (int i = 0; i < 3; i++)
			{
				q += Axes[i] * Mathf.Clamp(Vector3.Dot(d, Axes[i]), -Half[i], Half[i]);
			}
			return q;
		}

		/// <summary>True when the shapes touch; a is taken moved by offset.</summary>
		public static bool Overlap(Shape a, Shape b, Vector3 offset)
		{
			Vector3 ca = a.Center + offset;
			if (a.IsSphere && b.IsSphere)
			{
				float r = a.Radius + b.Radius;
				return (ca - b.Center).sqrMagnitude <= r * r;
			}
			if (a.IsSphere || b.IsSphere)
			{
				Shape box = a.IsSphere ? b : a;
				Vector3 c = a.IsSphere ? ca : b.Center;
				float r = a.IsSphere ? a.Radius : b.Radius;
				Vector3 shift = a.IsSphere ? Vector3.zero : offset;
				Vector3 p = box.Closest(c - shift) + shift;
				return (p - c).sqrMagnitude <= r * r;
			}
			// Separating axis test of two oriented boxes.
			float[,] R = new float[3, 3];
			float[,] AbsR = new float[3, 3];
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					R[i, j] = Vector3.Dot(a.Axes[i], b.Axes[j]);
					AbsR[i, j] = Mathf.Abs(R[i, j]) + 1e-5f;
				}
			}
			Vector3 tw = b.Center - ca;
			float[] t = { Vector3.Dot(tw, a.Axes[0]), Vector3.Dot(tw, a.Axes[1]), Vector3.Dot(tw, a.Axes[2]) };
			float[] ea = a.Half;
			float[] eb = b.Half;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(t[i]) > ea[i] + eb[0] * AbsR[i, 0] + eb[1] * AbsR[i, 1] + eb[2] * AbsR[i, 2])
				{
					return false;
				}
			}
			for (int j = 0; j < 3; j++)
			{
				float ra = ea[0] * AbsR[0, j] + ea[1] * AbsR[1, j] + ea[2] * AbsR[2, j];
				if (Mathf.Abs(t[0] * R[0, j] + t[1] * R[1, j] + t[2] * R[2, j]) > ra + eb[j])
				{
					return false;
				}
			}
			for (int i = 0; i < 3; i++)
			{
				int i1 = (i + 1) % 3, i2 = (i + 2) % 3;
				for (int j = 0; j < 3; j++)
				{
					int j1 = (j + 1) % 3, j2 = (j + 2) % 3;
					float ra = ea[i1] * AbsR[i2, j] + ea[i2] * AbsR[i1, j];
					float rb = eb[j1] * AbsR[i, j2] + eb[j2] * AbsR[i, j1];
					if (Mathf.Abs(t[i2] * R[i1, j] - t[i1] * R[i2, j]) > ra + rb)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>Distance along a unit ray to the shape's surface, or -1 (rays starting inside miss, as in Unity).</summary>
		public float Raycast(Vector3 origin, Vector3 dir)
		{
			Vector3 o = origin - Center;
			if (IsSphere)
			{
				float b = Vector3.Dot(o, dir);
				float c = o.sqrMagnitude - Radius * Radius;
				float disc = b * b - c;
				if (c <= 0f || disc < 0f)
				{
					return -1f;
				}
				float tHit = -b - Mathf.Sqrt(disc);
				return tHit >= 0f ? tHit : -1f;
			}
			float tMin = 0f, tMax = float.PositiveInfinity;
			bool bInside = true;
			for (int i = 0; i < 3; i++)
			{
				float ol = Vector3.Dot(o, Axes[i]);
				float dl = Vector3.Dot(dir, Axes[i]);
				if (Mathf.Abs(ol) > Half[i])
				{
					bInside = false;
				}
				if (Mathf.Abs(dl) < 1e-8f)
				{
					if (Mathf.Abs(ol) > Half[i])
					{
						return -1f;
					}
					continue;
				}
				float t1 = (-Half[i] - ol) / dl;
				float t2 = (Half[i] - ol) / dl;
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
				if (tMin > tMax)
				{
					return -1f;
				}
			}
			return bInside ? -1f : tMin;
		}
	}

	/// <summary>A collision volume. Trigger and collision messages go through Physics.Simulate.</summary>
	public abstract class Collider : Component
	{
		private bool m_Enabled = true;
		private bool m_IsTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		/// <summary>The Rigidbody on this object or the nearest parent, or null.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null)
					{
						return rb;
					}
				}
				return null;
			}
		}

		/// <summary>Casts a ray against this collider only.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!m_Enabled || !Physics.IsLive(this))
			{
				return false;
			}
			float t = GetShape().Raycast(ray.origin, ray.direction);
			if (t < 0f || t > distance)
			{
				return false;
			}
			hitInfo = new RaycastHit(this, ray.GetPoint(t), t);
			return true;
		}

		/// <summary>The collider's current world shape.</summary>
		internal abstract Shape GetShape();
	}

	/// <summary>A box collider: center and size in the object's local space.</summary>
	public class BoxCollider : Collider
	{
		private Vector3 m_Center;
		private Vector3 m_Size = Vector3.one;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		internal override Shape GetShape()
		{
			Transform t = transform;
			Quaternion rot = t.rotation;
			Vector3 s = t.lossyScale;
			Shape shape = new Shape();
			shape.Center = t.TransformPoint(m_Center);
			shape.Axes = new Vector3[] { rot * Vector3.right, rot * Vector3.up, rot * Vector3.forward };
			shape.Half = new float[] { Mathf.Abs(m_Size.x * s.x) * 0.5f, Mathf.Abs(m_Size.y * s.y) * 0.5f, Mathf.Abs(m_Size.z * s.z) * 0.5f };
			return shape;
		}
	}

	/// <summary>A sphere collider: center and radius in the object's local space (scaled by the largest axis).</summary>
	public class SphereCollider : Collider
	{
		private Vector3 m_Center;
		private float m_Radius = 0.5f;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		internal override Shape GetShape()
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Shape shape = new Shape();
			shape.Center = t.TransformPoint(m_Center);
			shape.Radius = m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			return shape;
		}
	}

	/// <summary>What a ray hit.</summary>
	public struct RaycastHit
	{
		private Collider m_Collider;
		private Vector3 m_Point;
		private float m_Distance;

		internal RaycastHit(Collider collider, Vector3 point, float distance)
		{
			m_Collider = collider;
			m_Point = point;
			m_Distance = distance;
		}

		public Collider collider { get { return m_Collider; } }
		public Vector3 point { get { return m_Point; } }
		public float distance { get { return m_Distance; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
	}

	/// <summary>The other party of a collision message.</summary>
	public class Collision
	{
		private Collider m_Collider;
		private Rigidbody m_Rigidbody;
		private Vector3 m_RelativeVelocity;

		internal Collision(Collider other, Rigidbody otherBody, Vector3 relativeVelocity)
		{
			m_Collider = other;
			m_Rigidbody = otherBody;
			m_RelativeVelocity = relativeVelocity;
		}

		/// <summary>The collider that was hit.</summary>
		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return m_Rigidbody; } }
		public Transform transform { get { return m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform; } }
		public GameObject gameObject { get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject; } }
		/// <summary>This body's velocity minus the other's.</summary>
		public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
	}

	/// <summary>
	/// The physics step (called by the engine after each round of FixedUpdate) and the scene queries.
	/// </summary>
	public static class Physics
	{
		/// <summary>A touching pair of colliders, kept between steps.</summary>
		private class Contact
		{
			public Collider A;
			public Collider B;
			public Rigidbody BodyA;
			public Rigidbody BodyB;
			public bool Trigger;
		}

		/// <summary>Pairs equal in either order, by reference.</summary>
		private class PairComparer : IEqualityComparer<Contact>
		{
			public bool Equals(Contact x, Contact y)
			{
				return (ReferenceEquals(x.A, y.A) && ReferenceEquals(x.B, y.B)) || (ReferenceEquals(x.A, y.B) && ReferenceEquals(x.B, y.A));
			}

			public int GetHashCode(Contact c)
			{
				return RuntimeHelpers.GetHashCode(c.A) ^ RuntimeHelpers.GetHashCode(c.B);
			}
		}

		private static HashSet<Contact> s_Contacts = new HashSet<Contact>(new PairComparer());

		/// <summary>Forgets all contacts (scene reset).</summary>
		internal static void Reset()
		{
			s_Contacts.Clear();
		}

		/// <summary>True for a collider on a live, active scene object.</summary>
		internal static bool IsLive(Component c)
		{
			return c != null && c.gameObject.activeInHierarchy;
		}

		/// <summary>Enabled colliders on active scene objects.</summary>
		private static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c.enabled)
				{
					list.Add(c);
				}
			}
			return list;
		}

		/// <summary>
		/// One fixed step: velocity changes and drag, a dynamic body stops moving into a static solid it
		/// touches, bodies move, then Enter/Stay/Exit trigger and collision messages go to both sides.
		/// </summary>
		internal static void Simulate(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				bodies.Add((Rigidbody)o);
			}
			foreach (Rigidbody rb in bodies)
			{
				rb.ApplyForces(dt);
			}
			foreach (Contact c in s_Contacts)
			{
				if (!c.Trigger && IsLive(c.A) && IsLive(c.B))
				{
					StopAgainst(c.BodyA, c.A, c.BodyB, c.B);
					StopAgainst(c.BodyB, c.B, c.BodyA, c.A);
				}
			}
			foreach (Rigidbody rb in bodies)
			{
				rb.m_StepDelta = Vector3.zero;
				rb.Integrate(dt);
			}
			Detect();
		}

		/// <summary>A dynamic body touching a collider with no rigidbody loses its velocity into it.</summary>
		private static void StopAgainst(Rigidbody body, Collider self, Rigidbody otherBody, Collider other)
		{
			if (body == null || body.isKinematic || otherBody != null)
			{
				return;
			}
			Shape s = self.GetShape();
			Shape o = other.GetShape();
			Vector3 d = s.Center - o.Center;
			Vector3 normal;
			if (o.IsSphere)
			{
				normal = d.normalized;
			}
			else
			{
				normal = o.Axes[0];
				float fBest = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					float fDist = Vector3.Dot(d, o.Axes[i]);
					float fDepth = o.Half[i] + s.Extent(o.Axes[i]) - Mathf.Abs(fDist);
					if (fDepth < fBest)
					{
						fBest = fDepth;
						normal = fDist < 0f ? -o.Axes[i] : o.Axes[i];
					}
				}
			}
			body.StopAgainst(normal);
		}

		/// <summary>Finds touching pairs (swept along each body's step) and sends the messages.</summary>
		private static void Detect()
		{
			List<Collider> cols = LiveColliders();
			int n = cols.Count;
			Shape[] shapes = new Shape[n];
			Rigidbody[] rbs = new Rigidbody[n];
			for (int i = 0; i < n; i++)
			{
				shapes[i] = cols[i].GetShape();
				rbs[i] = cols[i].attachedRigidbody;
			}
			HashSet<Contact> found = new HashSet<Contact>(new PairComparer());
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					Rigidbody ri = rbs[i], rj = rbs[j];
					if ((ri == null && rj == null) || (ri != null && ReferenceEquals(ri, rj)))
					{
						continue;
					}
					bool bTrigger = cols[i].isTrigger || cols[j].isTrigger;
					// As in Unity, solid contacts need a non-kinematic body on one side.
					if (!bTrigger && (ri == null || ri.isKinematic) && (rj == null || rj.isKinematic))
					{
						continue;
					}
					Vector3 delta = (ri != null ? ri.m_StepDelta : Vector3.zero) - (rj != null ? rj.m_StepDelta : Vector3.zero);
					if (Touch(shapes[i], shapes[j], delta))
					{
						Contact c = new Contact();
						c.A = cols[i];
						c.B = cols[j];
						c.BodyA = ri;
						c.BodyB = rj;
						c.Trigger = bTrigger;
						found.Add(c);
					}
				}
			}
			List<Contact> entered = new List<Contact>();
			List<Contact> stayed = new List<Contact>();
			List<Contact> exited = new List<Contact>();
			foreach (Contact c in found)
			{
				Contact old;
				if (s_Contacts.TryGetValue(c, out old) && old.Trigger == c.Trigger)
				{
					stayed.Add(c);
				}
				else
				{
					if (old != null)
					{
						exited.Add(old);
					}
					entered.Add(c);
				}
			}
			foreach (Contact c in s_Contacts)
			{
				if (!found.Contains(c))
				{
					exited.Add(c);
				}
			}
			s_Contacts = found;
			foreach (Contact c in exited)
			{
				Send(c, "Exit");
			}
			foreach (Contact c in entered)
			{
				Send(c, "Enter");
			}
			foreach (Contact c in stayed)
			{
				Send(c, "Stay");
			}
		}

		/// <summary>Overlap of a (moved by the relative step delta) and b, tested along the step so fast bodies do not skip thin volumes.</summary>
		private static bool Touch(Shape a, Shape b, Vector3 delta)
		{
			float fMove = delta.magnitude;
			float fStep = 0.5f * Mathf.Min(a.MinSize, b.MinSize);
			int nSteps = fMove > 0f && fStep > 0f ? Mathf.Min(32, (int)Math.Ceiling(fMove / fStep)) : 1;
			for (int k = nSteps; k >= 1; k--)
			{
				if (Shape.Overlap(a, b, -delta * (1f - (float)k / nSteps)))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Sends OnTrigger/OnCollision + phase to both sides (and to each side's rigidbody object).</summary>
		private static void Send(Contact c, string phase)
		{
			if (c.Trigger)
			{
				SendTo(c.A, c.BodyA, "OnTrigger" + phase, c.B);
				SendTo(c.B, c.BodyB, "OnTrigger" + phase, c.A);
			}
			else
			{
				Vector3 va = c.BodyA != null ? c.BodyA.velocity : Vector3.zero;
				Vector3 vb = c.BodyB != null ? c.BodyB.velocity : Vector3.zero;
				SendTo(c.A, c.BodyA, "OnCollision" + phase, new Collision(c.B, c.BodyB, va - vb));
				SendTo(c.B, c.BodyB, "OnCollision" + phase, new Collision(c.A, c.BodyA, vb - va));
			}
		}

		private static void SendTo(Collider self, Rigidbody body, string message, object arg)
		{
			if (self != null && self.gameObject.activeInHierarchy)
			{
				self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
			if (body != null && body.gameObject.activeInHierarchy && (self == null || !ReferenceEquals(body.gameObject, self.gameObject)))
			{
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>All colliders (triggers included) along the ray, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in LiveColliders())
			{
				float t = c.GetShape().Raycast(ray.origin, ray.direction);
				if (t >= 0f && t <= distance)
				{
					hits.Add(new RaycastHit(c, ray.GetPoint(t), t));
				}
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits.ToArray();
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			return RaycastAll(ray, float.PositiveInfinity);
		}

		/// <summary>The nearest collider along the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			RaycastHit[] hits = RaycastAll(ray, distance);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity);
		}

		public static bool Raycast(Ray ray)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, float.PositiveInfinity);
		}

		/// <summary>Colliders (triggers included) touching the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			Shape sphere = new Shape();
			sphere.Center = position;
			sphere.Radius = radius;
			List<Collider> result = new List<Collider>();
			foreach (Collider c in LiveColliders())
			{
				if (Shape.Overlap(sphere, c.GetShape(), Vector3.zero))
				{
					result.Add(c);
				}
			}
			return result.ToArray();
		}
	}
}
