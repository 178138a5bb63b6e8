/*
 * While the control is being rotated, steering follows it; otherwise steering comes from device
 * tilt and the control is turned to match.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatSteerJetAccelerometer")]
class SailboatSteerJetAccelerometer : SailboatBoatController
{
    override public void Control(SailboatBoat boat, float timeDelta)
    {
        if (Ctrl.Rotating)
        {
            boat.SteerAngle = -Ctrl.Rotation;
        }
        else
        {
            // Tilt y is clamped to ±0.5 and scaled by 180, giving up to ±90 degrees; a tilt of
            // 0.25 gives -45.
            float fAccelC = Mathf.Clamp(Input.acceleration.y, -0.5f, 0.5f);
            boat.SteerAngle = -fAccelC * 180f;
            Ctrl.Rotation  = -boat.SteerAngle;
        }
    }
}
