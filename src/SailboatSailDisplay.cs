/*
 * Drives a sail HUD from the Boat found in the scene. Each frame it tints the vertices of an
 * optional background mesh to mark an angle range, and it mirrors and swaps the sail icon's UV
 * rectangle. Background colours are rewritten only when the range, quality or negate flag differ
 * from the previous call, and the sail UVs only when they differ from the icon's current ones.
 * Start caches the mesh vertices and a colour array of the same length, which UpdateBackground
 * relies on.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatSailDisplay")]
public class SailboatSailDisplay : MonoBehaviour
{
    [NullIsOK()]
    public MeshFilter Filter;
    public GUICtrlRotate Sail;
    public float Radius;

    public Rect UVFull = default(Rect);
    public Rect UVEmpty = default(Rect);

    private Boat m_Boat;
    private Mesh m_Mesh;
    private GUIRectC m_Sail;

    private Vector2 m_vUvStart;
    private Vector2 m_vUvEnd;

    private Vector3[] m_vVertices;
    private Color[] m_vColors;

    private float m_fPrevMin;
    private float m_fPrevMax;
    private float m_fPrevQuality;
    private bool m_bPrevNegate;

    public Mesh Mesh
    {
        get
        {
            if (m_Mesh == null && Filter != null)
            {
                // In the editor the shared mesh is edited directly, while a build uses
                // Filter.mesh, which gives an instance of its own.
                if (Application.isEditor)
                    m_Mesh = Filter.sharedMesh;
                else 
                    m_Mesh = Filter.mesh;
            }

            return m_Mesh;
        }
    }

    public GUIRectC SailRect
    {
        get
        {
            if (m_Sail == null && Sail)
            {
                m_Sail = Sail.GetComponent<GUIRectC>();
                
                if (m_Sail == null)
                    m_Sail = Sail.GetComponentInChildren<GUIRectC>();
            }

            return m_Sail;
        }
    }

    public void UpdateSail(float fForceOnSail)
    {
        // The full-sail rectangle is used when the absolute force exceeds the boat's
        // FullSailPercent.
        Rect uvRect = Mathf.Abs( fForceOnSail ) > m_Boat.FullSailPercent ? UVFull : UVEmpty;
        
        // Mirror for sides
        if (fForceOnSail < 0)
        {
            m_vUvStart.x = uvRect.xMin;
            m_vUvStart.y = uvRect.yMin;
            m_vUvEnd.x = uvRect.xMax;
            m_vUvEnd.y = uvRect.yMax;
        }
        else
        {
            // Positive force swaps xMin and xMax, which flips the icon horizontally.
            m_vUvStart.x = uvRect.xMax;
            m_vUvStart.y = uvRect.yMin;
            m_vUvEnd.x = uvRect.xMin;
            m_vUvEnd.y = uvRect.yMax;
        }

        Vector2 uvStart = SailRect.UvStart;
        Vector2 uvEnd = SailRect.UvEnd;

        // The icon's UVs are written and rebuilt only when they actually change.
        if ( uvEnd != m_vUvEnd || uvStart != m_vUvStart)
        {
            SailRect.UvStart = m_vUvStart;
            SailRect.UvEnd = m_vUvEnd;
            SailRect.UpdateUVs();
        }
    }

    public void UpdateBackground(float fMin, float fMax, float fQuality, bool bNegate)
    {
        // Uses exact comparison with the previous inputs; those start at zero, so a first call
        // with all zeros and false is skipped.
        if (m_fPrevMin == fMin && m_fPrevMax == fMax && m_fPrevQuality == fQuality && m_bPrevNegate == bNegate)
            return;

        m_fPrevMin = fMin;
        m_fPrevMax = fMax;
        m_fPrevQuality = fQuality;
        m_bPrevNegate = bNegate;

        // Range angles become horizontal positions on the circle of Radius. With Radius 10, fMin
        // -30 and fMax 30 give fSin0 = -5 and fSin1 = 5.
        float fSin0 = -GetX(fMax);
        float fSin1 = -GetX(fMin);

        // fQuality blends from a green tint at 0 to a red tint at 1, and alpha stays at 0.65.
        Color cLerp = new Color(1f, 0.25f, 0.25f, 0.65f) * fQuality
            + new Color(0.25f, 1f, 0.25f, 0.65f) * ( 1f - fQuality );
        Color cDefault = Color.gray;
        cDefault.a = 0.4f;

        // Negate swaps the colours, so the highlight falls on vertices outside the range instead.
        if (bNegate)
        {
            Color tmp = cLerp;
            cLerp = cDefault;
            cDefault = tmp;
        }

        for (int i = 0; i < m_vVertices.Length; i++)
        {
            Vector3 v = m_vVertices[i];

            // Only vertices strictly between the two x bounds take the highlight colour.
            if (v.x > fSin0 && v.x < fSin1)
                m_vColors[i] = cLerp;
            else
                m_vColors[i] = cDefault;
        }

        Mesh.colors = m_vColors;
    }

    void Start()
    {
        // The first Boat found is used, and Update reads from it every frame.
        m_Boat = (Boat)FindObjectOfType(typeof(Boat));
        // Without a filter there is no background to tint; the sail icon still follows the boat.
        if (Mesh == null)
            return;

        m_vVertices = Mesh.vertices;
        
        m_vColors = Mesh.colors;
        if (m_vColors == null || m_vColors.Length != m_vVertices.Length)
            m_vColors = new Color[m_vVertices.Length];
    }

    private void Update()
    {
        float fMin;
        float fMax;

        bool bNegate = m_Boat.GetRange(out fMin, out fMax);

        if (Mesh != null)
            UpdateBackground(-fMax, -fMin, 1f - m_Boat.CurrentAngleQuality, bNegate);
        UpdateSail(m_Boat.ForceOnSail);
    }

    private Vector3 GetPosition(float fAngle)
    {
        Vector3 vLeft = Vector3.down;
        Quaternion q = Quaternion.Euler(0, 0, fAngle);

        return q * vLeft * Radius;
    }

    private void PlaceArrow(Transform arrow, float fAngle)
    {
        Quaternion q = Quaternion.Euler(0, 0, fAngle);
        arrow.localPosition = q * Vector3.down * Radius;
        arrow.localRotation = q;
    }

    /// <summary>
    /// The sine of the angle scaled by Radius; 90 degrees returns Radius and 0 returns 0.
    /// </summary>
    private float GetX(float fAngle)
    {
        // Left is left
        return Mathf.Sin(fAngle * Mathf.Deg2Rad) * Radius;
    }
}
