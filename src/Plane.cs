/*
 * Flies a seaplane by moving its transform directly. Each frame Update eases the speed, re-clamps
 * pitch and roll by height, banks into turns and moves the plane along its rotated forward vector.
 * Pitch, Yaw and Roll are targets that ApplyPhysics slerps toward. The prev values saved at the
 * end of Update let the next frame measure how fast yaw and pitch changed. Outside the level's map
 * rectangle the plane steers itself back in, and it reports crashes to MainLoopFlight.
 */
using System;
using System.Collections;
using UnityEngine;

public class Plane : ManualRigidbody
{
	#region Variables

	public float WaterLevel;

	public float MaxPitch = 30;
	public float MaxRoll = 75;

	public float MaxHeight = 200;
	public float MaxHeightBuffer = 150;
	public float MinHeight = -5;
	public float MinHeightBuffer = 20;

	public float Speed = 60;
	public float SpeedOnWater = 20;

	public float DampingInv = 21;
	public float RollAngleRatio = 100;
	public float RollTimeRatio = 1.5f;

	public float YawChangeSpeedPenalty = 1;
	public float PitchChangeSpeedPenalty = 1;
	public float MinSpeed = 25;

	public ParticleEmitter[] WaterTrails;
	public ParticleEmitter[] SplashEmitters;
	public ParticleEmitter[] TakingOffEmitters;
	public bool EnginesOn;
	public Transform MeshNode;
	public ManagedSound EngineSound;
	public float EngineOnVolume = 1;
	public float EngineOffVolume;

	public Transform Reflection;

	// Pitch
	private float pitchRaw;

	public float Pitch
	{
		get { return pitchRaw; }
		// Limits pitch by altitude. Positive pitch tips the nose down under Quaternion.Euler, so
		// climbs are throttled above MaxHeightBuffer and dives below MinHeightBuffer. With
		// MaxHeight 200 and MaxHeightBuffer 150, the factor at y = 175 is 0.5, so a climb is held
		// to -15 when MaxPitch is 30; at 200 and above it is 0. With MinHeight -5 and
		// MinHeightBuffer 20, a dive at y = 0 gets 3*5/25 = 0.6, which is 18 degrees.
		set
		{
			Vector3 pos = Transform.position;
			float clampFactor = 1;
			if (pos.y > MaxHeightBuffer && value < 0)
			{
				clampFactor = Mathf.Clamp01(1 - (pos.y - MaxHeightBuffer)/(MaxHeight - MaxHeightBuffer));
			}
			else if (pos.y < MinHeightBuffer && value > 0)
			{
				clampFactor = Mathf.Clamp01(3*(pos.y - MinHeight)/(MinHeightBuffer - MinHeight));
			}
			pitchRaw = Mathf.Clamp(value, -MaxPitch*clampFactor, MaxPitch*clampFactor);
		}
	}

	// Yaw
	private float yawRaw;

	public float Yaw
	{
		get { return yawRaw; }
		set { yawRaw = value; }
	}

	// Roll
	private float rollRaw;

	public float Roll
	{
		get { return rollRaw; }
		// Bank shrinks linearly below MinHeightBuffer. With WaterLevel 0 and MinHeightBuffer 20,
		// the factor at y = 5 is 0.25, so a MaxRoll of 75 allows 18.75; at or below the water the
		// factor is 0.
		set
		{
			Vector3 pos = Transform.position;
			float clampFactor = 1;
			if (pos.y < MinHeightBuffer)
			{
				clampFactor = Mathf.Clamp01((pos.y - WaterLevel)/(MinHeightBuffer - WaterLevel));
			}
			rollRaw = Mathf.Clamp(value, -MaxRoll*clampFactor, MaxRoll*clampFactor);
		}
	}

	#region Physics

	public bool PhysicsEnabled
	{
		get { return steeringEnabled; }
		// Only a change from false to true reseeds state. Speed is set to full, yaw and roll come
		// from the current rotation and pitch is levelled. The prev values are set equal to the
		// new ones, so the first frame has no turn penalty or roll delta.
		set
		{
			if (!steeringEnabled && value)
			{
				StopCoroutine("StartTakingOffCoroutine");
				CurrentSpeed = Speed;
				Vector3 eulerAngles = Transform.rotation.eulerAngles;
				Yaw = prevYaw = eulerAngles.y;
				Pitch = prevPitch = 0;
				// Euler z reads 0..360; a slight left bank of 355 is a roll of -5.
				Roll = prevRoll = Mathf.DeltaAngle(0, eulerAngles.z);
			}
			steeringEnabled = value;
		}
	}

