/*
 * Plane controller that steers from the device accelerometer. OnEnable takes the current
 * acceleration as the neutral pose and builds a matrix that maps it back onto -Z. Control applies
 * that matrix each frame, turning calibrated x into pitch and raw y into yaw, with signs flipped
 * for landscape-left.
 */
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatPlaneAccelerometer")]
class SailboatPlaneAccelerometer
	: SailboatPlaneController
{
	#region API
	#endregion

	#region unity API
	public float YawRatio = 1f;
	public float PitchRatio = 1f;
	public float RollRatio = 1.5f;

	#endregion

	#region private

	private Matrix4x4 calibration;
	private Vector3 calibrationVector;
	private iPhoneScreenOrientation prevOrientation;

	public Matrix4x4 GetCalibrationMatrix(Vector3 calibration) {
		Quaternion rotateQuaternion = Quaternion.FromToRotation(new Vector3(0f, 0f, -1f), calibration);
		// This is the inverse of the rotation from -Z to the calibration vector. Multiplying the
		// neutral reading by it gives (0,0,-length).
		return Matrix4x4.TRS(Vector3.zero, rotateQuaternion, new Vector3(1f, 1f, 1f)).inverse;
	}

	public void
	OnEnable() {
		calibrationVector = Input.acceleration;
		calibration = GetCalibrationMatrix(calibrationVector);
		prevOrientation = iPhoneSettings.screenOrientation;
	}

	public override void
	Control(Plane plane, float timeDelta)
	{
		print("Plane Accelerometer - Control");
		// On an orientation change the stored neutral x is mirrored and the matrix rebuilt, with
		// no new reading taken.
		if (prevOrientation != iPhoneSettings.screenOrientation) {
			calibrationVector.x = -calibrationVector.x;
			calibration = GetCalibrationMatrix(calibrationVector);
			prevOrientation = iPhoneSettings.screenOrientation;
		}
		
		Vector3 acceleration = calibration.MultiplyVector(Input.acceleration);
		print("Plane Accelerometer - acceleration " + acceleration);

		if (iPhoneSettings.screenOrientation == iPhoneScreenOrientation.LandscapeLeft) {
			plane.Pitch -= -acceleration.x * 2f * PitchRatio;
			// Yaw reads the raw Input.acceleration, not the calibrated vector.
			plane.Yaw += -Input.acceleration.y * 2f * YawRatio;
        } else {
			plane.Pitch -= acceleration.x * 2f * PitchRatio;
			plane.Yaw += Input.acceleration.y * 2f * YawRatio;
        }
	}

	#endregion
}
