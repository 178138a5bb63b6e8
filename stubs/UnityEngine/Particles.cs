// Stand-in for Unity's legacy ParticleEmitter (UnityEngine): nothing is drawn; settings and the count of emitted particles are kept.
namespace UnityEngine
{
	/// <summary>Legacy particle emitter. Emit only counts the particles; they never die.</summary>
	public class ParticleEmitter : Component
	{
		private bool m_Emit = true;
		private float m_MinSize = 0.1f;
		private float m_MaxSize = 0.1f;
		private float m_MinEnergy = 3f;
		private float m_MaxEnergy = 3f;
		private float m_MinEmission = 50f;
		private float m_MaxEmission = 50f;
		private Vector3 m_WorldVelocity;
		private int m_ParticleCount;

		public bool emit { get { return m_Emit; } set { m_Emit = value; } }
		public float minSize { get { return m_MinSize; } set { m_MinSize = value; } }
		public float maxSize { get { return m_MaxSize; } set { m_MaxSize = value; } }
		public float minEnergy { get { return m_MinEnergy; } set { m_MinEnergy = value; } }
		public float maxEnergy { get { return m_MaxEnergy; } set { m_MaxEnergy = value; } }
		public float minEmission { get { return m_MinEmission; } set { m_MinEmission = value; } }
		public float maxEmission { get { return m_MaxEmission; } set { m_MaxEmission = value; } }
		public Vector3 worldVelocity { get { return m_WorldVelocity; } set { m_WorldVelocity = value; } }
		/// <summary>Particles emitted since the last ClearParticles.</summary>
		public int particleCount { get { return m_ParticleCount; } }

		/// <summary>Emits the mean of minEmission and maxEmission.</summary>
		public void Emit()
		{
			m_ParticleCount += Mathf.RoundToInt((m_MinEmission + m_MaxEmission) * 0.5f);
		}

		public void Emit(int count)
		{
			m_ParticleCount += count;
		}

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity)
		{
			m_ParticleCount++;
		}

		public void ClearParticles()
		{
			m_ParticleCount = 0;
		}
	}
}
