using UnityEngine;

public class SurfaceWave : MonoBehaviour
{
    public float WavingRatio = 0.01f;
    public float Amplitude = 0.3f;
    private float ratio;

    private Vector3 initialPosition = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        initialPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // The phase grows per frame, not per second, so bob speed depends on frame rate.
        ratio += WavingRatio;
        Vector3 curr = initialPosition;
        curr.y += Mathf.Sin(ratio)*Amplitude;
        transform.position = curr;
    }
}
