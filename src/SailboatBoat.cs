/*
 * Drives one boat: a Rigidbody moved either freely by its own speed model or along an RNS path,
 * plus the sail, lean and spray visuals. Each fixed step, SailboatBoatPhysics on the "#Physics"
 * child calls SetTimeDelta and then FallowSpline or ApplyPhisics. Both of these run
 * CalculatePhysics, which updates m_fVelocity and m_fRotationDelta, and then push the Rigidbody
 * through MovePosition and MoveRotation. For yachts, Update caches the wind angle, the optimal
 * sail angle and the sail force, which CalculatePhysics and the sail animations read. SetBoatInfo
 * turns a SailboatBoatInfo plus skill values into BoatSpeed, BoatAcceleration and BoatSteering,
 * then calls CachePhysics to derive values from them.
 */
using UnityEngine;

[AddComponentMenu("Scripts/BOAT/SailboatBoat")]
public class SailboatBoat : MonoBehaviour
{
    public SailboatBoatType Type;
    public bool YachtsmanEnabled;
    public float Thrust;
    public float SteerAngle;
    public float SteerSensetivity;
    public float LeanFromRotation;
    public float LeanFromWindForce;
    public float HighSpeedPercent;
    public RNS Path;
    public float WaypointTolerance;
    public bool LoopPath;
    /// <summary>
    /// Fallback per-step speed multiplier, used when the cached m_fDrag would slow the boat.
    /// CalculatePhysics also divides by it, through DRAG_INV, when it resynchronises with the
    /// Rigidbody speed.
    /// </summary>
    public static readonly float DRAG = 0.959775f;
    public static readonly float DRAG_INV = 1.0f / DRAG;
    /// <summary>
    /// Skill-adjusted stats are divided by this before being used as interpolation factors, so a
    /// sum of 100 maps to 1.
    /// </summary>
    public static readonly float NORMALIZATION_DENOMINATOR = 100;
    /// <summary>
    /// Largest difference in degrees between SailAngle and OptimalSailAngle for which
    /// IsOptimalSailAngle is true.
    /// </summary>
    public static readonly float OPTIMAL_ANGLE_RANGE = 10;
    protected float m_fLastSplinePosition = 0f;
    public float BoatSpeed = 25f;
    public float BoatAcceleration = 1f;
    public float BoatSteering = 1f;
    public float YachtsmanPenalty = 0.6f;
    public float YachtsmanSpeed = 30f;
    public ParticleEmitter[] m_HighSpeedEmitter;
    protected Transform m_Transform;
    protected Rigidbody m_Rigidbody;
    /// <summary>
    /// Sentinel meaning the shadow scale has not been captured yet; SetBoatInfo replaces it with
    /// the real scale on first use.
    /// </summary>
    protected Vector3 m_InitialShadowScale = new Vector3(-100,-100,-100);
    /// <summary>
    /// In direct-placement path mode this is the last placed spline point; in waypoint mode it is
    /// the current target point.
    /// </summary>
    private Vector3 m_SplinePrevPosition = Vector3.zero;
    protected AnimationState m_BendLeft;
    protected AnimationState m_BendRight;
    protected AnimationState m_Flap;
    protected Transform m_MastJoint;
    protected Transform m_Mesh;
    /// <summary>
    /// Turn rate in degrees per second, computed by CalculatePhysics; it also feeds the mesh lean
    /// in Update.
    /// </summary>
    protected float m_fRotationDelta = 0;
    protected float m_fVelocityDelta = 0;
    protected SailboatBoatPhysics m_Physics;
    /// <summary>
    /// Forward speed tracked by the boat itself rather than read from the Rigidbody.
    /// CalculatePhysics only pulls it toward the real speed after a noticeable loss.
    /// </summary>
    protected float m_fVelocity;
    protected float m_fTimeDeltaInv;
    protected float m_fTimeDelta;
    private float m_fFastSpeedValueInv;
    private float m_fOptimalSailAngle;
    private float m_fBoatAgainstWindAngle;
    private float m_fForceOnSail;
    private float m_fWaypointToleranceSqr;
    private float m_fDrag;

