using UnityEngine;

/// <summary>
/// Kontrolka do powiększania obrazu
/// </summary>
/// <remarks>
/// Jeżeli kamera jest null, jest wskazywany jest collider i kontrolka nie jest umieszczona w warstwie GUI wtedy kontrolka nie będzie działać.
/// </remarks>
public class GUICtrlZoomer : MonoBehaviour 
{
    /// <summary>
    /// prevZoom is the zoom before the change; the new zoom is read from the zoomer itself.
    /// </summary>
    public delegate void ZoomChangedDelegate(GUICtrlZoomer zoomer, float prevZoom);

    private event ZoomChangedDelegate zoomChanged;
    public event ZoomChangedDelegate ZoomChanged
    {
        add { zoomChanged += value; }
        remove { zoomChanged -= value; }
    }

    /// <summary>
    /// Collider za pomocą którego liczone jest to czy kursor klikał na kontrolkę. Jeżeli nie jest zadeklarowany to używana jest warstwa kursora
    /// </summary>
    [NullIsOK]
    public Collider Collider;
    /// <summary>
    /// Kamera która wyprowadza kliki. Jeżeli nie jest zadeklarowany to używana jest warstwa kursora
    /// </summary>
    [NullIsOK]
	public Camera Camera;
    /// <summary>
    /// Przybliżenie kamery
    /// </summary>
	public float Sensetivity = 1.0f;
    /// <summary>
    /// Aktualna odległość to jaka jest
    /// </summary>
	public float Zoom = 1.0f;
	
	private PlatformInput.Cursor finger1;
	private PlatformInput.Cursor finger2;
	
    private void Update()
    {
		// With fewer than two active clicks a pinch cannot continue, so both tracked cursors are
		// released before being updated again.
		if(PlatformInput.ClickCount < 2)
		{
			PlatformInput.Dispose(ref finger1);
			PlatformInput.Dispose(ref finger2);
		}
		
		// The collider and camera are used only when both are set; otherwise the cursors are
		// tracked without a collider check.
		if(Camera != null && Collider != null)
        {
			finger1 = PlatformInput.UpdateClickWithAssigns(finger1, Collider, Camera);
			finger2 = PlatformInput.UpdateClickWithAssigns(finger2, Collider, Camera);
		}
        else
        {
            finger1 = PlatformInput.UpdateClickWithAssigns(finger1);
            finger2 = PlatformInput.UpdateClickWithAssigns(finger2);
		}
		
		// zoom zadawany przez dwa cursory
		if(finger1 != null && finger2 != null)
		{
			// Distances use normalized positions, so the zoom step does not depend on screen
			// resolution.
			float previousDistance = Vector2.Distance(finger1.NormalizedPrevPosition, finger2.NormalizedPrevPosition);
            float currentDistance = Vector2.Distance(finger1.NormalizedPosition, finger2.NormalizedPosition);
			// adjust zoom here!
            float prev = Zoom;

            // Spreading the fingers lowers Zoom and pinching raises it; e.g. a distance growing
            // from 0.3 to 0.4 at sensitivity 1 lowers Zoom by 0.1. The result always stays in
            // 0..1.
            Zoom = Mathf.Clamp01(Zoom - (currentDistance-previousDistance)*Sensetivity);

            if (prev != Zoom)
                OnZoomChanged(prev);
		}
        // zoom kończony
		else
		{
			// Once either finger is lost, both are released so the next pinch starts from a fresh
			// pair.
			PlatformInput.Dispose(ref finger1);
			PlatformInput.Dispose(ref finger2);
		}
    }

    private void OnZoomChanged(float prevZoom)
    {
        if (zoomChanged != null)
            zoomChanged(this, prevZoom);
    }
}
