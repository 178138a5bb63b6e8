/*
 * Drives a scrollable Target from pointer input. Each Update takes a cursor from PlatformInput,
 * limited to Collider, Camera and an optional screen rectangle, and runs a four-state machine
 * (Steady, Pressed, Manual, Auto) whose virtual hooks let subclasses change CurrentScroll. It then
 * places Target CurrentScroll units from a start position, along Target's own up axis in parent
 * space. Awake computes the start position and the pixel scan rectangle, and Start then finds the
 * camera and collider and calls InitScroll, which needs that start position. A ManagedSound on the
 * same object is played while the scroll value changes.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[AddComponentMenu("Util/Kinetic scroll base")]
public class KineticScrollBase : MonoBehaviour
{
    public delegate void ScrollChangedDelegate(KineticScrollBase scroll, float prevScroll);

    public float Sensetivity;

    public float ReturnSpeed;

    public Transform Target;

    [NullIsOK]
    public Collider Collider;

    public Rect ScreenScanRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

    /// <summary>
    /// UpdateScroll compares this against a squared distance, so 0.1 means Target moves only when
    /// it is more than about 0.32 units off.
    /// </summary>
    public float ScrollingDelta = 0.1f;

    public bool SoundOnlyIfScrolling;

    [NullIsOK]
    public Camera Camera;

    /// <summary>
    /// Writing this field directly skips ScrollChanged and the sound flag that the CurrentScroll
    /// setter raises.
    /// </summary>
    public float m_fCurrentScroll;

    protected State m_State;

    protected Vector3 m_StartPosition;

    protected Vector2 m_StartScreenPosition;

    /// <summary>
    /// CurrentScroll as it stood at the end of the last UpdateScroll; subclasses add per-frame
    /// deltas to it.
    /// </summary>
    protected float m_fPrevScroll;

    protected State m_PrevState;

    protected ManagedSound m_Sound;

    protected bool m_bPlaySound;

    private PlatformInput.Cursor m_Touch;

    private Vector3 m_InverseParentDirection = Vector3.one;

    private Rect m_ScreenScanRect;

    private bool m_bUseScreenRect;

    public event ScrollChangedDelegate ScrollChanged;

    /// <summary>
    /// Setting the same value does nothing; any real change is told to ScrollChanged with the
    /// previous value and flags the scroll sound for this frame.
    /// </summary>
    public float CurrentScroll
    {
        get { return m_fCurrentScroll; }
        set
        {
            if (m_fCurrentScroll == value)
            {
                return;
            }
            if (ScrollChanged != null)
            {
                float fPrevScroll = m_fCurrentScroll;
                m_fCurrentScroll = value;
                // Handlers read the new value through CurrentScroll and the old one through
                // fPrevScroll.
                ScrollChanged(this, fPrevScroll);
            }
            else
            {
                m_fCurrentScroll = value;
            }
            m_bPlaySound = true;
        }
    }

    public bool IsPressed
    {
        get { return m_State == State.Pressed || m_State == State.Manual; }
    }

    protected Vector3 InverseParentDirection
    {
        get { return m_InverseParentDirection; }
    }
    
    public void InitScroll(Camera camera)
    {
        // Target's up axis expressed in its parent's space, pointing the same way as the
        // localRotation-based axis used in Init. Target must have a parent.
        m_InverseParentDirection = Target.parent.InverseTransformDirection(Target.up);
        // Screen point of the scroll-zero position, which subclasses use to measure how far a
        // press has moved.
        m_StartScreenPosition = camera.WorldToScreenPoint(Target.parent.TransformPoint(m_StartPosition));

    }

    public void UpdateScroll(PlatformInput.Cursor touch)
    {
        // Cleared each frame; only a real change of CurrentScroll during this call sets it again,
        // and Update reads it for sound.
        m_bPlaySound = false;
        switch (m_State)
        {
            case State.Steady:
                OnSteady();
                // A new touch only switches the state here; OnPressed first runs on the next
                // frame.
                if (touch != null)
                {
                    m_State = State.Pressed;
                }
                break;
            case State.Pressed:
                if (touch != null)
                {
                    OnPressed(touch);
                    if (touch.ClickPhase == PlatformInput.ClickPhase.MOVE)
                    {
                        m_State = State.Manual;
                    }
                    else if (touch.ClickPhase == PlatformInput.ClickPhase.END)
                    {
                        m_State = IsExeeded ? State.Auto : State.Steady;
                    }
                }
                else
                {
                    // Losing the touch while pressed is treated as a release.
                    m_State = IsExeeded ? State.Auto : State.Steady;
                }
                break;
            case State.Manual:
                if (touch != null)
                {
                    if (touch.ClickPhase == PlatformInput.ClickPhase.END)
                    {
                        // On release the Auto hook runs in the same frame, so coasting starts
                        // without a one-frame gap; losing the touch instead switches to Auto
                        // without calling it.
                        EvTouchUp(touch);
                        m_State = State.Auto;
                        OnAuto();
                    }
                    else
                    {
                        OnManual(touch);
                    }
                }
                else
                {
                    m_State = State.Auto;
                }
                break;
            case State.Auto:
                OnAuto();
                if (touch != null)
                {
                    m_State = State.Pressed;
                }
                break;
        }
        Vector3 currentPosition = Target.localPosition;
        Vector3 targetPosition = m_StartPosition + CurrentScroll * InverseParentDirection;

        if (Vector3.SqrMagnitude(targetPosition - currentPosition) > ScrollingDelta)
        {
            Target.localPosition = targetPosition;
        }

        if (Input.GetKey(KeyCode.UpArrow) && CurrentScroll < 130)
            CurrentScroll++;
        if (Input.GetKey(KeyCode.DownArrow) && CurrentScroll > 0)
            CurrentScroll--;
               
        // Saved after every change, including the arrow keys, so the next frame's hooks measure
        // from this value.
        m_fPrevScroll = CurrentScroll;
        m_PrevState = m_State;
    }

    public void Awake()
    {
        Init();
    }

    public void Start()
    {
        // poszukaj kamery 
        if (!Camera)
        {
            GameObject guiCamera = GameObject.FindGameObjectWithTag("GUICamera");
            if ((guiCamera != null) && (guiCamera.camera != null))
            {
                Camera = guiCamera.camera;
            }
            if (!Camera)
            {
                Camera = Camera.mainCamera;
            }
        }
        // sprawdź kolider
        if (!Collider)
        {
            Collider = Target.collider;
            if (!Collider)
            {
                throw new NullReferenceException("Nie ma collidera dla scrolla!");
            }
        }
        InitScroll(Camera);
    }

    private void OnDisable()
    {
        PlatformInput.Dispose(ref m_Touch);
    }

    public void Update()
    {
        m_Touch = PlatformInput.UpdateClickWithAssigns(m_Touch, Collider, Camera);
        if ((m_Touch != null) && m_bUseScreenRect)
        {
            // A touch outside the scan rectangle is dropped before the state machine sees it, so
            // it counts as no touch.
            if (!m_ScreenScanRect.Contains(m_Touch.Position))
            {
                PlatformInput.Dispose(ref m_Touch);
            }
        }
        UpdateScroll(m_Touch);
        // overal sound state machine
        if (m_bPlaySound)
        {
            if (m_Sound != null)
            {
                if (!m_Sound.isPlaying)
                {
                    m_Sound.Play();
                }
            }
        }
        else if (SoundOnlyIfScrolling)
        {
            if (m_Sound != null)
            {
                if (m_Sound.isPlaying)
                {
                    m_Sound.Stop();
                }
            }
        }
    }

    public void Reset()
    {
        ReturnSpeed = Sensetivity;
        enabled = false;
    }

    protected virtual void EvTouchUp(PlatformInput.Cursor touch)
    {
    }

    protected virtual void OnSteady()
    {
    }

    protected virtual void OnAuto()
    {
    }

    protected virtual void OnManual(PlatformInput.Cursor touch)
    {
    }

    protected virtual void OnPressed(PlatformInput.Cursor touch)
    {
    }

    protected virtual bool IsExeeded
    {
        get { return false; }
    }

    protected void Init()
    {
        // Works back to the scroll-zero position from the current pose: localPosition y 5 with
        // CurrentScroll 2 and no rotation gives start y 3.
        m_StartPosition = Target.localPosition - Target.localRotation * (Vector3.up * CurrentScroll);

        m_fPrevScroll = CurrentScroll;
        m_State = State.Steady;
        m_PrevState = State.Steady;
        // Converts the normalized rectangle to pixels: x 0.5 and width 0.5 on an 800-pixel-wide
        // screen gives 400..800.
        m_ScreenScanRect.xMin = ScreenScanRect.x*Screen.width;
        m_ScreenScanRect.xMax = (ScreenScanRect.x + ScreenScanRect.width)*Screen.width;

        m_ScreenScanRect.yMin = ScreenScanRect.y*Screen.height;
        m_ScreenScanRect.yMax = (ScreenScanRect.y + ScreenScanRect.height)*Screen.height;
        // The rectangle is enforced only when it is smaller than the full 0..1 screen.
        m_bUseScreenRect = (ScreenScanRect.xMin > 0.0f) || (ScreenScanRect.yMin > 0.0f) || (ScreenScanRect.xMax < 1.0f) ||
                           (ScreenScanRect.yMax < 1.0f);

        m_Sound = GetComponent<ManagedSound>();
    }

    protected enum State
    {
        Steady,
        Pressed,
        Manual,
        Auto
    }
}
