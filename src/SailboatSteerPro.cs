/*
 * Arrow keys, or the control's Delta, change the steer angle by an increment that is clamped to
 * ±MaxAngle. With no input, the angle eases from the last set value back to zero at ReturnSpeed.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatSteerPro")]
class SailboatSteerPro : SailboatBoatController
{
    public float MaxAngle;
    public float Sensetivity;
    public float ReturnSpeed = 10f;
    public const float KEY_SENSETIVITY = 150f;

    private float m_fReturnTime = 0f;
    private float m_fReturnFrom = 0f;


    override public void Control(SailboatBoat boat, float timeDelta)
    {
        float fDelta = 0;
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            // The key step is scaled by Sensetivity here and again when it is applied to the steer
            // angle.
            fDelta = -KEY_SENSETIVITY * timeDelta * Sensetivity;
            Ctrl.Rotation -= fDelta;
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            fDelta = KEY_SENSETIVITY * timeDelta * Sensetivity;
            Ctrl.Rotation -= fDelta;
        }
        else
        {
            fDelta = -Ctrl.Delta;
        }


        if (fDelta == 0 )
        {
            // Return progress builds across frames; ReturnSpeed 10 at 60 frames per second reaches
            // zero after 6 frames.
            m_fReturnTime += timeDelta * ReturnSpeed;
            boat.SteerAngle = Mathf.Lerp(m_fReturnFrom, 0, m_fReturnTime);
        }
        else
        {
            m_fReturnFrom = Mathf.Clamp(boat.SteerAngle + fDelta * Sensetivity, -MaxAngle, MaxAngle);
            boat.SteerAngle = m_fReturnFrom;
            m_fReturnTime = 0;
        }
    }
}
