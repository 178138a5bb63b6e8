/*
 * Keeps the camera behind and above Target, easing its yaw and height toward the target's. Zoom
 * picks the distance, height and field of view between their min and max values.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform Target;
	public float DistanceMin = 10;
	public float DistanceMax = 40;
	public float HeightMin = 5;
	public float HeightMax = 3;
	public float FOVMin = 30;
	public float FOVMax = 35;
	public float HeightDamping = 2;
	public float RotationDamping = 3;
	public float Zoom = 1;

	private float DeltaTime;
	private Camera camera;

	/// <summary>
	/// Runs after Update, so the target has already moved this frame.
	/// </summary>
	private void LateUpdate()
	{
		DeltaTime = Time.deltaTime;
		UpdateCamera();
	}

	private void Awake()
	{
		camera = GetComponent<Camera>();
	}

	private void UpdateCamera()
	{
		if (Target == null)
		{
			return;
		}

		// With the defaults, a Zoom of 0.5 gives a distance of 25, a height offset of 4 and an FOV
		// of 32.5.
		float zoom = Zoom;

		Vector3 position = Target.position;
		float targetRotationAngle = Target.eulerAngles.y;
		float targetHeight = position.y + Mathf.Lerp(HeightMin, HeightMax, zoom);

		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, targetRotationAngle,
			RotationDamping*DeltaTime);

		currentHeight = Mathf.Lerp(currentHeight, targetHeight, HeightDamping*DeltaTime);

		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

		Vector3 cameraPosition = position - (currentRotation*Vector3.forward*Mathf.Lerp(DistanceMin, DistanceMax, zoom));

		cameraPosition.y = currentHeight;
		transform.position = cameraPosition;

		transform.LookAt(position);

		camera.fieldOfView= Mathf.Lerp(FOVMin, FOVMax, zoom);
	}

	public float EditorZoom
	{
		get { return Zoom; }
		set
		{
			camera = GetComponent<Camera>();
			// A huge DeltaTime pushes both lerp factors past 1, where they clamp, so the camera
			// snaps straight to its final pose. The camera is fetched here because Awake may not
			// have run.
			DeltaTime = float.MaxValue;
			Zoom = value;
			UpdateCamera();
		}
	}
}
