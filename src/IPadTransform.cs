/*
 * Records the transform's local scale and world position, and on an iPad rescales the object and
 * moves it by an offset. OnAwake decides whether this happens in Awake or in Start.
 */
using UnityEngine;

[AddComponentMenu("Util/IPadTransform")]
public class IPadTransform : MonoBehaviour
{
    private Transform t;
    public bool OnAwake;
    public bool UseScaleFactor = true;
    public float ScaleFactor = 1f;
    public Vector3 Scale = Vector3.one;
    public Vector3 Translation = Vector3.zero;
    private Vector3 origScale = Vector3.one;
    private Vector3 origTranslation = Vector3.zero;

    private void Awake()
    {
        if (this.OnAwake)
        {
            this.t = base.transform;
            this.origScale = this.t.localScale;
            this.origTranslation = this.t.position;
            if (Platform.Device == Device.iPad)
            {
                this.Do();
            }
        }
    }

    private void Do()
    {
        // Sets Scale directly, or multiplies the recorded scale by ScaleFactor; a factor of 1.5 on
        // a scale of (2,2,2) gives (3,3,3). The new position is the recorded one plus Translation.
        if (!this.UseScaleFactor)
        {
            this.t.localScale = this.Scale;
        }
        else
        {
            this.t.localScale = this.ScaleFactor * this.origScale;
        }
        this.t.position = this.origTranslation + this.Translation;
    }

    public Data GetData()
    {
        // Reports the transform's current values, which after Do differ from the recorded
        // originals.
        return new Data { origPosition = base.transform.position, origScale = base.transform.localScale, transform = base.transform };
    }

    private void Start()
    {
        if (!this.OnAwake)
        {
            this.t = base.transform;
            this.origScale = this.t.localScale;
            this.origTranslation = this.t.position;
            if (Platform.Device == Device.iPad)
            {
                this.Do();
            }
        }
    }

    private void Undo()
    {
        // Puts back the scale and position recorded before Do.
        this.t.localScale = this.origScale;
        this.t.position = this.origTranslation;
    }

    public class Data
    {
        public Vector3 origScale;
        public Vector3 origPosition;
        public Transform transform;
    }
}