	private bool steeringEnabled;

	private float prevRoll;
	private float prevYaw;
	private float prevPitch;

	public bool IsOnWater
	{
		get { return Transform.position.y <= WaterLevel; }
	}

	private float speedRaw;

	public float CurrentSpeed
	{
		get { return speedRaw; }
		set { speedRaw = value; }
	}

	private Vector3 startPosition;

	public Vector3 StartPosition
	{
		get { return startPosition; }
		set { startPosition = value; }
	}

	private Quaternion startRotation;

	public Quaternion StartRotation
	{
		get { return startRotation; }
		set { startRotation = value; }
	}

	#endregion

	#region Bounds

	public bool IsInBounds
	{
		get { return SailboatLevel.Current.MapSize.Contains(new Vector2(Transform.position.x, Transform.position.z)); }
	}

	public Vector3 OutOfBoundsVector
	{
		get
		{
			// Each axis adds a unit step back toward the map, with the Rect's y standing for world
			// z. Past a corner the two steps combine into a diagonal before the vector is
			// normalized.
			if (!IsInBounds)
			{
				Rect map = SailboatLevel.Current.MapSize;
				Vector2 pos = new Vector2(Transform.position.x, Transform.position.z);
				Vector3 direction = Vector3.zero;
				if (pos.x > map.xMax)
				{
					direction += Vector3.left;
				}
				else if (pos.x < map.xMin)
				{
					direction += Vector3.right;
				}
				if (pos.y > map.yMax)
				{
					direction += Vector3.back;
				}
				else if (pos.y < map.yMin)
				{
					direction += Vector3.forward;
				}
				return direction.normalized;
			}
			return Vector3.zero;
		}
	}

	#endregion

	#region Trails

	public bool PontoonTrailsEnabled
	{
		// Reports the state of the first emitter only, and false when there are none.
		get { return WaterTrails.Length > 0 ? WaterTrails[0].emit : false; }
		set
		{
			for (int i = 0; i < WaterTrails.Length; i++)
			{
				ParticleEmitter trail = WaterTrails[i];
				trail.emit = value;
			}
		}
	}

	#endregion

	#region Penalty

	public float Penalty
	{
		get
		{
			// A change of ninety degrees in one frame counts as a full unit per ratio. For
			// example, a 9 degree yaw change with YawChangeSpeedPenalty 1 gives 0.1.
			float yawPenalty = Mathf.Abs(Yaw - prevYaw)/90*YawChangeSpeedPenalty;
			float pitchPenalty = Mathf.Abs(Pitch - prevPitch)/90*PitchChangeSpeedPenalty;
			return Mathf.Clamp01(yawPenalty + pitchPenalty);
		}
	}

	#endregion

	#endregion

	#region Public

	public void PlaceOnStart()
	{
		Rigidbody rb = Rigidbody;

		Vector3 position = startPosition;
		Transform.position = position;
		rb.position = position;

		Quaternion rotation = startRotation;
		Transform.rotation = rotation;
		rb.rotation = rotation;
	}

	public float GetRoll(float yawDelta)
	{
		// Eases roll toward a bank opposite the yaw change. A 0.5 degree turn per frame with
		// RollAngleRatio 100 aims at -50, which the Roll setter then clamps.
		return Mathf.Lerp(Roll, -yawDelta*RollAngleRatio, RollTimeRatio*Time.deltaTime);
	}

	#endregion

	#region MonoBehaviour

	public override void Awake()
	{
		base.Awake();
	}

