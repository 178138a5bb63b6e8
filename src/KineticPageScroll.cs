/*
 * Drives a paged scroller on top of KineticScrollBase: drags move CurrentScroll and update
 * CurrentPage, flicks or a release after enough movement step one page, and at other times the
 * scroll eases toward CurrentPage·PageWidth.
 */
using UnityEngine;

[ExecuteInEditMode, AddComponentMenu("Util/KineticPageScroll")]
public class KineticPageScroll : KineticScrollBase
{
    public int PagesCount;
    public float PageWidth;
    public int CurrentPage;
    private bool m_bLastMoved;
    private float m_fPrefDeltaPos;

    protected override void EvTouchUp(PlatformInput.Cursor touch)
    {
        if ((touch.ClickPhase >= PlatformInput.ClickPhase.TouchUp) && (Mathf.Abs(this.m_fPrefDeltaPos) >= 0.05f))
        {
            // A release steps one page in the direction of the last drag delta if that delta was
            // at least 0.05, and stays within page 0 to PagesCount − 1.
            this.CurrentPage = Mathf.Clamp(this.CurrentPage + ((this.m_fPrefDeltaPos <= 0f) ? -1 : 1), 0, this.PagesCount - 1);
        }
    }

    protected override void OnAuto()
    {
        float target = this.CurrentPage * this.PageWidth;
        // Moves a share of the remaining gap on each frame; with Sensetivity 10 and a frame of
        // 0.02 s, that share is 20%.
        this.CurrentScroll = Mathf.Lerp(this.CurrentScroll, target, Time.deltaTime * this.Sensetivity);
    }

    protected override void OnManual(PlatformInput.Cursor touch)
    {
        // The drag is measured along the target's up axis in its parent's space, with its x and y
        // divided by the screen size.
        Vector3 upAxis = base.Target.parent.InverseTransformDirection(base.Target.up);
        Vector3 drag = this.Sensetivity * touch.DeltaPosition;
        drag.x /= Screen.width;
        drag.y /= Screen.height;
        if (touch.DeltaPosition.sqrMagnitude > 0.5f)
        {
            float delta = Vector3.Dot(upAxis, drag);
            this.m_fPrefDeltaPos = delta;
            // A flick is a release whose previous phase was Moved, so it must be worked out before
            // m_bLastMoved is updated below.
            bool flick = (touch.ClickPhase >= PlatformInput.ClickPhase.TouchUp) && this.m_bLastMoved;
            if (touch.ClickPhase == PlatformInput.ClickPhase.Moved)
            {
                this.m_bLastMoved = true;
            }
            else
            {
                this.m_bLastMoved = false;
            }
            if (flick)
            {
                this.CurrentPage = Mathf.Clamp(this.CurrentPage + ((delta <= 0f) ? -1 : 1), 0, this.PagesCount - 1);
            }
            else
            {
                this.CurrentScroll += delta;
                // Snaps to the nearest page; with CurrentScroll 1.6 and PageWidth 1,
                // FloorToInt(2.1) gives page 2.
                this.CurrentPage = Mathf.Clamp(Mathf.FloorToInt((this.CurrentScroll / this.PageWidth) + 0.5f), 0, this.PagesCount - 1);
            }
        }
        else
        {
            // A small movement clears the stored delta, so the following release will not step a
            // page.
            this.m_fPrefDeltaPos = 0f;
        }
    }

    protected override void OnSteady()
    {
        float target = this.CurrentPage * this.PageWidth;
        this.CurrentScroll = Mathf.Lerp(this.CurrentScroll, target, Time.deltaTime * this.Sensetivity);
    }

    protected override bool IsExeeded
    {
        // With 3 pages of width 2, any scroll below 0 or above 4 counts as exceeded.
        get
        {
            // The upper limit is the last snap point, (PagesCount - 1) times PageWidth.
            return ((this.CurrentScroll < 0f) || (this.CurrentScroll > ((this.PagesCount - 1) * this.PageWidth)));
        }
    }
}
