// Stand-in for Unity's AudioSource, AudioClip and AudioListener (UnityEngine): no sound is made; play state and settings are kept.
namespace UnityEngine
{
	/// <summary>A blank sound clip: a name and a length in seconds.</summary>
	public class AudioClip : Object
	{
		private float m_Length;

		public AudioClip()
		{
		}

		public AudioClip(string name, float length)
		{
			this.name = name;
			m_Length = length;
		}

		public float length { get { return m_Length; } set { m_Length = value; } }
	}

	/// <summary>
	/// Plays silently. isPlaying holds from Play until Stop, or, for a clip with a length that does not
	/// loop, until that length of game time has passed.
	/// </summary>
	public class AudioSource : Behaviour
	{
		private AudioClip m_Clip;
		private float m_Volume = 1f;
		private float m_Pitch = 1f;
		private bool m_Loop;
		private bool m_Mute;
		private float m_MaxDistance = 500f;
		private bool m_Playing;
		private bool m_Paused;
		private float m_Time;
		private float m_StartedAt;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }

		/// <summary>Seconds played of the clip.</summary>
		public float time
		{
			get { return m_Playing && !m_Paused ? m_Time + Time.time - m_StartedAt : m_Time; }
			set { m_Time = value; m_StartedAt = Time.time; }
		}

		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Paused)
				{
					return false;
				}
				if (!m_Loop && m_Clip != null && m_Clip.length > 0f && time >= m_Clip.length)
				{
					m_Playing = false;
					m_Time = 0f;
				}
				return m_Playing;
			}
		}

		public void Play()
		{
			if (!m_Paused)
			{
				m_Time = 0f;
			}
			m_Playing = true;
			m_Paused = false;
			m_StartedAt = Time.time;
		}

		public void Play(ulong delay)
		{
			Play();
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
			m_Time = 0f;
		}

		public void Pause()
		{
			if (m_Playing && !m_Paused)
			{
				m_Time = time;
				m_Paused = true;
			}
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}
	}

	/// <summary>The listener; its static volume and pause are kept.</summary>
	public class AudioListener : Behaviour
	{
		private static float s_Volume = 1f;
		private static bool s_Pause;

		public static float volume { get { return s_Volume; } set { s_Volume = value; } }
		public static bool pause { get { return s_Pause; } set { s_Pause = value; } }
	}
}