    public bool IsHighSpeed
    {
        get
        {
            // Example: with MaxSpeed 20 and HighSpeedPercent 0.8, the boat counts as fast from a
            // speed of 16.
            return m_fVelocity >= Physics.MaxSpeed * HighSpeedPercent;
        }
    }
	
	public bool IsAnchored
	{		
		get
		{
			// Anchoring only disables the physics child component, which stops its FixedUpdate
			// from driving the boat.
			return !Physics.enabled;
		}
		set
		{
			Physics.enabled = !value;
		}
	}
	
	public float ForceOnSail
	{
		get
		{
			return m_fForceOnSail;
		}
	}
    public float Velocity
    {
        get
        {
            return m_fVelocity;
        }
    }
    public float NormalizedVelocity
    {
        get
        {
            return m_fVelocity / BoatSpeed;
        }
    }
    public float GlobalSailAngle
    {
        get
        {
            return SailAngle + m_Transform.eulerAngles.y;
        }
    }
	
	public float SailAngle
	{
		get
		{
			// The mast joint's local yaw is offset by 90 degrees, so a SailAngle of 0 is a local
			// yaw of 90. Without a mast joint, the getter returns 0 and the setter does nothing.
			if (m_MastJoint)
				return m_MastJoint.localEulerAngles.y - 90;
			return 0.0f;
		}
		set
		{
			if (m_MastJoint)
			{
				Vector3 euler = m_MastJoint.localEulerAngles;
				euler.y = value + 90;
				m_MastJoint.localEulerAngles = euler;
			}
		}
	}
	
	public float Angle
	{
		get
		{
			// Converts Unity's yaw to an angle measured from 90 in the opposite direction: yaw 0
			// gives 90 and yaw 90 gives 0. The setter applies the inverse.
			return -m_Transform.eulerAngles.y + 90f;
		}
		set
		{
			MoveRotation(Quaternion.Euler(0f, -value + 90f, 0f));
		}
	}
	
	public float BoatAgainstWindAngle
	{
		get
		{
			return m_fBoatAgainstWindAngle;
		}
	}	
	
	public bool IsInDeadAngle
	{
		get
		{
			return Physics.IsDeadAngle(m_fBoatAgainstWindAngle);
		}
	}

    public bool IsOptimalSailAngle
    {
        get
        {
            // Example: a sail at 15 with an optimum of 22 differs by 7, which is under 10, so the
            // sail counts as optimal.
            return Mathf.Abs(Mathf.DeltaAngle(SailAngle, OptimalSailAngle)) < OPTIMAL_ANGLE_RANGE;
        }
    }
	
	public float DistanceFromDeadAngle
	{
		get
		{
			// With DeadAngle 30 the edge is at 150, so a wind angle of ±100 gives 50 and ±160
			// gives -10. Negative values lie inside the dead zone.
			float fDeadAngle = 180 - Physics.DeadAngle;
			return Mathf.DeltaAngle(Mathf.Abs(BoatAgainstWindAngle), fDeadAngle);
		}
	}
	
	public float OptimalSailAngle
	{
		get
		{
			return m_fOptimalSailAngle;
		}
	}	
	
	public float CurrentAngleQuality
	{
		get
		{
			return EvaluateSailAngle(SailAngle);
		}
	}
	
	public float CurrentSailQuality
	{
		get
		{
			return GetSailQuality(BoatAgainstWindAngle, SailAngle);
		}
	}
	
	public Vector3 SailVector
	{
		get
		{
			return m_MastJoint.forward;
		}
	}
	
	public Vector3 SailVectorOriented
	{
		get
		{
			// Returns the mast forward vector for positive sail angles and its negation otherwise,
			// so the sign of SailAngle picks the direction.
			if (SailAngle > 0)
				return m_MastJoint.forward;
			return -m_MastJoint.forward;
		}
	}
	
	public SailboatBoatPhysics Physics
	{
		get
		{
			// Looked up lazily from the "#Physics" child and then cached. If that child or its
			// component is missing, the value stays null and the lookup is retried on every
			// access.
			if (m_Physics == null)
			{
                Transform physicsNode = transform.FindChild("#Physics");
                if (physicsNode)
                {
                    m_Physics = Util.GetComponent<SailboatBoatPhysics>(physicsNode);
                }
			}
			return m_Physics;
		}
	}
    public virtual bool IsInBufferZone { get { return false; } }

