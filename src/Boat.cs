using UnityEngine;

[AddComponentMenu("Scripts/BOAT/Boat")]

/// <summary>
/// Class that handles acceleration, throttle, sail quality and propper sounds.
/// </summary>
public class Boat : SailboatBoat
{
	#region Members
    /// <summary>
    /// Full sail effect is used when abs(sail angle) is greater than this value (0-1)
    /// </summary>
    public float FullSailPercent;
    public MeshRenderer	TurnAroundText; /// Used to display "TURN AROUND NOW!" text when player reachs the end of a track.
    public Transform		LookAtMe = null;
	public bool			DebugFreeSail = false; /// There's no such thing as bad angles. Used for map design.
	
	#region Audio
	public  ParticleEmitter[] SailAngleEmitter = null; ///Particle effect used to show quality of current sailing angle.
	
	public AnimationCurve _SpeedboatSoundCurve = null; /// ModSynth curve.
	
	private ManagedSound m_AudioSailFree 	= null; 
	private ManagedSound m_AudioSailFull 	= null; 
	private ManagedSound m_AudioSlide 		= null; 
	private ManagedSound m_AudioScooterThrottle	 = null; 
	#endregion
	
	#region Sail_Colors
	public Color BadSailAngleColor 		= Color.red;
	public Color GoodSailAngleColor 	= Color.green;
	#endregion
	
	#region PrivateFields
	private Mesh			m_SailMesh = null;
	private Renderer 		m_SailRenderer = null;
	private Color[]			m_ColorsBuffer = null;
	
	private float m_ModulationRatio = 0;
	private float m_ThrustRatio  = 0;
	#endregion
	#endregion
	
	#region Sound_Parameters
	public float SoundModulationSpeed 	= 10.0f;
	public float MinPitch				= 0.3f;
	public float PitchDelay				= 2.0f;
	#endregion
	
	private float m_Pitch = 0;
	private Transform m_MainCameraTransform;
	
	/// <summary>
	/// False while the boat sounds are playing.
	/// Setting it stops or plays all boat sounds.
	/// </summary>
	public bool Mute
    {
        get
        {
            // The mute state is read from the slide sound only. The other three sounds are assumed
            // to be playing or stopped along with it.
            return m_AudioSlide.isPlaying == false;
        }

        set
        {
            // Sounds are only stopped or started when the state really changes, so they do not
            // restart while already playing.
            if (Mute == false && value == true)
            {
                m_AudioSlide.Stop();
                m_AudioSailFull.Stop();
                m_AudioSailFree.Stop();
                m_AudioScooterThrottle.Stop();
            }

            if (Mute == true && value == false)
            {
                m_AudioSlide.Play();
                m_AudioSailFull.Play();
                m_AudioSailFree.Play();
                m_AudioScooterThrottle.Play();
            }
        }
    }

    /// <summary>
    /// Used to setup "TURN AROUND NOW!" message.
    /// </summary>
    /// <returns>Boolean.</returns>
	public override bool IsInBufferZone
	{
		get
		{
			if(DebugFreeSail)
				return false;
						
			
			Vector3 vDir = m_Transform.forward;
			float fX = m_Transform.position.x;
			float fZ = m_Transform.position.z; 
			GlobalGameData Data = GlobalGameData.Get();
			Rect mapSize = Data.MapSize;
			float fMinX = mapSize.xMin + Data.BufferWidth;
			float fMaxX = mapSize.xMax - Data.BufferWidth;
			float fMinZ = mapSize.yMin + Data.BufferWidth;
			float fMaxZ = mapSize.yMax - Data.BufferWidth; 

			// The boat counts as in the buffer zone only when it is inside the margin and still
			// heading outward. Turning back clears the message. The map's y values are used as
			// world z.
			if((vDir.x > 0 && fX > fMaxX) || (vDir.x < 0 && fX < fMinX))
				return true;
			else if((vDir.z > 0 && fZ > fMaxZ) || (vDir.z < 0 && fZ < fMinZ))
				return true;
			
			return false;
		}
	}
	
	/// <summary>
	/// Initializes sounds.
	/// </summary>
	public override void Awake()
    {
        base.Awake();		
		
		m_AudioSailFree 			= (ManagedSound)Util.FindChildComponent(m_Transform,"AudioSailFree",typeof(ManagedSound)); 
		m_AudioSailFull 			= (ManagedSound)Util.FindChildComponent(m_Transform,"AudioSailFull",typeof(ManagedSound)); 
		m_AudioSlide 				= (ManagedSound)Util.FindChildComponent(m_Transform,"AudioSlide",typeof(ManagedSound)); 
		m_AudioScooterThrottle 		= (ManagedSound)Util.FindChildComponent(m_Transform,"AudioScooterThrottle",typeof(ManagedSound));

		// Camera.main is read once here, so the text keeps facing the camera found at Awake even
		// if the main camera changes later.
		m_MainCameraTransform		= Camera.mainCamera.transform;
    }
	
