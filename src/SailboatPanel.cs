/*
 * Root of the in-game GUI, which builds its controls from prefabs according to a set of mode
 * properties. Each mode setter acts only when the value changes: it drops the control it currently
 * holds, stores the new mode and instantiates the matching prefab as a child. Modes of None, or
 * values without a case, create nothing. Enabled forwards to the speed, steer and plane
 * controllers, and Visible switches every child's whole hierarchy.
 */
using System;
using UnityEngine;

[AddComponentMenu("Scripts/GUI/GamePanel/SailboatPanel")]
public class SailboatPanel
	: MonoBehaviour
{
    #region API

	/// <summary>
	/// This is write-only. It reaches every direct child recursively, including the controls the
	/// mode setters created.
	/// </summary>
	public bool Visible
	{
		set
		{
			var transform = this.transform;

			for(int i = 0 ; i < transform.childCount ; i++)
			{
				transform.GetChild(i).gameObject.SetActiveRecursively(value);
			}
		}
	}

	public SailboatBoatController SpeedController
	{
		get
		{
			return m_SpeedController;
		}
		// The previous controller's game object is destroyed before the new reference is stored,
		// so the panel owns whichever controller it holds.
		set
		{
			if(m_SpeedController != null)
			{
				Util.Destroy(m_SpeedController.gameObject);
				m_SpeedController = null;
			}

			m_SpeedController = value;
		}
	}

	public SailboatBoatController SteerController
	{
		get
		{
			return m_SteerController;
		}
		set
		{
			if(m_SteerController != null)
			{
				Util.Destroy(m_SteerController.gameObject);
				m_SteerController = null;
			}

			m_SteerController = value;
		}
	}

	public SpeedControlMode SpeedMode
	{
		get
		{
			return m_SpeedMode;
		}
		// Destroying the old controller is left to the SpeedController setter, which only runs
		// when a prefab case matches. For None, the current controller stays in place.
		set
		{
			if(value != m_SpeedMode)
			{
				m_SpeedMode = value;

				switch(value)
				{
				case SpeedControlMode.SailHorizontal:
					// Instantinate returns a Component, hence the cast. A null prefab throws
					// ArgumentNullException with the mode name as its message.
					SpeedController = (SailboatBoatController)Instantinate(PrefabSailHorizontal, SpeedControlMode.SailHorizontal);
					break;
				case SpeedControlMode.SailVertical:
					SpeedController = (SailboatBoatController)Instantinate(PrefabSailVertical, SpeedControlMode.SailVertical);
					break;
				case SpeedControlMode.SailYachtsman:
					SpeedController = (SailboatBoatController)Instantinate(PrefabSailYachtsman, SpeedControlMode.SailYachtsman);
					break;
				case SpeedControlMode.Thrust:
					SpeedController = (SailboatBoatController)Instantinate(PrefabThrust, SpeedControlMode.Thrust);
					break;
				
				case SpeedControlMode.None:
				default:
					break;
				}
			}
		}
	}

	public SteerControlMode SteerMode
	{
		get
		{
			return m_SteerMode;
		}
		set
		{
			// As with speed, the old steer controller is only replaced when one of the three
			// prefab cases runs.
			if(value != m_SteerMode)
			{
				m_SteerMode = value;

				switch(value)
				{
				case SteerControlMode.Casual:
					SteerController = (SailboatBoatController)Instantinate(PrefabSteerCasual, SteerControlMode.Casual);
					break;
				case SteerControlMode.Pro:
					SteerController = (SailboatBoatController)Instantinate(PrefabSteerPro, SteerControlMode.Pro);
					break;
				case SteerControlMode.Speedboat:
					SteerController = (SailboatBoatController)Instantinate(PrefabSteerSpeedboat, SteerControlMode.Speedboat);
					break;
				
				case SteerControlMode.None:
				default:
					break;
				}
			}
		}
	}
	
	public RaceMode GamePanel
	{
		get
		{
			return m_GamePanelMode;
		}
		set
		{
			// The equality check makes reassigning the current mode a no-op, with nothing
			// destroyed or rebuilt.
			if(value != m_GamePanelMode)
			{
				// The old panel is destroyed before the mode is stored. Any RaceMode without a
				// case ends with no panel at all.
				if(m_GamePanel != null)
				{
					Util.Destroy(m_GamePanel.gameObject);
					m_GamePanel = null;
				}

				m_GamePanelMode = value;
				
				switch(value)
				{
				case RaceMode.Duel:
					m_GamePanel = (SailboatGamePanel)Instantinate(PrefabPanelDuel, RaceMode.Duel);
					break;
				case RaceMode.Race:
					m_GamePanel = (SailboatGamePanel)Instantinate(PrefabPanelRace, RaceMode.Race);
					break;
				case RaceMode.TimeAttack:
					m_GamePanel = (SailboatGamePanel)Instantinate(PrefabPanelTimeAttack, RaceMode.TimeAttack);
					break;
				
				default:
					break;
				}
			}
		}
	}
	
	public WindControlMode WindMode
	{
		get
		{
			return m_WindMode;
		}
		set
		{
			// Wind, checkpoint and plane follow the same pattern as the game panel: destroy first,
			// then create for a matching case only.
			if(value != m_WindMode)
			{
				if(m_WindController != null)
				{
					Util.Destroy(m_WindController.gameObject);
					m_WindController = null;
				}
				
				m_WindMode = value;
				
				switch(value)
				{
				case WindControlMode.DisplayOnly:
					m_WindController = (SailboatWindController)Instantinate(PrefabWindDisplay, WindControlMode.DisplayOnly);
					break;
				case WindControlMode.DisplayAndControl:
					m_WindController = (SailboatWindController)Instantinate(PrefabWindControl, WindControlMode.DisplayAndControl);
					break;

				case WindControlMode.None:
				default:
					break;
				}
			}
		}
	}
	
	public bool SailEnabled
	{
		get
		{
			// This state is derived from whether a sail display exists, not from a stored flag.
			// True creates one, and false destroys it.
			return m_SailController != null;
		}
		set
		{
			if(value != SailEnabled)
			{
				if(m_SailController != null)
				{
					Util.Destroy(m_SailController.gameObject);
					m_SailController = null;
				}
				if(value == true)
				{
					// There is no mode for the sail display, so null is passed; a missing prefab
					// still gets its argument error.
					m_SailController = (SailboatSailDisplay)Instantinate(PrefabSailDisplay, null);
				}
			}
		}
	}
	
	public CheckpointNotifyMode CheckpointMode
	{
		get
		{
			return m_CheckpointMode;
		}
		set
		{
			if(value != m_CheckpointMode)
			{
				if(m_CheckpointPanel != null)
				{
					Util.Destroy(m_CheckpointPanel.gameObject);
					m_CheckpointPanel = null;
				}

				m_CheckpointMode = value;
				
				switch(value)
				{
				case CheckpointNotifyMode.AlwaysVisible:
					m_CheckpointPanel = (SailboatCheckpointNotify)Instantinate(PrefabPanelCheckpointAlways, CheckpointNotifyMode.AlwaysVisible);
					break;
				case CheckpointNotifyMode.OnCheckpoint:
					m_CheckpointPanel = (SailboatCheckpointNotify)Instantinate(PrefabPanelCheckpointOnCollect, CheckpointNotifyMode.OnCheckpoint);
					break;

				case CheckpointNotifyMode.None:
				default:
					break;
				}
			}
		}
	}
	
	public PlaneControlMode PlaneMode
	{
		get
		{
			return m_PlaneMode;
		}
		set
		{
			if(value != m_PlaneMode)
			{
				if(m_PlaneController != null)
				{
					Util.Destroy(m_PlaneController.gameObject);
					m_PlaneController = null;
				}

				m_PlaneMode = value;
				
				switch(value)
				{
				case PlaneControlMode.Accelerometer:
					m_PlaneController = (SailboatPlaneController)Instantinate(PrefabPlaneAccelerometer, PlaneControlMode.Accelerometer);
					break;
				case PlaneControlMode.Cursor:
					m_PlaneController = (SailboatPlaneController)Instantinate(PrefabPlaneCursor, PlaneControlMode.Cursor);
					break;

				case PlaneControlMode.None:
				default:
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Only the steer, speed and plane controllers and this component are switched. The wind, sail,
	/// checkpoint and game panels are left as they are.
	/// </summary>
	public bool Enabled
	{
		get
		{
			return base.enabled;
		}
		set
		{
			if(m_SteerController != null)
			{
				m_SteerController.Enabled = value;
			}
			if(m_SpeedController != null)
			{
				m_SpeedController.Enabled = value;
			}
			
			if(m_PlaneController != null)
			{
				m_PlaneController.Enabled = value;
			}
			
			base.enabled = value;
		}
	}

	#endregion
	
	#region Public

	public SailboatBoatController PrefabSailHorizontal;
	public SailboatBoatController PrefabSailYachtsman;
	public SailboatBoatController PrefabSailVertical;
	
	[NullIsOK]
	public SailboatBoatController PrefabThrust;
	
	public SailboatBoatController PrefabSteerCasual;
	public SailboatBoatController PrefabSteerPro;
	public SailboatBoatController PrefabSteerSpeedboat;

	public SailboatWindController PrefabWindDisplay; 
	public SailboatWindController PrefabWindControl;
	
	public SailboatSailDisplay PrefabSailDisplay;

	public SailboatPlaneController PrefabPlaneAccelerometer; 
	public SailboatPlaneController PrefabPlaneCursor;

	public SailboatGamePanel PrefabPanelDuel;
	public SailboatGamePanel PrefabPanelRace;
	public SailboatGamePanel PrefabPanelTimeAttack;

	public SailboatCheckpointNotify PrefabPanelCheckpointAlways;
	public SailboatCheckpointNotify PrefabPanelCheckpointOnCollect;

	public GUICtrlZoomer Zoomer;
	public Camera _GuiCamera;

	#endregion
	
	#region Private

	private SailboatBoatController m_SpeedController;
	private SailboatBoatController m_SteerController;
	private SailboatGamePanel m_GamePanel;
	private SailboatWindController m_WindController;
	private SailboatSailDisplay m_SailController;
	private SailboatPlaneController m_PlaneController;
	private SailboatCheckpointNotify m_CheckpointPanel;

	SpeedControlMode m_SpeedMode;
	SteerControlMode m_SteerMode;
	RaceMode m_GamePanelMode;
	WindControlMode m_WindMode;
	PlaneControlMode m_PlaneMode;
	CheckpointNotifyMode m_CheckpointMode;
	
	#endregion
	
	#region Util

	/// <summary>
	/// Clones the prefab, prefixes its name with "#", places it under this panel at the local
	/// origin with no rotation, and gives any AlignToScreen the GUI camera. The enum value is used
	/// only for the exception message.
	/// </summary>
	private Component
	Instantinate(Component prefab, System.Enum value)
	{
		if(prefab == null)
		{
			throw new ArgumentNullException("prefab", Convert.ToString(value));
		}
		
		var instance = (Component)UnityEngine.Object.Instantiate(prefab);
		instance.name = "#" + instance.name;
		
		// Assigning the parent keeps the world pose, so the local position and rotation are reset
		// afterwards.
		instance.transform.parent = transform;
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localRotation = Quaternion.identity;

		AlignToScreen align = instance.GetComponent<AlignToScreen>();
		if(align != null)
		{
			align._ReferenceCamera = _GuiCamera;
		}
		
		return instance;
	}

	#endregion
}
