/*
 * Sets up a buoy in a sailing level. On Awake it either instantiates Prefab as a child and finds
 * the "#Mesh" child and checkpoint inside that copy, or, without a prefab, looks for them among
 * its own children. Level finds the SailboatLevel on the parent transform and caches it. Init and
 * Clean can also be run from the context menu to build or strip the instance in the editor.
 * OnDrawGizmos previews the prefab's checkpoint volumes without instantiating it, and
 * OnCheckpointEnabled is an empty hook that checkpoints call when they become enabled.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/Levels/SailboatBouy")]
public class SailboatBouy : MonoBehaviour
{	
    public GameObject Prefab;
    public bool DontDrawGizmos = false;
    protected Transform m_Mesh;
	protected Transform m_Instantized;
    protected SailboatLevel m_Parent;
    protected SailboatBouyCheckpoint m_Checkpoint;

    public SailboatLevel Level
    {
        get
        {
            // Looked up once and cached; this needs the buoy to have a parent transform.
            if (m_Parent == null)
                m_Parent = transform.parent.GetComponent<SailboatLevel>();
            return m_Parent;
        }
    }

    public Transform Mesh { get { return m_Mesh; } }
    public SailboatBouyCheckpoint Checkpoint { get { return m_Checkpoint; } }

    [ContextMenu("Init")]
    public virtual void Init()
    {
        GameObject go = (GameObject)Instantiate(Prefab, transform.position, transform.rotation);
		m_Instantized = go.transform;
        m_Instantized.parent = transform;
        // FindChild searches only the direct children of the instance, so "#Mesh" must sit at its
        // top level.
        m_Mesh = m_Instantized.FindChild("#Mesh");
        m_Checkpoint = m_Instantized.GetComponentInChildren<SailboatBouyCheckpoint>();
    }

    [ContextMenu("Clean")]
    public virtual void Clean()
    {
		// Child 0 is destroyed repeatedly because DestroyImmediate removes it at once and shifts
		// the others down; this also removes the instance created by Init.
		while (transform.childCount > 0)
            DestroyImmediate(transform.GetChild(0).gameObject);
    }
    
    public virtual void OnCheckpointEnabled()
    {
    }

    public void Awake()
    {
        if (Prefab != null)
        {
            Init();
        }
        else
        {
            m_Mesh = transform.FindChild("#Mesh");
            m_Checkpoint = transform.GetComponentInChildren<SailboatBouyCheckpoint>();
        }
    }
    
    public virtual void OnDrawGizmos()
    {
        if (DontDrawGizmos) return;
        if (Prefab == null) return;

        Transform cps = Prefab.transform;

        // When the prefab has children, each one is drawn: a checkpoint's box is scaled and
        // rotated into this buoy's space, and a child without a checkpoint is drawn as a unit
        // sphere.
        if (cps.childCount != 0)
        {
            for (int i = 0; i < cps.childCount; i++)
            {
                Transform cp = cps.GetChild(i);
                SailboatBouyCheckpoint cpscript = cp.GetComponent<SailboatBouyCheckpoint>();
                if (cpscript != null)
                {
                    BoxCollider box = (BoxCollider)cpscript.collider;
                    Vector3 scale = cp.localScale;
                    Vector3 size = Vector3.Scale(box.size, scale);
                    // The child's local rotation is applied to the scaled size, and the result is
                    // then turned into world direction.
                    size = transform.TransformDirection(cp.localRotation * size);
                    
                    Gizmos.DrawWireCube(transform.TransformPoint(cp.localPosition), size);
                }
                else
                {
                    Gizmos.DrawWireSphere(transform.TransformPoint(cp.localPosition), 1f);
                }
            }
        }
        else
        {
            // Without children, the prefab's own collider is drawn, scaled by this buoy's world
            // scale times the prefab's root scale.
            Vector3 v = Vector3.Scale(transform.lossyScale, cps.localScale);

            if (Prefab.collider is SphereCollider)
            {
                SphereCollider collider = (SphereCollider)Prefab.collider;
                // A sphere uses the largest axis; scale (1, 2, 3) with radius 0.5 gives a radius
                // of 1.5.
                float fScale = Mathf.Max(v.x, Mathf.Max(v.y, v.z));
                Gizmos.DrawWireSphere(transform.position, collider.radius * fScale);
            }
            else if (Prefab.collider is BoxCollider)
            {
                BoxCollider collider = (BoxCollider)Prefab.collider;
                Gizmos.DrawWireCube(transform.position, Vector3.Scale(v, collider.size));
            }
            else
                Gizmos.DrawWireSphere(transform.position, 1f);
        }
    }

    IEnumerable EnumerateCheckpoints(Transform parent)
    {
        if (parent == null) yield break;
        for (int i = 0; i < parent.childCount; i++)
        {
            SailboatBouyCheckpoint checkpoint = parent.GetChild(i).GetComponent<SailboatBouyCheckpoint>();
            if (checkpoint != null)
                yield return checkpoint;
        }
    }
}
