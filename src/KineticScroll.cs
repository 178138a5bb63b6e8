/*
 * A scroll behaviour for KineticScrollBase that keeps CurrentScroll within 0..MaxScroll. A press
 * eases toward the cursor's offset from the start point, and a drag adds each frame's projected
 * screen delta. After release the last delta coasts out under Friction or, when out of range,
 * eases back to the nearest bound. OnSteady eases toward WantedScroll, and the other hooks set it
 * so a later Steady state holds their position.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[AddComponentMenu("Util/KineticScroll")]
public class KineticScroll : KineticScrollBase
{
    public float MaxScroll;

    public float Friction;

    public bool AutoLoop;

    public bool PressingCausesScroll;

    public float WantedScroll;

    private Vector3 m_vLastDelta;
    
    public float NormalizedValue
    {
        // Gives infinity or NaN when MaxScroll is zero.
        get { return CurrentScroll / MaxScroll; }
    }

    protected override void OnSteady()
    {
        // Lerp clamps its factor to 1, so ReturnSpeed 5 at 0.02 s per frame closes 10% of the
        // remaining gap each frame.
        CurrentScroll = Mathf.Lerp(CurrentScroll, WantedScroll, Time.deltaTime * ReturnSpeed);
        
    }

    protected override void OnAuto()
    {
        float targetObjectScroll = CurrentScroll;
        
        if (targetObjectScroll < 0f)
        {
            targetObjectScroll = 0.0f;
            CurrentScroll = Mathf.Lerp(CurrentScroll, targetObjectScroll, Time.deltaTime * ReturnSpeed);
        }
        else if (targetObjectScroll > MaxScroll)
        {
            targetObjectScroll = MaxScroll;
            CurrentScroll = Mathf.Lerp(CurrentScroll, targetObjectScroll, Time.deltaTime * ReturnSpeed);
        }
        else
        {
            // The last drag delta decays toward zero as momentum; a larger Friction stops it
            // sooner.
            m_vLastDelta = Vector3.Lerp(m_vLastDelta, Vector3.zero, Time.deltaTime*Friction);
            CurrentScroll = Mathf.Clamp(CurrentScroll + Vector3.Dot(InverseParentDirection, m_vLastDelta), 0f, MaxScroll);
        }
       
        WantedScroll = CurrentScroll;
    }

    protected override void OnManual(PlatformInput.Cursor touch)
    {
        Vector3 vDelta = Sensetivity*touch.DeltaPosition;
        vDelta.x *= ScreenInv.width;
        vDelta.y *= ScreenInv.height;
        vDelta.z = 0.0f;


        m_vLastDelta = vDelta;
        
        // m_fPrevScroll holds the value from the end of the previous frame, so each frame's delta
        // is added on top of it.
        CurrentScroll = m_fPrevScroll + Vector3.Dot(InverseParentDirection, vDelta);
        if (ReturnSpeed < 0.0f)
        {
            CurrentScroll = Mathf.Clamp(CurrentScroll, 0.0f, MaxScroll);
        }

        if (AutoLoop)
        {
            // Wraps into range: with MaxScroll 10, -3 becomes 7 and 12 becomes 2.
            while (CurrentScroll < 0.0f)
            {
                CurrentScroll += MaxScroll;
            }
            while (CurrentScroll > MaxScroll)
            {
                CurrentScroll -= MaxScroll;
            }
        }

        WantedScroll = CurrentScroll;
    }

    protected override void OnPressed(PlatformInput.Cursor touch)
    {
        if (!PressingCausesScroll)
        {
            CurrentScroll = m_fPrevScroll;
            WantedScroll = CurrentScroll;
            return;
        }

        Vector2 vDelta = touch.Position - m_StartScreenPosition;
        vDelta *= Sensetivity;

        vDelta.x *= ScreenInv.width;
        vDelta.y *= ScreenInv.height;

        float targetObjectScroll = Vector3.Dot(InverseParentDirection, vDelta);
        
        CurrentScroll = Mathf.Lerp(CurrentScroll, targetObjectScroll, Time.deltaTime * ReturnSpeed);
        WantedScroll = targetObjectScroll;
    }

    protected override bool IsExeeded
    {
        get { return CurrentScroll < 0.0f || CurrentScroll > MaxScroll; }
    }
}
