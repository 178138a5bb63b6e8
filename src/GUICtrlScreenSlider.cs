using UnityEngine;
using System;

/// <summary>
/// Slider obsługiwany przez dotyk ekranu.
/// </summary>
/// <remarks>
/// <para>
/// Ktrl musi mieć zamontowany collider w postaci BoxCollider'a i znajdować się nad nim jakaś kontrolka graficzna, która będzie prezentować wartość liczbową reprezentowaną przez slider. Jeżeli kontrolka ma collider i opcja Item_checker jest wyłączona to przesunięcie na niej będzie obsługiwane przez slider. Jeżeli item_checker jest włączony to wszystkie kontrolki z colliderami spoza slidera muszą mieć ustawioną wartość layer na GUI.
/// </para>
/// <para>
/// Przez dotyk będzie aktualizowany pod warunkiem, że slider jest aktywny.
/// </para>
/// </remarks>
[AddComponentMenu("Scripts/GUI/GUICtrlScreenSlider")]
[RequireComponent(typeof(BoxCollider))]
public class GUICtrlScreenSlider : MonoBehaviour
{
    /// <summary>
    /// Listeners receive the slider itself and read Value from it; the event fires only when Value
    /// actually changed this frame.
    /// </summary>
    public delegate void SliderValueChanged(GUICtrlScreenSlider slider);
    private event SliderValueChanged m_ValueChanged;
    public event SliderValueChanged ValueChanged
    {
        add
        {
            m_ValueChanged += value;
        }
        remove
        {
            m_ValueChanged -= value;
        }
    }

    private PlatformInput.Cursor m_Touch;
    private Camera m_Camera;
    public float Sensetivity = 1.0f;
    public float Value = 1.0f;
    private BoxCollider m_Collider;

	// Use this for initialization
	void Start () 
    {
        // Clicks are hit-tested through the camera tagged GUICamera, falling back to the main
        // camera when no such object or camera exists.
        GameObject guiCamera = GameObject.FindGameObjectWithTag("GUICamera");
        if (guiCamera != null && guiCamera.camera != null)
            m_Camera = guiCamera.camera;
        else
            m_Camera = UnityEngine.Camera.mainCamera;

        // The drag is divided by the box height, so a box collider is required; any other collider
        // type throws at start.
        m_Collider = this.collider as BoxCollider;
        if (m_Collider == null)
            throw new Exception("Colliderem musi być box!");
	}
	
	// Update is called once per frame
	void Update () 
    {
        // The value from before this frame's drag is kept so the event can be raised only on a
        // real change.
        float prev = Value;
        m_Touch = PlatformInput.UpdateClickWithAssigns(m_Touch, m_Collider, m_Camera);

        if (m_Touch != null && m_Touch.ClickPhase == PlatformInput.ClickPhase.Move)
        {
            // The slider's up axis expressed in the parent's space; only the drag component along
            // it moves the value.
            Vector3 vDir = transform.parent.InverseTransformDirection(transform.up);
            Vector3 vMove = Sensetivity * m_Touch.DeltaPosition;
            // A drag equal to the collider height times Sensetivity moves the value by 1, e.g. a
            // 40-unit drag on a 200-unit box with sensitivity 1 adds 0.2.
            Value += Vector3.Dot(vDir, vMove) / m_Collider.size.y;
            // Value is always kept in 0..1, so a drag past either end stops at the limit.
            Value = Mathf.Clamp01(Value);
        }

        if (prev != Value && m_ValueChanged != null)
            m_ValueChanged(this);
	}
}