    /// <summary>
    /// Caches the transform and Rigidbody used by every move method, and binds the mast and
    /// animation states of the default "boat01" hull.
    /// </summary>
    public virtual void Awake()
	{
		m_Transform = transform;
		m_Rigidbody = rigidbody;		
		m_Mesh = Util.FindChild(m_Transform, "boat01");
		SetHull(m_Mesh);
	}	
	
	public virtual void Update()
	{
		if (Type == SailboatBoatType.Yacht)
		{
			// CalcOptimalSailAngle reads the wind angle stored by the previous Update, because
			// that value is only recomputed on the next line.
			m_fOptimalSailAngle = CalcOptimalSailAngle();
		    m_fBoatAgainstWindAngle = CalcBoatAgainstWindAngle();  		   
		    m_fForceOnSail = CalcForceOnSail(); 			
			// Spray emitters are on only while IsHighSpeed holds. The array's Length is read every
			// frame, so the array must not be null.
			for (int i = 0; i != m_HighSpeedEmitter.Length; i += 1)
				m_HighSpeedEmitter[i].emit = IsHighSpeed;
			
		    float fSailForce = ForceOnSail;
			
            if (IsInDeadAngle)
            {
                m_BendLeft.enabled = false;
                m_BendRight.enabled = false;
                m_Flap.enabled = true;

                // Turns the looping flap time into a triangle wave. The time modulo 2 gives f in
                // [0,2), which maps to -1..1 on the way up and back to -1 on the way down, so the
                // sail swings between -10 and 10 degrees. Example: time 0.25 gives -0.5 and a
                // SailAngle of -5; time 1.5 gives 0.
                float f = m_Flap.normalizedTime;

                f -= ((int)m_Flap.normalizedTime / 2) * 2;
                if (f < 1.0f)
                {
                    f = -1.0f + 2.0f * f;
                }
                else
                {
                    f = 1.0f - 2.0f * (f - 1.0f);
                }
                SailAngle = 10.0f * f;
            }
            else
            {
                // Half the sail force, limited to ±0.5, sets how far into the left or right bend
                // clip the sail is held. A force of 0.6 gives 0.3 on the left clip; -0.6 gives 0.3
                // on the right clip.
                float fBendSail = Mathf.Clamp(fSailForce / 2.0f, -0.5f, 0.5f);
                m_BendLeft.enabled = fBendSail > 0;
                m_BendRight.enabled = fBendSail < 0;
                m_BendLeft.normalizedTime = fBendSail;
                m_BendRight.normalizedTime = -fBendSail;
                // Leaving the dead angle rewinds the flap, so it starts from the beginning the
                // next time it plays.
                if (m_Flap.enabled)
                {
                    m_Flap.enabled = false;
                    m_Flap.normalizedTime = 0.0f;
                }
            }
            // Lean combines the sideways part of the sail force with the turn rate, where 90
            // degrees per second counts as 1. The mesh eases toward it at 5 times the frame time,
            // and the hull keeps its 180-degree yaw.
            float fLeanY = Vector3.Dot(m_Transform.right, SailVector * fSailForce);
            float fLeanZ = m_fRotationDelta / 90;
            float fLean = fLeanY * LeanFromWindForce + fLeanZ * LeanFromRotation;
            m_Mesh.localRotation = Quaternion.Lerp(m_Mesh.localRotation, Quaternion.Euler(0, 180, fLean), 5 * Time.deltaTime);
		}
		else
		{
			for (int i = 0; i != m_HighSpeedEmitter.Length; i += 1)
				m_HighSpeedEmitter[i].emit = IsHighSpeed;
			
		    float fLeanZ = m_fRotationDelta / 90;
		    float fLean = fLeanZ * LeanFromRotation;
            m_Mesh.localRotation = Quaternion.Lerp(m_Mesh.localRotation, Quaternion.Euler(0, 180, fLean), 5 * Time.deltaTime);
		}	
	}
	
