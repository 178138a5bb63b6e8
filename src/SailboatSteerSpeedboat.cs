/*
 * Steers from three sources, in order of priority: arrow keys, then a pressed kinetic slider, then
 * the accelerometer. Accelerometer readings are measured relative to a calibration taken at Start
 * and taken again whenever the screen orientation changes. Keys and slider keep the control
 * rotation and slider scroll matched, with scroll equal to rotation divided by Sensetivity, so
 * switching between sources does not jump.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatSteerSpeedboat")]
class SailboatSteerSpeedboat : SailboatBoatController
{
    public float Sensetivity = 1.0f;
    public float MaxAngle = 60;
    public float KeySensetivity = 150f;
    public KineticScroll Slider;

    ScreenOrientation m_eCurrorientation;
    Quaternion m_vFixRotation;

    public override void Start()
    {
        base.Start();
        m_eCurrorientation = Screen.orientation;
        m_vFixRotation = CalibrateAccelerometer();
    }

    override public void Control(SailboatBoat boat, float timeDelta)
    {
        float fDelta = 0;
        if (Input.GetKey(KeyCode.LeftArrow))
            fDelta = -KeySensetivity * timeDelta * Sensetivity;
        else if (Input.GetKey(KeyCode.RightArrow))
            fDelta = KeySensetivity * timeDelta * Sensetivity;

        if (fDelta != 0)
        {
            float fOldRotation = Ctrl.Rotation;
            // The key step moves the control rotation, clamped to ±MaxAngle.
            Ctrl.Rotation = Mathf.Clamp(fOldRotation - fDelta, -MaxAngle, MaxAngle);
            fDelta = Ctrl.Rotation - fOldRotation;

            // The slider is set to the new rotation so that a later drag continues from here.
            Slider.CurrentScroll = Ctrl.Rotation / Sensetivity;
            Slider.WantedScroll = Slider.CurrentScroll;

            boat.SteerAngle = -Ctrl.Rotation;
        }
        else if (Slider.IsPressed)
        {
            Ctrl.Rotation = Mathf.Clamp(Slider.CurrentScroll * Sensetivity, -MaxAngle, MaxAngle);
            boat.SteerAngle = -Ctrl.Rotation;
        }
        else
        {
            if ( m_eCurrorientation != Screen.orientation )
            {
                m_eCurrorientation = Screen.orientation;
                m_vFixRotation = CalibrateAccelerometer();
            }
            
            Vector3 vFixedAcceleration = FixAcceleration(Input.acceleration, ref m_vFixRotation);
            vFixedAcceleration.z = vFixedAcceleration.y;
            float fAccelerometerInput = Mathf.Clamp(vFixedAcceleration.x, -0.5f, 0.5f);
            // A clamped x of ±0.5 times 2 maps to ±Ctrl.MaxAngle; 0.25 gives half of that.
            boat.SteerAngle = fAccelerometerInput * 2f * Ctrl.MaxAngle;
            // The control graphic eases toward the new steer angle instead of snapping to it.
            Ctrl.Rotation  = Mathf.LerpAngle(Ctrl.Rotation, -boat.SteerAngle, 3f * Time.deltaTime);
        }
    }

    override public bool Enabled
    {
        set 
        {
            base.Enabled = value;
            Ctrl.enabled = false;
            Slider.enabled = value;
        }
    }

    public static Quaternion CalibrateAccelerometer()
    {
        Vector3 accel = Input.acceleration;
        // This rotation turns (0,0,-1) into the current reading, and its inverse maps that reading
        // back to (0,0,-1). Later readings are therefore relative to how the device was held at
        // calibration.
        Quaternion rotateQuaternion = Quaternion.FromToRotation(new Vector3(0.0f, 0.0f, -1.0f), accel);

        // invert the result
        return Quaternion.Inverse(rotateQuaternion);
    }

    public static Vector3 FixAcceleration(Vector3 acceleration, ref Quaternion calibrationQuaternion)
    {
        return calibrationQuaternion * acceleration;
    }
}
