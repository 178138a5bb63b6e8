using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatThrustButton")]
class SailboatThrustButton : SailboatBoatController
{
    public GUICtrlButton Button;
    public float MaxSteerThrustRatio = 0.25f;

    override public void Control(SailboatBoat boat, float timeDelta)
    {
        // Thrust falls from 1 when going straight to MaxSteerThrustRatio at 90 degrees of steer;
        // with 0.25, 45 degrees gives 0.625. Beyond 90 the Lerp clamps to the ratio.
        float fAbsoluteSteer = Mathf.Abs( boat.SteerAngle / 90.0f );
        fAbsoluteSteer = Mathf.Lerp(1f, MaxSteerThrustRatio, fAbsoluteSteer);

        // Holding the button or LeftControl cuts thrust to 0.
        boat.Thrust = Button.Pressed || Input.GetKey(KeyCode.LeftControl) ? 0 : fAbsoluteSteer;
    }

    override public bool Enabled
    {
        set 
        {
            base.Enabled = value;
            Button.enabled = value;
        }
    }
}
