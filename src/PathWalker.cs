/*
 * Moves this object along Path at Speed, advancing a 0..1 path parameter by Speed times
 * Path.LengthInv per second, and turns the object to face its motion.
 */
using UnityEngine;

public class PathWalker : MonoBehaviour
{
	public PathBase Path;
	public float Speed = 1.0f;
	public bool RotateObject = true;

	private Transform transform;
	private float time;
	private bool positioned;
        
	private void Start()
	{
		transform = base.transform;
	}

	private void Update()
	{
		time += Speed*(Path != null ? Path.LengthInv : 0.0f)*Time.deltaTime;
		float loop = time - 1.0f;
		if (loop > 0.0f)
		{
			// Keeps only the part past 1, so 1.3 becomes 0.3; exactly 1.0 is left as it is.
			loop = loop - Mathf.Floor(loop);
			time = loop;
		}

		if (Path != null)
		{
			Vector3 prevPosition = positioned ? transform.position : Path.GetPosition(0.0f);
			positioned = true;

			Vector3 newPosition;
			transform.position = (newPosition = Path.GetPosition(time));

			if (RotateObject)
			{
				Vector3 direction  = newPosition - prevPosition;
				transform.forward = direction.sqrMagnitude != 0.0f ? (newPosition - prevPosition).normalized : transform.forward;
			}
		}
		
	}
}
