// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip, AnimationBlendMode and PlayMode (UnityEngine): clips are blank placeholders of a length; states advance in time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1,
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4,
	}

	/// <summary>A blank clip: a name, a length in seconds and a wrap mode.</summary>
	public class AnimationClip : Object
	{
		private float m_Length;
		private WrapMode m_WrapMode;

		public AnimationClip()
		{
		}

		public AnimationClip(string name, float length)
		{
			this.name = name;
			m_Length = length;
		}

		public float length { get { return m_Length; } set { m_Length = value; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
	}

	/// <summary>
	/// The playback state of one clip in an Animation. While enabled, its time advances each frame.
	/// As in Unity, time is not wrapped: with Loop, PingPong and ClampForever it keeps growing
	/// (normalizedTime passes 1); with Once (or Default) the state stops at the end and rewinds.
	/// </summary>
	public class AnimationState
	{
		private AnimationClip m_Clip;
		private string m_Name;
		private bool m_Enabled;
		private float m_Weight = 1f;
		private WrapMode m_WrapMode;
		private float m_Time;
		private float m_Speed = 1f;
		private int m_Layer;
		private AnimationBlendMode m_BlendMode;

		internal AnimationState(AnimationClip clip, string name)
		{
			m_Clip = clip;
			m_Name = name;
			m_WrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		public AnimationClip clip { get { return m_Clip; } }
		public string name { get { return m_Name; } }
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public float weight { get { return m_Weight; } set { m_Weight = value; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
		public float time { get { return m_Time; } set { m_Time = value; } }
		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		public AnimationBlendMode blendMode { get { return m_BlendMode; } set { m_BlendMode = value; } }
		public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }

		/// <summary>time / length.</summary>
		public float normalizedTime
		{
			get { return length > 0f ? m_Time / length : 0f; }
			set { m_Time = value * length; }
		}

		/// <summary>Moves an enabled state on by dt (fallback: the Animation's wrap mode for Default).</summary>
		internal void Advance(float dt, WrapMode fallback)
		{
			if (!m_Enabled)
			{
				return;
			}
			m_Time += dt * m_Speed;
			WrapMode mode = m_WrapMode == WrapMode.Default ? fallback : m_WrapMode;
			if ((mode == WrapMode.Default || mode == WrapMode.Once) && m_Time >= length)
			{
				m_Enabled = false;
				m_Time = 0f;
			}
		}
	}

	/// <summary>Legacy animation player: named states over blank clips; enumerating it gives the states.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		private AnimationClip m_Clip;
		private bool m_PlayAutomatically = true;
		private WrapMode m_WrapMode;
		private List<AnimationState> m_States = new List<AnimationState>();

		/// <summary>The default clip, played by Play().</summary>
		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
		/// <summary>Used by states whose own wrap mode is Default.</summary>
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

		/// <summary>The state of that name, or null.</summary>
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState state in m_States)
				{
					if (state.name == name)
					{
						return state;
					}
				}
				return null;
			}
		}

		/// <summary>True while any state plays.</summary>
		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in m_States)
				{
					if (state.enabled)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		/// <summary>Plays the default clip (adding its state if needed).</summary>
		public bool Play()
		{
			if (m_Clip == null)
			{
				return false;
			}
			if (this[m_Clip.name] == null)
			{
				AddClip(m_Clip, m_Clip.name);
			}
			return Play(m_Clip.name, PlayMode.StopSameLayer);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		/// <summary>Enables the named state, stopping the others on its layer (or all of them).</summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState target = this[animation];
			if (target == null)
			{
				return false;
			}
			foreach (AnimationState state in m_States)
			{
				if (state != target && (mode == PlayMode.StopAll || state.layer == target.layer))
				{
					state.enabled = false;
					state.time = 0f;
				}
			}
			target.enabled = true;
			target.weight = 1f;
			return true;
		}

		/// <summary>Stops and rewinds every state.</summary>
		public void Stop()
		{
			foreach (AnimationState state in m_States)
			{
				state.enabled = false;
				state.time = 0f;
			}
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				state.enabled = false;
				state.time = 0f;
			}
		}

		/// <summary>Adds (or replaces) the state newName for the clip.</summary>
		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			m_States.Add(new AnimationState(clip, newName));
		}

		public void RemoveClip(string clipName)
		{
			m_States.RemoveAll(state => state.name == clipName);
		}

		public IEnumerator GetEnumerator()
		{
			return m_States.ToArray().GetEnumerator();
		}

		/// <summary>Plays the default clip when the component comes alive, if playAutomatically.</summary>
		internal override void OnEngineAwake()
		{
			if (m_PlayAutomatically && m_Clip != null)
			{
				Play();
			}
		}

		/// <summary>Advances the playing states of every enabled Animation on an active object.</summary>
		internal static void Advance(float dt)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Animation)))
			{
				Animation anim = (Animation)o;
				if (anim.enabled)
				{
					foreach (AnimationState state in anim.m_States)
					{
						state.Advance(dt, anim.m_WrapMode);
					}
				}
			}
		}
	}
}
