/*
 * A controller that passes each control step to the boat's own UpdateYachtsman, without using the
 * time step.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatSailYachtsman")]
public class SailboatSailYachtsman : SailboatBoatController
{
    override public void Control(SailboatBoat boat, float timeDelta)
    {
        boat.UpdateYachtsman();
    }
}