	public void SetTimeDelta(float fDelta)
	{
		m_fTimeDelta = fDelta;
		// MovePosition and MoveRotation use this inverse to turn a per-step change into a
		// velocity. A zero delta makes it infinite.
		m_fTimeDeltaInv = 1.0f / fDelta;
	}
	
	public void SetBoatInfo(SailboatBoatInfo info, float accSkill, float spdSkill, float steerSkill, float yachtNormalizedSkill, bool useYachtsman, bool setHull)
	{
		GlobalGameData data = GlobalGameData.Get();
		
		Transform shadow = m_Transform.FindChild("Shadow");
		if (shadow != null)
		{
			// The shadow scale is captured once, on first call, while the field still holds the
			// sentinel. Later calls then scale from the original rather than compounding the 0.8.
			Vector3 fromSentinel = new Vector3(-100,-100,-100) - m_InitialShadowScale;
			if (fromSentinel.magnitude < 0.0001f)
				m_InitialShadowScale = shadow.localScale;
			
			if (info.Type == SailboatBoatType.Speedboat)			
				shadow.localScale = m_InitialShadowScale * 0.8f;
			else if (info.Type == SailboatBoatType.Yacht)
				shadow.localScale = m_InitialShadowScale;
		}
		if (setHull)
			SetHull(info.HullPrefab);
		
		// Skill values are added to the model's stats before normalisation. For example, Speed 20
		// plus a skill of 30 gives 50, which becomes 0.5 after division by
		// NORMALIZATION_DENOMINATOR and is passed as the factor to Util.Lerp between the global
		// minimum and maximum.
		float accValue = info.Acceleration + accSkill;
		float spdValue = info.Speed + spdSkill;
		float turnValue = info.Steering + steerSkill;
		
		// Yachtsman assistance scales acceleration and speed by a multiplier that moves from
		// MaxYachtsmanPenalty to MinYachtsmanPenalty as yachtNormalizedSkill goes from 0 to 1.
		// YachtsmanEnabled is only set here and is never cleared.
		if (useYachtsman && info.Type == SailboatBoatType.Yacht)
		{			
			float lerp = yachtNormalizedSkill;
			YachtsmanPenalty = Mathf.Lerp(data.MaxYachtsmanPenalty, data.MinYachtsmanPenalty, lerp);
			YachtsmanSpeed = Mathf.Lerp(data.MinYachtsmanSpeed, data.MaxYachtsmanSpeed, lerp);
			accValue *= YachtsmanPenalty;
			spdValue *= YachtsmanPenalty;
			YachtsmanEnabled = true;
		}		
		
		BoatAcceleration = accValue / NORMALIZATION_DENOMINATOR;
		BoatSpeed = spdValue / NORMALIZATION_DENOMINATOR;
		BoatSteering = turnValue / NORMALIZATION_DENOMINATOR;		
		
		BoatSpeed = Util.Lerp(data.MinimumBoatSpeed, data.MaximumBoatSpeed, BoatSpeed);
		BoatAcceleration = Util.Lerp(data.MinimumBoadAcceleration, data.MaximumBoatAcceleration, BoatAcceleration);
		BoatSteering = Util.Lerp(data.MinimumBoatSteering, data.MaximumBoatSteering, BoatSteering);
		
		
		// Rigidbody and physics-child settings come straight from the info. CachePhysics runs last
		// because it derives values from FastSpeedValue, BoatAcceleration and BoatSpeed.
		Type = info.Type;
		m_Rigidbody.mass = info.Mass;
		
		m_Rigidbody.drag = info.Drag;
		m_Rigidbody.angularDrag = info.AngDrag;	
		Physics.SlowRotateSpeed = info.SlowRotateSpeed;
		Physics.FastRotateSpeed = info.FastRotateSpeed;
		Physics.FastSpeedValue = info.FastSpeedValue;
		CachePhysics();
	}
	