	/// <summary>
	/// Finds the info of the player selected boat by GlobalGameData.Instance.PlayerBoatName
	/// and sets it up with the player's skills.
	/// </summary>
	public void Start()
    {
        SailboatBoatInfo info = SailboatBoatSettings.Instance[GlobalGameData.Instance.PlayerBoatName];
        if (info != null)
        {
        	// Setup GlobalGameData
			GlobalGameData data = GlobalGameData.Get();
		            
            SetBoatInfo(
                info, 
                data.GetSkill(Skill.Acceleration).Value,
                data.GetSkill(Skill.Speed).Value,
                data.GetSkill(Skill.Agility).Value,
                data.GetSkill(Skill.Sails).NormalizedValue,
                SailboatPrefs.ForcedAutoSail,
                true);

            SailboatLapCounter lcounter = GetComponent<SailboatLapCounter>();
            lcounter.Name = SailboatPrefs.PlayerName;
        }
		
		if(Type == SailboatBoatType.Yacht)
		{
			// Only the sailing yacht has a sail renderer. Update uses it only for this type.
			m_SailRenderer = m_MastJoint.FindChild("Sail").renderer;
		}
		
		m_Pitch = 0;
    }
	/// <summary>
	/// Called every frame.
	/// Cool_Down_Variable is used for flawless sound transitions.
	/// </summary>
	public override void Update()
    {
        base.Update();
			   

		//Setup TURN Around text correctly
		if(TurnAroundText != null)
		{
			//Look at Camera.
			if(IsInBufferZone == true)	
			{
				TurnAroundText.enabled = true;
				TurnAroundText.transform.rotation = m_MainCameraTransform.rotation;
			}
			else
			{
				TurnAroundText.enabled = false;
			}
		}
		
	    // With a deltaTime-scaled lerp factor, the volumes ease toward their targets at roughly
	    // the same speed at any frame rate.
	    float COOL_DOWN_VARIABLE = 2.0f*Time.deltaTime;
		
		if(Type == SailboatBoatType.Yacht)
		{
			// The throttle sound is kept silent on the sailing boat. The other boat types use only
			// the throttle sound.
			m_AudioScooterThrottle.volume = 0;
			
			if(Mute == false)
			{		
				if(Mathf.Abs(ForceOnSail) > FullSailPercent)
				{		
					m_AudioSailFull.volume = Mathf.Lerp(m_AudioSailFull.volume, m_AudioSailFull.maxVolume, COOL_DOWN_VARIABLE);	
					m_AudioSailFree.volume = Mathf.Lerp(m_AudioSailFree.volume, 0, COOL_DOWN_VARIABLE);
				} else {
					m_AudioSailFull.volume = Mathf.Lerp(m_AudioSailFull.volume, 0, COOL_DOWN_VARIABLE);
					m_AudioSailFree.volume = Mathf.Lerp(m_AudioSailFree.volume, m_AudioSailFree.maxVolume, COOL_DOWN_VARIABLE);
				}
				
				bool bIsHighSpeed = m_fVelocity >= Physics.MaxSpeed*HighSpeedPercent;		
				if(bIsHighSpeed)
				{
					m_AudioSlide.volume = Mathf.Lerp(m_AudioSlide.volume, m_AudioSlide.maxVolume, COOL_DOWN_VARIABLE);
				} else {
					m_AudioSlide.volume	= Mathf.Lerp(m_AudioSlide.volume, 0, COOL_DOWN_VARIABLE);
				}
			}
			
			for(int i=0; i != SailAngleEmitter.Length; i++)
            {
				SailAngleEmitter[i].emit = (IsOptimalSailAngle && !IsInDeadAngle);
            }
			
			// CurrentAngleQuality runs from 0 (bad color) to 1 (good color).
			Color color = Color.Lerp(BadSailAngleColor, GoodSailAngleColor, CurrentAngleQuality);
			m_SailRenderer.material.color = color;
		} else {
			m_AudioSailFull.volume  = 0;
			m_AudioSailFree.volume = 0;
			m_AudioSlide.volume = 0;
			m_ThrustRatio = Mathf.Lerp(m_ThrustRatio,Thrust,PitchDelay*Time.deltaTime);
			// The pitch runs from MinPitch at no thrust to the modulated curve value at full
			// thrust. m_ThrustRatio follows Thrust over about 1/PitchDelay seconds.
			m_AudioScooterThrottle.Audio.pitch = m_Pitch = Mathf.Lerp(MinPitch,Modulate(),m_ThrustRatio);
		}
		
    }
	
	#region ModSynth
	private float Modulate()
	{
		m_ModulationRatio += Time.deltaTime*SoundModulationSpeed;
		// Only the fractional part is kept, so the curve is sampled in [0,1) and repeats
		// SoundModulationSpeed times a second.
		float t = m_ModulationRatio - Mathf.Floor(m_ModulationRatio);
		return _SpeedboatSoundCurve.Evaluate(t);
	}
	#endregion
}
