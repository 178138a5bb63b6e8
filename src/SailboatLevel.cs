/*
 * Runs one race course. The direct children carrying a SailboatBouy form the course in child
 * order. Start loads their checkpoints into a queue for ordered races or a table for unordered
 * ones. OnCheckpoint, called with the checkpoint that was passed, drops it, highlights the next
 * ones and counts laps until the finish time is set. Start must run before any checkpoint is
 * passed, since it fills these collections and finds the selector emitter. Current is a settable
 * static instance that is looked up lazily.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Random = UnityEngine.Random;


[AddComponentMenu("Scripts/Levels/SailboatLevel")]
public class SailboatLevel : MonoBehaviour
{
	private static string[] TextsUnderLapInfo =
	{
	  	"HURRY UP!",
		"GO FASTER!",
		"NICE LAP!"
	};
	
	public string FullName;
	
	public int NoOfLaps = 1;
	
	public float WindAngleOffet;
	
	public bool OrderDoesMatter = true;
	
	public float WindMultiplier = 1.0f;
	
	public bool IsRain;
	
	public GameObject TextOnWater;
	
	public GameObject CustomBoatRainPrefab;
	
	public GameObject CustomCameraRainPrefab;
	
	public bool IsFog;
	
	public Color FogColor = Color.black;
	
	public float FogDensity = 0.0035f;
	
	public bool ShowClouds = true;
	
	public Rect MapSize = new Rect(-256, -256, 512, 512);
	
	public Texture2D Fresnel;
	
	public Texture2D WaterBump;
	
	public float WaveScale = 0.087f;
	
	public Color LightColor;
	
	public Color WaterSpecularColor = Color.grey;
	
	public float WaterShininess;
	
	[HideInInspector]
	public float StartWidth = 50f;
	
	[HideInInspector]
	public float FinishWidth = 50f;

	public bool UseCustomFog;
	public string _MiniMapPath;
	public string _SkyBoxPath;
	public string _VignettePath;
	public float BaseWindAngle = 180f;
	[HideInInspector]
	public bool EditorSyncStartAndFinish;
	/// <summary>
	/// -1 means not yet set; IsFinished tests for a value of zero or more.
	/// </summary>
	private float m_fFinishTime = -1;
	private float m_fStartTime = -1;
	private int m_nCurrentLap = 0;
	/// <summary>
	/// Cached by CheckpointsCount; zero means not counted yet.
	/// </summary>
	private int m_nCheckpointsNo = 0;
	private static SailboatLevel s_Current;
	private ParticleEmitter m_Selector;
	private Material m_COSkyBoxMaterial;
	private Texture m_COMiniMapTexture;
	private Texture m_COVignetteTexture;
	
	Queue<SailboatBouyCheckpoint> m_qCheckpoints = new Queue<SailboatBouyCheckpoint>();
	
    /// <summary>
    /// Used as a set: keys are checkpoints and every value is null, so Count and Remove track the
    /// checkpoints still to pass in an unordered race.
    /// </summary>
    Hashtable m_dictCheckpoints = new Hashtable();
	
	#region Public properties
	
	public Material SkyBoxMaterial { get { return m_COSkyBoxMaterial; } }
	
	public Texture MiniMapTexture { get { return m_COMiniMapTexture; } }
	
	public Texture VignetteTexture { get { return m_COVignetteTexture; } }
	
	public float StartTime
	{
		get { return m_fStartTime; }
	}
	
	public float FinishTime
	{
		get { return m_fFinishTime; }
	}
	
	/// <summary>
	/// E.g. an offset of 30 on a base of 180 gives 210, which WindAngleNormalized maps to -150.
	/// </summary>
	public float WindAngle {
		get {
			return WindAngleOffet + BaseWindAngle;
		}
	}
	
	public float WindAngleNormalized {
		get {
			return Mathf.DeltaAngle(0, WindAngle);
		}
	}
	
	public RNS RNS {
		get {
			return (RNS) Util.FindChildComponent(transform, "#Path", typeof(RNS));
		}
	}
	
	/// <summary>
	/// Only direct children are scanned, in child order, and that order defines the course.
	/// </summary>
	public IEnumerable Boyes {
		get {
			for (int i = 0; i < transform.childCount ; i ++)
			{
				SailboatBouy bouy = transform.GetChild(i).GetComponent<SailboatBouy>();
				
				if (bouy != null)
					yield return bouy;
			}
		}
	}
	
	public IEnumerable Checkpoints {
		get {
			foreach (SailboatBouy bouy in Boyes)
			{
				if (bouy.Checkpoint != null)
					yield return bouy.Checkpoint;
			}
		}
	}
	
	/// <summary>
	/// The first bouy in child order, or null when there are none; with a single bouy, StartBouy
	/// and FinishBouy are the same.
	/// </summary>
	public SailboatBouy StartBouy {
		get {
			foreach (SailboatBouy bouy in Boyes)
			{
				return bouy;
			}
			
			return null;
		}
	}
	
	public SailboatBouy FinishBouy {
		get {
			
			SailboatBouy bouy = null;
			foreach (SailboatBouy b in Boyes)
			{
				bouy = b;
			}
			return bouy;
		}
	}
	
	public SailboatBouyCheckpoint StartCheckpoint {
		get {
			foreach (SailboatBouyCheckpoint checkpoint in Checkpoints)
			{
				return checkpoint;
			}
			
			return null;
		}
	}
	
	public SailboatBouyCheckpoint FinishCheckpoint {
		get {
			
			SailboatBouyCheckpoint checkpoint = null;
			foreach (SailboatBouyCheckpoint c in Checkpoints)
			{
				checkpoint = c;
			}
			return checkpoint;
		}
	}
	
	/// <summary>
	/// True only when a sphere of radius 2 at the start checkpoint's position touches both the
	/// start and the finish colliders.
	/// </summary>
	public bool StartFinishCheckpointsAreOverlapping {
		get {
			Collider startCollider = StartCheckpoint.collider;
			Collider endCollider = FinishCheckpoint.collider;
			
			bool bFoundStart = false;
			bool bFoundEnd = false;
			
			Vector3 position = startCollider.transform.position;
			
			Collider[] overlaps = Physics.OverlapSphere(position, 2f);
			foreach (Collider collider in overlaps)
			{
				if (collider == endCollider)
				{
					bFoundEnd = true;
				}
				else if (collider == startCollider)
				{
					bFoundStart = true;
				}
			}
			
			
			return bFoundStart && bFoundEnd;
		}
	}
	
	/// <summary>
	/// Zwraca aktualny poziom.
	/// </summary>
	/// <value>
	/// The current.
	/// </value>
	public static SailboatLevel Current
	{
		get
		{
			if (s_Current == null)
				s_Current = (SailboatLevel)FindObjectOfType(typeof(SailboatLevel));
			
			return s_Current;
		}
		set
		{
			s_Current = value;
		}
	}
	
	public bool IsFinished
	{
		get { return m_fFinishTime >= 0f; }
	}
	
	/// <summary>
	/// World x and z map to the rect's x and y. E.g. a checkpoint at (10,0,0) with scale (4,1,2)
	/// and no rotation spans x 8..12 and y -1..1. With no checkpoints, min stays at float.MaxValue
	/// and max at float.MinValue.
	/// </summary>
	public Rect Dimensions
	{
		get
		{
			Rect result = new Rect();
			result.yMin = result.xMin = float.MaxValue;
			result.yMax = result.xMax = float.MinValue;
				
			foreach (SailboatBouyCheckpoint checkpoint in Checkpoints)
			{
				Vector3 position = checkpoint.transform.position;
				Vector3 size = checkpoint.transform.localScale;
				size.y = 0;
				size /= 2;
				// Rotating the half-size can make components negative; their sizes keep min below
				// max.
				size = checkpoint.transform.rotation * size;
				size.x = Mathf.Abs(size.x);
				size.z = Mathf.Abs(size.z);
				
				result.xMin = Mathf.Min(position.x - size.x, result.xMin);
				result.yMin = Mathf.Min(position.z - size.z, result.yMin);
				result.xMax = Mathf.Max(position.x + size.x, result.xMax);
				result.yMax = Mathf.Max(position.z + size.z, result.yMax);
			}
			
			return result;
		}
	}

	public int CheckpointsCount
	{
		get
		{
			// With no checkpoints the count stays zero, so the children are scanned again on every
			// call.
			if (m_nCheckpointsNo == 0)
			{
				foreach (SailboatBouyCheckpoint checkpoint in Checkpoints)
				{
					Util.NullFunction(checkpoint);
					m_nCheckpointsNo++;
				}
			}
			
			return m_nCheckpointsNo;
		}
	}
	
	public int CurrentCheckpointNo
	{
		get
		{
			// E.g. with 5 checkpoints and 3 still available, this gives 2.
			return CheckpointsCount - AvailableCheckpoints.Count;
		}
	}
	
	public SailboatBouyCheckpoint CurrentCheckpoint
	{
		get 
		{
			// An unordered race has no single current checkpoint, so this returns null there.
			if (OrderDoesMatter && m_qCheckpoints.Count > 0)
			{
				return m_qCheckpoints.Peek();
			}
			
			return null;
		}
	}
	
	#endregion
	
	#region Events
	
	/// <summary>
	/// Records the race start time and rewinds every animation state of this object to its first
	/// frame.
	/// </summary>
	public void OnStartLevel()
	{
		m_fStartTime = Time.time;
		
		if (animation != null)
		{
			animation.Play();
			
			foreach (AnimationState state in animation)
			{
				state.normalizedTime = 0;
			}
		}
	}
	
	public Transform GetOpponentPath(int pathNo)
	{
		// E.g. pathNo 2 looks up a direct child named "#PathEnemy2".
		string sPathName = "#PathEnemy" + pathNo;
		return transform.FindChild(sPathName);
	}
	
	/// <summary>
	/// Ignores checkpoints that are not active. Once the last available checkpoint is passed, the
	/// lap counter rises. With NoOfLaps 3, the first lap's end shows "LAP: 2/3" and refills the
	/// checkpoints; the third lap's end sets the finish time. After that the collections stay
	/// empty, so later calls do nothing.
	/// </summary>
	public void OnCheckpoint(SailboatBouyCheckpoint checkpoint)
	{
		//start
		if (AvailableCheckpoints.Count > 0)
		{
			if (IsActive(checkpoint))
			{
				UnselectCheckpoint(checkpoint);
				
				if (AvailableCheckpoints.Count > 0)
				{
					SelectNextCheckpoint(checkpoint);
				}
				else
				{
					m_nCurrentLap++;
					
					if (m_nCurrentLap < NoOfLaps)
					{
						InitCheckpoints(true);
						
						int nText = Random.Range(0, TextsUnderLapInfo.Length);
						
						DrawTextOnWater("LAP: {0}/{1}\n{2}", m_nCurrentLap + 1, NoOfLaps, TextsUnderLapInfo[nText]);
					}
					else
					{
print("m_fFinishTime - DrawTextOnWater ");		
						DrawTextOnWater("Race Finished!");
						
						m_fFinishTime = Time.time;
					}
				}
			}
		}
	}
	
	#endregion
	
	#region Behaviours
	/// <summary>
	/// An empty path skips loading; a resource of the wrong type leaves the field null because of
	/// the as cast.
	/// </summary>
	void Awake()
	{
		if (_SkyBoxPath.Length > 0)
			m_COSkyBoxMaterial = Resources.Load(_SkyBoxPath) as Material;
		
		if (_MiniMapPath.Length > 0)
			m_COMiniMapTexture = Resources.Load(_MiniMapPath) as Texture;
		
		if (_VignettePath.Length > 0)
			m_COVignetteTexture = Resources.Load(_VignettePath) as Texture;
	}
	
	void Start()
	{
		GlobalGameData.Get().MapSize = MapSize;
		
		// The selector is optional; every use of m_Selector checks it for null.
		GameObject selector = GameObject.FindGameObjectWithTag("BouySelector");
		if (selector != null)
		{
			m_Selector = selector.GetComponent<ParticleEmitter>();
		}
		
		InitCheckpoints(false);
		
		StartCoroutine(GetInitWindAngleCoroutine());
	}
	
	#endregion
	
	#region Private methods
	
	/// <summary>
	/// Adds to the collections without clearing them, so it relies on both being empty, as they are
	/// at the end of a lap.
	/// </summary>
	void InitCheckpoints(bool skipStart)
	{
		SailboatBouyCheckpoint start = StartCheckpoint;
		
		foreach (SailboatBouyCheckpoint checkpoint in Checkpoints)
		{
			if (!skipStart || checkpoint != start) // w przypadku nowego okranzia nie wymagamy odnalezienia 
			{
				m_qCheckpoints.Enqueue(checkpoint);
				m_dictCheckpoints[checkpoint] = null;
				checkpoint.Init();
			}
		}
		
		// For a new lap the second checkpoint in order is highlighted instead of the start; an
		// unordered race opens every checkpoint but the finish, as on leaving the start.
		if (skipStart)
		{
			if (!OrderDoesMatter)
			{
				SelectNextCheckpoint(start);
				return;
			}
			
			// With the start left out, the checkpoint at index 1 is the head of the refilled
			// queue, so that is the one highlighted.
			int i = 0;
			foreach (SailboatBouyCheckpoint checkpoint in Checkpoints)
			{
				if (i == 1)
				{
					start = checkpoint;
					break;
				}
				
				i++;
			}
		}
		
		SelectCheckpoint(start);
	}
	
	/// <summary>
	/// The white box is MapSize; the grey box is shrunk by BufferWidth on each side, e.g. 512 wide
	/// with a buffer of 16 gives 480.
	/// </summary>
	void OnDrawGizmos()
	{
		Rect box = MapSize;
		float width = 2 * GlobalGameData.Get().BufferWidth;
		
		Vector3 position = Vector3.zero;
		position.x += box.xMin + box.width / 2;
		position.z += box.yMin + box.height / 2;
		
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube(position, new Vector3(box.width, 5, box.height));
		
		Gizmos.color = Color.gray;
		Gizmos.DrawWireCube(position, new Vector3(box.width - width, 5, box.height - width));
	}
	
	/// <summary>
	/// Returns the queue for ordered races and the table for unordered ones. Their Count is the
	/// number of checkpoints left in this lap.
	/// </summary>
	private ICollection AvailableCheckpoints
	{
		get
		{
			if (OrderDoesMatter)
			{
				return m_qCheckpoints;
			}
			else
			{
				return m_dictCheckpoints;
			}
		}
	}
	
	[ContextMenu("Init")]
	void EditorInit()
	{
		foreach (SailboatBouy bouy in Util.GetChildren(transform, typeof(SailboatBouy)))
		{
			bouy.Init();
		}
	}
	
	[ContextMenu("Clean")]
	void EditorClean()
	{
		foreach (SailboatBouy bouy in Util.GetChildren(transform, typeof(SailboatBouy)))
		{
			bouy.Clean();
		}
	}
	
	/// <summary>
	/// Unlike the overload above, this one clears both collections first, then loads every
	/// checkpoint including the start and highlights the start.
	/// </summary>
	void InitCheckpoints()
	{
		m_qCheckpoints.Clear();
		m_dictCheckpoints.Clear();
		
		foreach (SailboatBouy bouy in Boyes)
		{
			SailboatBouyCheckpoint checkpoint = bouy.Checkpoint;
			if (checkpoint != null)
			{
				m_qCheckpoints.Enqueue(checkpoint);
				m_dictCheckpoints[checkpoint] = null;
				checkpoint.Init();
			}
		}
		
		SelectCheckpoint(StartCheckpoint);
	}
	
	/// <summary>
	/// Plays the animations from frame zero for a single frame and then stops them, so the values
	/// they drive are applied once at level load.
	/// </summary>
	IEnumerator GetInitWindAngleCoroutine()
	{
		if (animation != null)
		{
			foreach (AnimationState state in animation)
			{
				state.normalizedTime = 0;
			}

			animation.Play();
			
			yield return null;
			
			animation.Stop();
		}
	}
	
	/// <summary>
	/// In an ordered race only the head of the queue counts. In an unordered race any enabled
	/// checkpoint counts, and passing one also updates the castaway rescue count.
	/// </summary>
	bool IsActive(SailboatBouyCheckpoint checkpoint)
	{
		if (OrderDoesMatter)
		{
			return object.ReferenceEquals(m_qCheckpoints.Peek(), checkpoint);
		}
		else if (checkpoint.enabled)
		{
			HandleSaviorAchievement(checkpoint);
			
			return true;
		}
		
		return false;
	}

	void HandleSaviorAchievement(SailboatBouyCheckpoint checkpoint)
	{
		if (checkpoint is SailboatBouyCastaway)
		{
			SailboatPrefs.CastawaysRescued++;
		}
	}
	
	void UnselectCheckpoint(SailboatBouyCheckpoint checkpoint)
	{
		if (checkpoint.Audio != null)
		{
			if (checkpoint != FinishCheckpoint || m_nCurrentLap < NoOfLaps - 1) // gwizdek nie moze zagluszyc szybkiej widomosci o biciu rekordu na okrazeniu
			{
				checkpoint.Audio.Play();
			}
		}
		
		checkpoint.enabled = false;
		if (checkpoint != FinishCheckpoint && m_nCurrentLap == NoOfLaps - 1)
		{
			// emitery nie sa juz potrzebne (metka zniknie przy najtszym okrazeniu)
			checkpoint.Free();
		}
		
		if (m_Selector != null)
			m_Selector.emit = false;
		
		if (OrderDoesMatter)
		{
			// Dequeue removes the head, which IsActive has already confirmed is this checkpoint.
			m_qCheckpoints.Dequeue();
		}
		else
		{
			m_dictCheckpoints.Remove(checkpoint);
		}
	}
	
	/// <summary>
	/// In an unordered race, leaving the start enables every remaining checkpoint except the
	/// finish. The finish is enabled only when it is the one entry left.
	/// </summary>
	void SelectNextCheckpoint(SailboatBouyCheckpoint prev)
	{
		if (OrderDoesMatter)
		{
			SelectCheckpoint(m_qCheckpoints.Peek());
		}
		else
		{
			if (prev == StartCheckpoint)
			{
				SailboatBouyCheckpoint finish = FinishCheckpoint;
				foreach (SailboatBouyCheckpoint checkpoint in m_dictCheckpoints.Keys)
				{
					if (checkpoint != finish)
					{
						SelectCheckpoint(checkpoint);
					}
				}
			}
			else if (m_dictCheckpoints.Count == 1)
			{
				SelectCheckpoint(FinishCheckpoint);
			}
		}
	}
	
	void SelectCheckpoint(SailboatBouyCheckpoint checkpoint)
	{
		// Unity's bool conversion skips null or destroyed checkpoints.
		if (checkpoint)
		{
			checkpoint.enabled = true;
			
			if (checkpoint.Bouy.Mesh != null && m_Selector != null)
			{
				// The selector emitter is moved onto the highlighted bouy's mesh; bouys without a
				// mesh are enabled but not marked.
				m_Selector.transform.position = checkpoint.Bouy.Mesh.transform.position;
				m_Selector.emit = true;
			}
		}
	}
	
	/// <summary>
	/// The text object is spawned at the finish checkpoint's position and rotation, and values fill
	/// the string.Format placeholders in text.
	/// </summary>
	void DrawTextOnWater(string text, params object[] values)
	{
		if (TextOnWater != null)
		{
			Transform checkpoint = FinishCheckpoint.transform;
			
			GameObject textOnWater = (GameObject) Instantiate(TextOnWater, checkpoint.position, checkpoint.rotation);
			TextMesh textMesh = textOnWater.GetComponentInChildren<TextMesh>();
			
			textMesh.text = string.Format(text, values);
		}
	}
	
	#endregion	
}
