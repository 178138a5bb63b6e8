// Stand-in for Unity's AnimationCurve, Keyframe and WrapMode (UnityEngine): Hermite curves through keys.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>How an animation (or curve) goes on past its end.</summary>
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	/// <summary>One key of a curve: a value at a time, with the slopes into and out of it.</summary>
	public struct Keyframe
	{
		private float m_fTime;
		private float m_fValue;
		private float m_fInTangent;
		private float m_fOutTangent;

		public Keyframe(float time, float value)
		{
			m_fTime = time;
			m_fValue = value;
			m_fInTangent = 0f;
			m_fOutTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			m_fTime = time;
			m_fValue = value;
			m_fInTangent = inTangent;
			m_fOutTangent = outTangent;
		}

		public float time { get { return m_fTime; } set { m_fTime = value; } }
		public float value { get { return m_fValue; } set { m_fValue = value; } }
		public float inTangent { get { return m_fInTangent; } set { m_fInTangent = value; } }
		public float outTangent { get { return m_fOutTangent; } set { m_fOutTangent = value; } }
	}

	/// <summary>
	/// A curve through keys sorted by time, cubic Hermite between keys, held at the end values
	/// outside them. Keys added with AddKey(time, value) get smooth tangents: the slope between
	/// their neighbours (one-sided at the ends), kept up to date as keys come and go.
	/// </summary>
	public class AnimationCurve
	{
		private List<Keyframe> m_Keys = new List<Keyframe>();
		private List<bool> m_Smooth = new List<bool>();

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		/// <summary>A copy of the keys; setting replaces them all, sorted by time, tangents as given.</summary>
		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				m_Keys.Clear();
				m_Smooth.Clear();
				if (value == null)
					return;
				foreach (Keyframe key in value)
					Insert(key, false);
			}
		}

		public int length { get { return m_Keys.Count; } }

		public Keyframe this[int index] { get { return m_Keys[index]; } }

		/// <summary>Adds a key with smooth tangents; returns its index, or -1 if a key is already at that time.</summary>
		public int AddKey(float time, float value)
		{
			int nIndex = Insert(new Keyframe(time, value), true);
			SmoothTangents();
			return nIndex;
		}

		/// <summary>Adds the key as given; returns its index, or -1 if a key is already at that time.</summary>
		public int AddKey(Keyframe key)
		{
			int nIndex = Insert(key, false);
			SmoothTangents();
			return nIndex;
		}

		public void RemoveKey(int index)
		{
			m_Keys.RemoveAt(index);
			m_Smooth.RemoveAt(index);
			SmoothTangents();
		}

		private int Insert(Keyframe key, bool bSmooth)
		{
			int nIndex = 0;
			while (nIndex < m_Keys.Count && m_Keys[nIndex].time < key.time)
				++nIndex;
			if (nIndex < m_Keys.Count && m_Keys[nIndex].time == key.time)
				return -1;
			m_Keys.Insert(nIndex, key);
			m_Smooth.Insert(nIndex, bSmooth);
			return nIndex;
		}

		/// <summary>Sets the tangents of the smooth keys from their neighbours.</summary>
		private void SmoothTangents()
		{
			int n = m_Keys.Count;
			for (int i = 0; i < n; ++i)
			{
				if (!m_Smooth[i])
					continue;
				Keyframe prev = m_Keys[i > 0 ? i - 1 : i];
				Keyframe next = m_Keys[i < n - 1 ? i + 1 : i];
				float fSlope = next.time > prev.time ? (next.value - prev.value) / (next.time - prev.time) : 0f;
				Keyframe key = m_Keys[i];
				key.inTangent = fSlope;
				key.outTangent = fSlope;
				m_Keys[i] = key;
			}
		}

		/// <summary>The curve's value at time; 0 without keys, the end key's value outside the keys.</summary>
		public float Evaluate(float time)
		{
			int n = m_Keys.Count;
			if (n == 0)
				return 0f;
			if (time <= m_Keys[0].time)
				return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time)
				return m_Keys[n - 1].value;
			int i = 1;
			while (m_Keys[i].time < time)
				++i;
			Keyframe k0 = m_Keys[i - 1];
			Keyframe k1 = m_Keys[i];
			float dt = k1.time - k0.time;
			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value
				+ (s3 - 2f * s2 + s) * k0.outTangent * dt
				+ (-2f * s3 + 3f * s2) * k1.value
				+ (s3 - s2) * k1.inTangent * dt;
		}
	}
}
