/*
 * Each step sets the boat's thrust from the slider's normalized value. Enabling or disabling the
 * controller also enables or disables the slider.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatThrustVertical")]
class SailboatThrustVertical : SailboatBoatController
{
    public KineticScroll Slider;
    
    override public void Control(SailboatBoat boat, float timeDelta)
    {
        boat.Thrust = Slider.NormalizedValue;
    }
    
    override public bool Enabled
    {
        set 
        {
            base.Enabled = value;
            Slider.enabled = value;
        }
    }
}