	private void Update()
	{
		EngineSound.Volume = Mathf.Lerp(EngineSound.Volume, EnginesOn ? EngineOnVolume : EngineOffVolume,
			Time.deltaTime);

		if (Reflection != null)
		{
			Vector3 pos = Transform.position;
			Quaternion rotationQ = Transform.rotation;
			// Mirrors the plane across y = 0 by negating its height and reflecting its z angle.
			pos.y = -pos.y;
			Vector3 rotation = rotationQ.eulerAngles;
			rotation.z = 180 - rotation.z;
			Reflection.position = pos;
			Reflection.rotation = Quaternion.Euler(rotation);
		}

		if (PhysicsEnabled)
		{
			// ApplyPhysics moves the plane by this DeltaTime. Reassigning Pitch to itself, just
			// below, re-runs the height clamp at the current altitude.
			DeltaTime = Time.deltaTime;

			// Speed
			CurrentSpeed = GetCurrentSpeed();

			// Pitch
			Pitch = Pitch;

			if (IsInBounds)
			{
				// Roll
				Roll = GetRoll(Mathf.DeltaAngle(prevYaw, Yaw));

				ApplyPhysics();
			}
			else
			{
				Vector3 normal = OutOfBoundsVector;
				// Out of bounds, yaw eases toward the heading of the vector that points back into
				// the map, and the bank uses only a quarter of the yaw change.
				float angle = Util.Angle(Vector3.forward, normal);

				// Yaw
				Yaw = Mathf.LerpAngle(prevYaw, angle, 1.5f*Time.deltaTime);

				// Roll
				Roll = GetRoll(Mathf.DeltaAngle(prevYaw, Yaw)/4);

				ApplyPhysics();
			}
		}

		// Difference
		prevPitch = Pitch;
		// These are saved after movement, so the next frame's Penalty and roll delta compare
		// against this frame.
		prevRoll = Roll;
		prevYaw = Yaw;

		// WaterTrail
		if (IsOnWater && Pitch >= 0)
		{
			// Trails and bursts fire only when the state changes. Touching water with the nose
			// level or down starts the trails and a splash burst; leaving the water stops them and
			// emits the take-off burst.
			if (!PontoonTrailsEnabled)
			{
				PontoonTrailsEnabled = true;
				GroupEmit(SplashEmitters);
			}
		}
		else
		{
			if (PontoonTrailsEnabled)
			{
				PontoonTrailsEnabled = false;
				GroupEmit(TakingOffEmitters);
			}
		}
	}

	#endregion

	#region Collision

	private void OnTriggerEnter(Collider collider)
	{
		Transform parent = collider.transform.parent;
		// A hit on a collider tagged LevelColliders or BoatCollider, or on one whose parent has
		// either tag, crashes the plane.
		if (collider.CompareTag("LevelColliders") || (parent != null && parent.CompareTag("LevelColliders")))
		{
			OnDeadlyCollision();
		}
		else if (collider.CompareTag("BoatCollider") || (parent != null && parent.CompareTag("BoatCollider")))
		{
			OnDeadlyCollision();
		}
	}

	private void OnTriggerExit(Collider collider)
	{
	}

	private void OnCollisionEnter(Collision collisionInfo)
	{
		Debug.Log("Collision: " + collisionInfo.collider.name);
	}

	public IEnumerator ExplosionCoroutine()
	{
		yield return new WaitForSeconds(0.2f);
	}

	private void OnDeadlyCollision()
	{
		// Handed to MainLoopFlight, which sits on another object than the plane.
		((MainLoopFlight)FindObjectOfType(typeof(MainLoopFlight))).OnPlaneCrashed(this);
		StartCoroutine(ExplosionCoroutine());
	}

	#endregion

	#region Particles

	private void GroupEmit(ParticleEmitter[] emitters)
	{
		for (int i = 0; i < emitters.Length; i++)
		{
			emitters[i].Emit();
		}
	}

	private void GroupSetEmit(ParticleEmitter[] emitters, bool value)
	{
		for (int i = 0; i < emitters.Length; i++)
		{
			emitters[i].emit = value;
		}
	}

	#endregion

	#region Physics

	private void ApplyPhysics()
	{
		Quaternion target = Quaternion.Euler(Pitch, Yaw, Roll);

		// The slerp fraction is DampingInv times the frame time, so 21 at 50 frames per second
		// moves 0.42 of the way each frame.
		Quaternion newRotation = Quaternion.Slerp(Rigidbody.rotation, target, DampingInv*Time.deltaTime);

		Vector3 rotatedVector = newRotation*Vector3.forward;
		// Penalty pulls the speed toward MinSpeed, so sharp turns slow the plane; a penalty of 1
		// flies at MinSpeed.
		Vector3 movement = rotatedVector*DeltaTime*Mathf.Lerp(CurrentSpeed, MinSpeed, Penalty);
		Vector3 newPosition = Transform.position + movement;

		Transform.position = newPosition;
		Transform.rotation = newRotation;
	}

	private float GetCurrentSpeed()
	{
		// With the engines off the target is zero; with them on it is SpeedOnWater on the water
		// and Speed otherwise.
		float targetSpeed = EnginesOn ? IsOnWater ? SpeedOnWater : Speed : 0;
		return Mathf.Lerp(CurrentSpeed, targetSpeed, Time.deltaTime);
	}

	#endregion
}