	[ContextMenu("Cache physics")]
	public void CachePhysics()
	{
		m_fWaypointToleranceSqr = WaypointTolerance * WaypointTolerance;
		m_fFastSpeedValueInv = 1.0f / Physics.FastSpeedValue;
		// m_fDrag equals BoatSpeed / (BoatAcceleration + BoatSpeed). With a per-step gain equal to
		// BoatAcceleration, as for a speedboat at Thrust 1, CalculatePhysics settles where (v + a)
		// * m_fDrag = v, that is v = BoatSpeed. Example: a = 1 and s = 25 give m_fDrag = 25/26,
		// and the speed settles at 25.
		m_fDrag = 1.0f - BoatAcceleration / (BoatAcceleration + BoatSpeed );
	}

	public void ApplyPhisics()
	{
		// Free movement: straight along the current forward direction at m_fVelocity, turning at
		// m_fRotationDelta, both scaled by the step.
		CalculatePhysics();
        
        MovePosition(m_Transform.position + m_Transform.forward * m_fVelocity * m_fTimeDelta);
        MoveRotation(new Vector3(0, -m_fRotationDelta, 0) * m_fTimeDelta);
	}
	
	/// <summary>
	/// Moves along the spline for one step and returns whether the boat is still following it. With
	/// WaypointTolerance near 0 the boat is placed directly on the spline. Otherwise it steers with
	/// physics toward a target that advances along the spline. After the end of a non-looping path
	/// the boat moves freely and false is returned.
	/// </summary>
	public bool FallowSpline(RNS spline)
	{
		if (m_fLastSplinePosition >= 1.0f)
		{
			if (LoopPath)
			{
				// The start point is not re-read after a loop, so the first direction after
				// looping is measured from the last placed point.
				m_fLastSplinePosition = 0f;
			}
			else
			{
				ApplyPhisics();
				return false;
			}
		}
		else if (m_fLastSplinePosition == 0.0f)
		{
			m_SplinePrevPosition = spline.GetPosition(0);
		}
		
		CalculatePhysics();		
		if (Util.Approximately(WaypointTolerance, 0.0f, 0.01f))
		{
			// Advances the spline parameter by the distance travelled this step multiplied by
			// spline.LengthInv.
			float fStep = m_fVelocity * m_fTimeDelta;
			fStep *= spline.LengthInv;
			m_fLastSplinePosition += fStep;
			if (m_fLastSplinePosition < 1.0f)
			{
				Vector3 position = spline.GetPosition(m_fLastSplinePosition);
				position.y = 0;
				Vector3 dir = position - m_SplinePrevPosition;
				m_SplinePrevPosition = position;				

				// Signed yaw of the travel direction. The cross product's y is -dir.x, so a
				// direction of (1,0,0) gives +90 and (-1,0,0) gives -90, matching Unity's yaw.
				float angle = Vector3.Angle(dir, Vector3.forward) * ((Vector3.Cross(dir, Vector3.forward).y > 0.0f) ? -1 : 1);
				// When the step is near zero the boat is not moved, so a zero direction never
				// resets the heading.
				if (!Util.Approximately(fStep, 0.0f))
				{
					MovePosition(position);
					MoveRotation(Quaternion.Euler(0.0f, angle, 0.0f));
				}
				
				return true;
			}
			else
			{
				// Past the end nothing moves on this call; the next call either resets the loop or
				// switches to free movement.
				return LoopPath;
			}
		}
		else
		{
			// The target only advances once the boat is within WaypointTolerance of it, and then
			// by this step's distance, so a boat that falls behind keeps chasing the old point.
			if ((m_Transform.position - m_SplinePrevPosition).sqrMagnitude < m_fWaypointToleranceSqr)
			{
				float fStep = m_fVelocity * m_fTimeDelta;
				fStep *= spline.LengthInv;
				m_fLastSplinePosition += fStep;
				Vector3 position = spline.GetPosition(m_fLastSplinePosition);
				position.y = 0;
				m_SplinePrevPosition = position;
				MoveTowards(position);
			}
			else
			{
				MoveTowards(m_SplinePrevPosition);
			}
			
	        MovePosition(m_Transform.position + m_Transform.forward * m_fVelocity * m_fTimeDelta);			
			MoveRotation(new Vector3(0, -m_fRotationDelta, 0) * m_fTimeDelta);
			
			return LoopPath || m_fLastSplinePosition < 1.0f;
		}		
	}
	
