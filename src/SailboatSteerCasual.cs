/*
 * Each step sets the boat's steer angle to the negated rotation of the on-screen control.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatSteerCasual")]
class SailboatSteerCasual : SailboatBoatController
{
    override public void Control(SailboatBoat boat, float timeDelta)
    {
        boat.SteerAngle = -Ctrl.Rotation;
    }
}
