/*
 * Steers by turning an analog stick. Each frame the cross product of the current and previous
 * stick vectors gives the turn since the last frame, times 90. That is scaled by Sensetivity and
 * added to a steer angle that decays toward zero at ReturnSpeed and is clamped to ±MaxAngle. The
 * control graphic is rotated by the same amount.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatSteerAnalog")]
class SailboatSteerAnalog : SailboatBoatController
{
    public int AnalogID = 0;

    public float MaxAngle = 90f;
    public float Sensetivity = 1.0f;
    public float ReturnSpeed = 5.0f;

    private Vector3 m_prevAnalog = Vector3.zero;

    
    override public void Control(SailboatBoat boat, float timeDelta)
    {
        float wasSteeringAngle = Mathf.Lerp(boat.SteerAngle, 0, timeDelta * ReturnSpeed);
        float analogAngle = 0;

        PlatformInput.Analog analog = PlatformInput.GetAnalog(AnalogID);

        if (analog != null)
        {
            Vector2 analogVal = analog.Value;
            // The stick vectors have z of 0, so the cross product has only a z part; moving from
            // (1,0) to (0,1) gives -1, so -90.
            analogAngle = Vector3.Cross(analogVal, m_prevAnalog).z * 90;
            m_prevAnalog = analogVal;

            wasSteeringAngle = Mathf.Clamp(wasSteeringAngle + analogAngle * Sensetivity, -MaxAngle, MaxAngle);

        }

        if (Util.Approximately(wasSteeringAngle, 0f, 1f)) wasSteeringAngle = 0f;

        boat.SteerAngle = wasSteeringAngle;
        Ctrl.Rotation -= analogAngle;
    }
    
    override public bool Enabled
    {
        set 
        {
            Ctrl.enabled = false;
            enabled = value;
        }
    }
}
