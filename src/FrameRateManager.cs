/*
 * Sets the target frame rate on Awake and shows a frames-per-second figure on screen, counting
 * frames over half-second windows of real time.
 */
using UnityEngine;

[AddComponentMenu("Util/FrameRateManager")]
public class FrameRateManager : MonoBehaviour
{
    public int _FPS = 60;
    public TextMesh _Display;
    private double updateInterval = 0.5;
    private float lastInterval;
    private float frames;
    private float fps;
    private double oldTime;
    private double deltaTime;
    private double curTime;

    private void Awake()
    {
        Application.targetFrameRate = this._FPS;
    }

    private void OnGUI()
    {
        GUI.Label(new Rect(0f, 0f, 100f, 32f), this.fps.ToString());
    }

    private void Update()
    {
        this.frames += 1f;
        float realtimeSinceStartup = Time.realtimeSinceStartup;
        // When more than 0.5 s of real time has passed, fps becomes the frames counted divided by
        // the time elapsed, so 30 frames over 0.5 s gives 60.
        if (realtimeSinceStartup > (this.lastInterval + this.updateInterval))
        {
            this.fps = this.frames / (realtimeSinceStartup - this.lastInterval);
            this.frames = 0f;
            this.lastInterval = realtimeSinceStartup;
        }
    }
}