	public void CalculatePhysics()
	{
		// If the real speed falls below DRAG times the tracked speed, the tracked speed is lowered
		// to real / DRAG; for example, tracked 10 and real 5 give about 5.21. When m_fVelocity is
		// 0 the ratio is infinite or NaN, the test is false, and the tracked speed is kept.
		float fVelocityCur = m_Rigidbody.velocity.magnitude;
		float fVelocityOffseted = fVelocityCur / m_fVelocity;	
		if (DRAG - fVelocityOffseted > 0.001f)
		{
			m_fVelocity = fVelocityCur * DRAG_INV;
		}
		
		m_fRotationDelta = 0;
		// Steering of 1 degree or less is ignored. The rotate speed blends from slow to fast by
		// m_fVelocity / FastSpeedValue, which Mathf.Lerp clamps to 0..1. Example: at speed 4 with
		// FastSpeedValue 8 and rates 0.5 and 1, it is 0.75 times SteerAngle times
		// SteerSensetivity, then times BoatSteering.
		if (Mathf.Abs(SteerAngle) > 1)
		{
			float fRotateSpeed = Mathf.Lerp(Physics.SlowRotateSpeed, Physics.FastRotateSpeed, m_fVelocity * m_fFastSpeedValueInv);
			m_fRotationDelta = SteerAngle * fRotateSpeed * SteerSensetivity;
		}
		m_fRotationDelta *= BoatSteering;
		float fNewVelocityDelta = 0.0f;
		// Yachts gain speed from the sail-quality curve scaled by the global wind multiplier;
		// other boats gain it from Thrust.
		if (Type == SailboatBoatType.Yacht)
		{
            fNewVelocityDelta = GetSailQuality(BoatAgainstWindAngle, SailAngle) * BoatAcceleration * GlobalGameData.Get().WindMultiplier;
		}
		else 
		{
			fNewVelocityDelta = BoatAcceleration * Thrust;
		}

        if (IsInBufferZone)
        {
            fNewVelocityDelta = 0.0f;
        }        
		
		float fNewVelocity = m_fVelocity + fNewVelocityDelta;
		// m_fDrag is kept while it does not lose speed; when it would, DRAG is used instead. With
		// no gain, a speed of 10 becomes about 9.6.
		float fBackupDrag = m_fDrag;
		
		float fNewVelocityTemp = fNewVelocity * fBackupDrag;
		if (fNewVelocityTemp < m_fVelocity)
		{
			fBackupDrag = DRAG;
			fNewVelocityTemp = fNewVelocity * fBackupDrag;
		}
		m_fVelocity = fNewVelocityTemp;
		m_fVelocityDelta = fNewVelocityDelta * fBackupDrag;
	}
	
	public void UpdateYachtsman()
	{
		// Turns the sail toward the optimal angle by at most YachtsmanSpeed degrees per second,
		// with both angles limited to ±89.5. At 30 degrees per second and a 0.02 s frame, that is
		// 0.6 degrees per call.
		float angle1 = Mathf.Clamp(SailAngle, - 89.5f, 89.5f);
		float angle2 = Mathf.Clamp(OptimalSailAngle, - 89.5f, 89.5f);
		float step = Mathf.DeltaAngle(angle1, angle2);
		
		float fLimit = YachtsmanSpeed * Time.deltaTime;
		step = Mathf.Clamp(step, - fLimit, fLimit);
		angle1 += step;
		SailAngle = angle1;		
	}
	
	/// <summary>
	/// When GetRange returns false (wind angle beyond ±90), the angle is clamped into the range.
	/// Otherwise an angle inside the range returns 0 and an angle outside it is returned unchanged.
	/// </summary>
	public float GetClampedAngle(float fAngle)
	{
		float fMin, fMax;
		if (!GetRange(out fMin, out fMax))
		{
			return Mathf.Clamp(fAngle, fMin, fMax);
		}
		else
		{
			if (fAngle == Mathf.Clamp(fAngle, fMin, fMax))
				return 0.0f;
			else
				return fAngle;
		}
	}
	
