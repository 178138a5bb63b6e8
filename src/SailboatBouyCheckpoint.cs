/*
 * A checkpoint trigger on a buoy. When a lap counter enters, it notifies the counter, and when the
 * entering rigidbody carries a Boat or Plane, it notifies the current level. While enabled and not
 * DontPulse, a coroutine pulses the mesh's vertex colours between two colours; disabling stops it
 * and restores NonPulseColor. The mesh filter and renderer are found lazily and cached, and the
 * colour array is built once and reused for every write.
 */
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/Levels/SailboatBouyCheckpoint")]
public class SailboatBouyCheckpoint : MonoBehaviour
{	
    public bool DontPulse = false;
    public float PulseSpeed;
    public Color PulseColor0;
    public Color PulseColor1;
    public Color NonPulseColor;

	protected float m_fPulse;
    protected Color[] m_aColors;
	protected PlatformMeshRenderer m_Renderer;
    protected MeshFilter m_Filter;

    public ManagedSound Audio
    {
        get
        {
            // When several sounds are attached, a random one is picked each time the property is
            // read.
            ManagedSound[] sounds = GetComponents<ManagedSound>();

            if (sounds.Length == 0)
                return GetComponent<ManagedSound>();

            int i = UnityEngine.Random.Range(0, sounds.Length);
            return sounds[i];
        }
    }

    public SailboatBouy Bouy
    {
        get
        {
            // Checks the parent and then the grandparent, which covers a checkpoint placed
            // directly under the buoy or inside the copy made by SailboatBouy.Init.
            SailboatBouy parent = transform.parent.GetComponent<SailboatBouy>();
            if (parent == null)
                parent = transform.parent.parent.GetComponent<SailboatBouy>();

            return parent;
        }
    }

    public MeshFilter MeshFilter
    {
        get
        {
            if (m_Filter == null)
            {
                m_Filter = GetComponent<MeshFilter>();
                // Falls back to a mesh filter on a child object.
                if (m_Filter == null)
                    m_Filter = transform.GetComponentInChildren<MeshFilter>();
            }

            return m_Filter;
        }
    }

    public PlatformMeshRenderer MeshRenderer
    {
        get
        {
            if ( m_Renderer == null )
            {
                MeshFilter filter = MeshFilter;
                if (filter != null)
                {
                    // The renderer is taken from the object that holds the mesh filter, which may
                    // be a child.
                    m_Renderer = filter.GetComponent<PlatformMeshRenderer>();
                }
            }

            return m_Renderer;
        }
    }
    
    public bool IsVisible
    {
        get
        {
            PlatformMeshRenderer renderer = MeshRenderer;
            if ( renderer != null )
            {
                return renderer.isVisible;
            }

            // A checkpoint without a renderer counts as visible.
            return true;
        }
    }

    public void Init()
    {
        if (!DontPulse)
            SetColor( NonPulseColor );
    }

    public virtual void Free()
    {
        GameObject[] children = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            children[i] = transform.GetChild(i).gameObject;
        }
        for (int i = 0; i < children.Length; i++)
        {
            Destroy( children[i] );
        }
    }

    protected virtual void OnEnable()
    {
        if (!DontPulse)
			StartCoroutine( "GetPulseCoroutine" );

        SailboatBouy parent = Bouy;
        // Lets the owning buoy react each time one of its checkpoints becomes active.
        if (parent != null)
            parent.OnCheckpointEnabled();
    }

    protected virtual void OnDisable()
    {
        if (!DontPulse)
        {
            StopCoroutine("GetPulseCoroutine");
            SetColor( NonPulseColor );
        }
    }
    
    protected virtual void OnTriggerEnter(Collider collider)
    {
        Rigidbody r = collider.attachedRigidbody;
        SailboatLapCounter counter = collider.GetComponent<SailboatLapCounter>();

        if (counter != null)
        {
            counter.OnCheckPoint(this);
        }

        // Only a collider with an attached rigidbody can be a boat or a plane.
        if (r != null && (r.GetComponent<Boat>() || r.GetComponent<Plane>()))
            SailboatLevel.Current.OnCheckpoint (this);
    }

    /// <summary>
    /// Advances the pulse once per frame until the component is disabled.
    /// </summary>
    protected IEnumerator GetPulseCoroutine()
	{
        m_fPulse = 0f;
        while ( enabled )
		{
			m_fPulse = Pulse( m_fPulse );
			yield return null;
		}
	}
	/// <summary>
	/// The sign of fPulse holds the phase: values of zero or more ramp from PulseColor0 toward
	/// PulseColor1, and negative values ramp back. With a step of 0.3 from 0.9, the lerp is 0.9 and
	/// the value 1.2 wraps to -0.2; on the next frame the lerp is 0.8 and the value becomes -0.5.
	/// </summary>
	protected float Pulse(float fPulse)
	{
		float fLerp = 0;
		if (fPulse >= 0)
		{
			fLerp = fPulse;
			fPulse += Time.deltaTime * PulseSpeed; 
			if (fPulse > 1f)
			{
				fPulse = -fPulse + 1f;
			}
		}
		else
		{
			fLerp = 1f + fPulse;
			fPulse -= Time.deltaTime * PulseSpeed;
			if (fPulse < -1f)
			{
				// Below -1 the value flips to positive, so -1.1 becomes 0.1 and the forward ramp
				// starts again.
				fPulse = -fPulse - 1f;
			}
		}
		SetColor(Color.Lerp(PulseColor0, PulseColor1, fLerp));

        return fPulse;
	}

    protected void SetColor(Color color)
    {
        var filter = MeshFilter;
        if (filter != null)
        {
            // filter.mesh gives this object its own mesh instance, so the colour changes do not
            // reach other objects that share the mesh.
            Mesh mesh = filter.mesh;

            if (m_aColors == null)
            {
                m_aColors = mesh.colors;
                // If the mesh has no colours, a new array sized to the vertex count is used, and
                // that array is kept for all later calls.
                if (m_aColors == null || m_aColors.Length == 0)
                    m_aColors = new Color[mesh.vertexCount];
            }

            for (int i = 0; i < m_aColors.Length; i++)
                m_aColors[i] = color;

            mesh.colors = m_aColors;
        }
    }
}