	/// <summary>
	/// For wind angles beyond ±90 it returns false, with a range from 0 to the angle's distance
	/// from 180: 120 gives [0, 60] and -120 gives [-60, 0]. Otherwise it returns true, with a range
	/// opposite in sign to the wind angle: -40 gives [0, 40] and 40 gives [-40, 0]. From ±85
	/// onward, the open end is fixed at ±90.
	/// </summary>
	public bool GetRange(out float fMin, out float fMax)
	{
		float fBoatAgainstWindAngle = BoatAgainstWindAngle;
		if (Mathf.Abs(fBoatAgainstWindAngle) > 90)
		{
			fMin = 0.0f;
			fMax = -Mathf.DeltaAngle(180, fBoatAgainstWindAngle);
			if (fMax < 0.0f)
			{
				fMin = fMax;
				fMax = 0.0f;
			}
			return false;
		}
		else
		{
			if (fBoatAgainstWindAngle < 0)
			{
				fMin = 0.0f;
				fMax = (fBoatAgainstWindAngle > -85) ? -fBoatAgainstWindAngle : 90.0f;
			}
			else
			{
				fMax = 0.0f;
				fMin = (fBoatAgainstWindAngle < 85) ? -fBoatAgainstWindAngle : -90.0f;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Ratio of this sail angle's quality to the optimal angle's, between 0 and 1. It is 0 in the
	/// buffer zone, or when even the optimal angle yields no speed, as in the dead angle.
	/// </summary>
	public float EvaluateSailAngle(float fSailAngle)
	{
        if (IsInBufferZone)
        {
            return 0;
        }
		float fBestSail = GetSailQuality(BoatAgainstWindAngle, OptimalSailAngle);
		float fCurSail = GetSailQuality(BoatAgainstWindAngle, fSailAngle);
		if (fBestSail == 0.0f)	
			return 0.0f;
		return Mathf.Clamp01(fCurSail / fBestSail);
	}

    /// <summary>
    /// Sets SteerAngle to the signed yaw difference from the current heading to the target,
    /// ignoring height.
    /// </summary>
    protected virtual void MoveTowards(Vector3 position)
	{
		Vector3 rel = position - m_Transform.position;
		rel.y = 0.0f;
		SteerAngle = Mathf.DeltaAngle(m_Transform.eulerAngles.y, Quaternion.LookRotation(rel).eulerAngles.y);
	}	
	
	/// <summary>
	/// Kinematic bodies are moved directly. Dynamic bodies get a horizontal velocity change that
	/// covers the offset in one step, leaving their vertical velocity untouched.
	/// </summary>
	protected void MovePosition(Vector3 newPosition) 
	{
		if (m_Rigidbody.isKinematic)
		{
			m_Rigidbody.MovePosition(newPosition);
		}
		else
		{
			newPosition.y = 0;
			Vector3 rel = newPosition - m_Transform.position;
			Vector3 velocity = rel * m_fTimeDeltaInv;
			Vector3 delta = velocity - m_Rigidbody.velocity;
			delta.y = 0.0f;
			m_Rigidbody.AddForce(delta, ForceMode.VelocityChange);
		}
	}	
	
	/// <summary>
	/// For dynamic bodies the per-axis difference is passed as current minus new. The Vector3
	/// overload negates it, so the angular velocity reaches the target orientation in one step.
	/// </summary>
	protected void MoveRotation(Quaternion newOrientation) 
	{
		if (m_Rigidbody.isKinematic)
		{
			m_Rigidbody.MoveRotation(newOrientation);
		}
		else
		{	
			Vector3 newEuler = newOrientation.eulerAngles;
			Vector3 curEuler = m_Transform.eulerAngles;
			Vector3 euler = new Vector3(
			Mathf.DeltaAngle(newEuler.x, curEuler.x),
			Mathf.DeltaAngle(newEuler.y, curEuler.y),
			Mathf.DeltaAngle(newEuler.z, curEuler.z));
			
			MoveRotation(euler);
		}
	}
	
	/// <summary>
	/// Takes this step's rotation in degrees with its sign flipped; dynamic bodies receive it as
	/// angular velocity in radians per second. Example: ApplyPhisics passes -m_fRotationDelta * dt
	/// on y, which gives m_fRotationDelta degrees per second.
	/// </summary>
	protected void MoveRotation(Vector3 deltaAngle)
	{
		if (m_Rigidbody.isKinematic)
		{
			m_Rigidbody.MoveRotation(m_Rigidbody.rotation * Quaternion.Euler(-deltaAngle));
		}
		else
		{
			deltaAngle *= Mathf.Deg2Rad * m_fTimeDeltaInv;
			m_Rigidbody.angularVelocity = -deltaAngle;
		}
	}

	/// <summary>
	/// The physics curves only cover non-negative boat angles, so a negative wind angle is mirrored
	/// together with the sail angle.
	/// </summary>
	protected float GetSailQuality(float fBoatAngle, float fSailAngle)
	{
		if (fBoatAngle >= 0)
			return Physics.GetSpeed( fBoatAngle, fSailAngle);
		return Physics.GetSpeed(-fBoatAngle,-fSailAngle);
	}
	
	
	private float CalcOptimalSailAngle()
	{
		float fBoatAngle = BoatAgainstWindAngle;
		if (fBoatAngle > 0)
			return Physics.GetOptimalAngle(fBoatAngle);
		return - Physics.GetOptimalAngle(-fBoatAngle);
	}
	
	private float CalcBoatAgainstWindAngle()
	{
		// Signed difference in degrees from the boat's Angle to the global wind angle, wrapped by
		// DeltaAngle into the -180..180 range.
		return Mathf.DeltaAngle(Angle, GlobalGameData.Get().WindAngle);
	}
    
    private float CalcForceOnSail()
	{
        
        // Dot product of the mast direction and the wind normal; its sign drives the bend
        // direction in Update.
        return Vector3.Dot(SailVector, GlobalGameData.Get().WindNormal);
    }
	
	/// <summary>
	/// Replaces the hull with a new instance of the prefab, keeping the old mesh's local scale and
	/// position, then rebinds the mast and animation states. m_Mesh must already be set, as it is
	/// by Awake. A null prefab only logs an error.
	/// </summary>
	private void SetHull(GameObject hullPrefab)
	{
		if (hullPrefab != null)
		{
			GameObject newHull = Instantiate(hullPrefab) as GameObject;
			newHull.transform.parent = transform;
			
			Vector3 scale = m_Mesh.localScale;
			Vector3 position = m_Mesh.localPosition;
			m_Mesh.parent = null;
			DestroyObject(m_Mesh.gameObject);
			
			m_Mesh = newHull.transform;
			m_Mesh.localScale = scale;
			m_Mesh.localPosition = position;
			
			SetHull(m_Mesh);
		}
		else
		{
			Debug.LogError(transform.name + " - Proba ustawienia pustego prefaba");
		}
	}

    private void SetHull(Transform mesh)
    {
        // If the mesh has no Animation, the states from the previous hull are kept; if any state
        // is missing, setup is skipped. The bend clips clamp, so their normalizedTime holds a
        // pose, while the flap loops.
        m_MastJoint = mesh.FindChild("joint1");
        if (mesh.animation)
        {
            m_BendLeft = mesh.animation["w_lewo"];
            m_BendRight = mesh.animation["w_prawo"];
            m_Flap = mesh.animation["flap"];
        }
		if (m_BendLeft == null || m_BendRight == null || m_Flap == null)
			return;
        m_BendLeft.layer = 10;
        m_BendRight.layer = 10;
        m_Flap.layer = 10;

        m_BendLeft.wrapMode = WrapMode.ClampForever;
        m_BendRight.wrapMode = WrapMode.ClampForever;
        m_Flap.wrapMode = WrapMode.Loop;

        m_BendLeft.blendMode = AnimationBlendMode.Blend;
        m_BendRight.blendMode = AnimationBlendMode.Blend;
        m_Flap.blendMode = AnimationBlendMode.Blend;

        m_BendLeft.weight = 1.0f;
        m_BendRight.weight = 1.0f;
        m_Flap.weight = 1.0f;
    }
}
