/*
 * Tracks one boat's race progress. A queue of checkpoints for all laps is built from the level,
 * and OnCheckPoint pops its head when that checkpoint is hit, recording the time and counting
 * laps. Progress, the estimated finish time and ordering against other counters all follow from
 * how many checkpoints were passed and when. The static helpers compare one counter with an array
 * of others to give the gap to the best time and a race position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(SailboatBoat))]
[AddComponentMenu("Scripts/BOAT/SailboatLapCounter")]
public class SailboatLapCounter : MonoBehaviour, System.IComparable {
	
	private string				m_sName = "PLAYER";
	
	/// <summary>
	/// The remaining checkpoints in order; OnCheckPoint accepts only the head.
	/// </summary>
	private List<SailboatBouyCheckpoint>	m_lCheckpoints = null;
	private SailboatBouyCheckpoint	m_PreviousCheckpoint;
	private float				m_fFinishTime = -1f;
	private int				m_nCurrentLap = 1;
	private int				m_nCurrentCheckpoint = 0;
	/// <summary>
	/// Starts at 1, so divisions by it are defined before Initialize sets the real count.
	/// </summary>
	private int				m_nCheckpointsCount = 1;
	private bool				m_bCheckpointChanged = true;
	private float				m_fCurrentCheckpointTime;
	
	private bool				m_bBoatPassedStart = false;
	
	private float[]				m_aCheckpointsTime;
	
	private SailboatLapCounter	m_PlayerCounter = null;
	
	public bool BoatPassedStart {
		get {
			return m_bBoatPassedStart;
		}
	}
	
	public int CurrentLap {
		get {
			return m_nCurrentLap;
		}
	}
	
	/// <summary>
	/// Reading clears the flag, so only the first read after a checkpoint returns true.
	/// </summary>
	public bool CheckpointChanged {
		get {
			bool bRes = m_bCheckpointChanged;
			m_bCheckpointChanged = false;
			return bRes;
		}
	}
	
	public int CurrentCheckpoint {
		get {
			return m_nCurrentCheckpoint;
		}
	}
	
	/// <summary>
	/// Passed checkpoints over the total, plus a share for closeness to the next one. Example: 4
	/// checkpoints with 1 passed, 30 units from the next and 100 between the previous and the next,
	/// gives (1 - 0.3) / 4 = 0.175, plus 0.25, for 0.425. Before the first pass there is no
	/// previous checkpoint, so the added share is 0.
	/// </summary>
	public float CompletedRatio {
		get {
			SailboatBouyCheckpoint currCheckpoint = (m_lCheckpoints != null && m_lCheckpoints.Count > 0)? m_lCheckpoints[0] : null;
			SailboatBouyCheckpoint lastCheckpoint = m_PreviousCheckpoint;
			float ratio = 0f;
			if ((currCheckpoint != null) && (lastCheckpoint != null)) {
				Vector3 pos = transform.position;
				
				ratio = Vector3.Distance(pos, currCheckpoint.transform.position);
				ratio /=  Vector3.Distance(currCheckpoint.transform.position, lastCheckpoint.transform.position);
				ratio = Mathf.Clamp01(ratio);
				ratio = 1f - ratio;
				ratio /= m_nCheckpointsCount;
			}
			
			print("CurrentC: " + m_nCurrentCheckpoint + ", CheckOverDemon: " + ((float) m_nCurrentCheckpoint / (float) m_nCheckpointsCount) + ", ratio: " + ratio );
			return Mathf.Clamp01(ratio + (float) m_nCurrentCheckpoint / (float) m_nCheckpointsCount);
		}
	}
	
	public float CurrentCheckpointTime {
		get {
			return m_fCurrentCheckpointTime;
		}
	}
	
	public int CheckpointsCount {
		get {
			return m_nCheckpointsCount;
		}
	}
	
	public bool Finished {
		get {
			return (m_fFinishTime > 0f)? true : false;
		}
	}
	
	/// <summary>
	/// For a boat that has not finished, estimates only after the player has finished: the player's
	/// time times (2 - progress + 0.01). For example, 100 s at progress 0.5 gives 151 s. The
	/// estimate is stored, so Finished is true afterwards. Otherwise it logs an error and returns
	/// -1.
	/// </summary>
	public float FinishTime {
		get {
			if (!Finished) {
				//mozna szacowac tylko, jesli lodka gracza juz dojechala do mety!
				if (m_PlayerCounter.Finished) {
					float fPlayerTime = m_PlayerCounter.FinishTime;
					
					float fCompletedRatio = this.CompletedRatio;
					//Dzielimy przez dwa, bo szacujemy na podstawie procenta przejechanej trasy - musi byc 2x (zeby gonila), plus 1% - zeby dogonila wczesniej!
					m_fFinishTime = fPlayerTime * (2 - fCompletedRatio + 0.01f);
				} else {
					Debug.LogError("Nie mozna szacowac czasu, jesli lodka gracza nie doplynela do mety!");
				}
			}
			return m_fFinishTime;
		}
	}

	public string Name {
		get {
			return m_sName;
		}
		set {
			m_sName = value;
		}
	}
	
	private void Start() {
		StartCoroutine(Initialize());	
	}
	
	private IEnumerator Initialize() {
		m_bBoatPassedStart = false;
		// Resumes one frame later, after the scene objects' Start methods have run.
		yield return null;
		
		SailboatLevel level = SailboatLevel.Current;
		
		bool startFinishOverlapped = level.StartFinishCheckpointsAreOverlapping;
		Collider startCollider = level.StartCheckpoint.collider;
		
		m_bBoatPassedStart = false;
		m_lCheckpoints = new List<SailboatBouyCheckpoint>();
		for (int lap = 0; lap < level.NoOfLaps; ++lap) {
			foreach (SailboatBouyCheckpoint checkpoint in level.Checkpoints) {
				// When start and finish overlap, the start checkpoint is left out of the queue.
				if (!startFinishOverlapped || (startCollider != checkpoint.collider)) {
					m_lCheckpoints.Add(checkpoint);
				}
			}
		}
		
		m_nCheckpointsCount = m_lCheckpoints.Count;
		m_aCheckpointsTime = new float[m_nCheckpointsCount];
		
		Object[] counters = FindObjectsOfType(typeof(SailboatLapCounter));
		foreach (SailboatLapCounter counter in counters) {
			// The counter on an object with a Boat component is taken as the player's; if several
			// match, the last one found is kept.
			if (counter.GetComponent<Boat>() != null) {
				m_PlayerCounter = counter;
			}
		}
		if (m_PlayerCounter == null) {
			Debug.LogError("Nie ma obiektu SailboatCounter podczepionego do gracza!!");
		}
		
	}
	
	public void OnCheckPoint(SailboatBouyCheckpoint checkpoint) {
		if (!m_bBoatPassedStart) {
			SailboatLevel level = SailboatLevel.Current;
			if (checkpoint.collider == level.StartCheckpoint.collider) {
				m_bBoatPassedStart = true;
			}
		}
		
		if ((m_lCheckpoints != null) && (m_lCheckpoints.Count > 0)) {
			SailboatLevel level = SailboatLevel.Current;
			
			// Hits on any checkpoint but the head are ignored. Passing the finish increments the
			// lap.
			if (checkpoint == m_lCheckpoints[0]) {
				if (checkpoint == level.FinishCheckpoint) {
					m_nCurrentLap += 1;	
				}
				
				m_bCheckpointChanged = true;
				
				m_fCurrentCheckpointTime = Time.time - level.StartTime;
				// Stored at the index of the checkpoint just passed, before the count advances.
				m_aCheckpointsTime[m_nCurrentCheckpoint] = m_fCurrentCheckpointTime;
				++m_nCurrentCheckpoint;
				
				m_PreviousCheckpoint = m_lCheckpoints[0];
				m_lCheckpoints.RemoveAt(0);	
			}
			
			if (m_lCheckpoints.Count == 0) {
				m_fFinishTime = Time.time - level.StartTime;
				print(transform.name + " doplynal do mety z czasem " + m_fFinishTime + "!");
			}
		}
	}
	
	public void ForceFinish() {
		SailboatLevel level = SailboatLevel.Current;
		m_fFinishTime = Time.time - level.StartTime;
	}
	
	/// <summary>
	/// The number is 1-based: this returns the time of the nth checkpoint passed, or positive
	/// infinity if it is not reached yet or the number is below 1.
	/// </summary>
	public float GetCheckPointTime(int checkpointNo) {
		if (checkpointNo <= m_nCurrentCheckpoint && checkpointNo > 0) {
			return m_aCheckpointsTime[checkpointNo - 1];
		}
		
		return float.PositiveInfinity;
	}
	
	/// <summary>
	/// Returns the gap between this counter's latest checkpoint time and the earliest time any
	/// other counter had at that same checkpoint. Counters that have not reached it return infinity
	/// and so never win. The result is 0 when this counter leads there.
	/// </summary>
	public static float GetTimeToBest(SailboatLapCounter checkedCounter, SailboatLapCounter[] counters) {
		float bestTime = checkedCounter.CurrentCheckpointTime;
		
		for (int i = counters.Length - 1; i >= 0; --i) {
			if (counters[i] == checkedCounter) {
				continue;
			}
			
			float time = counters[i].GetCheckPointTime(checkedCounter.CurrentCheckpoint);
			if (time < bestTime) {
				bestTime = counters[i].GetCheckPointTime(checkedCounter.CurrentCheckpoint);
			}
		}
		
		return checkedCounter.CurrentCheckpointTime - bestTime;
	}
	
	/// <summary>
	/// The position is 1 plus the number of other counters that compare as ahead.
	/// </summary>
	public static int GetPosition(SailboatLapCounter boatToCheck, SailboatLapCounter[] counters) {
		int nBoatNo = 1;
		
		for (int i = counters.Length - 1; i >= 0; --i) {
			if (counters[i] == boatToCheck) {
				continue;
			}
			
			if (counters[i].CompareTo(boatToCheck) < 0) {
				++nBoatNo;
			}
		}
		
		return nBoatNo;
	}
	
	/// <summary>
	/// A negative result means this counter is ahead. Once the level is finished it is ranked by
	/// finish time; before that by more checkpoints passed, then by an earlier time at the latest
	/// one. It never returns 0, and ties rank this one behind.
	/// </summary>
	public int CompareTo(object obj) {
		SailboatLapCounter otherCounter = obj as SailboatLapCounter;
		
		if (SailboatLevel.Current.IsFinished) {
			return (this.FinishTime < otherCounter.FinishTime)? -1 : 1;
		}
		if (m_nCurrentCheckpoint > otherCounter.CurrentCheckpoint) {
			return -1;
		}
		if (m_nCurrentCheckpoint < otherCounter.CurrentCheckpoint) {
			return 1;	
		}
		
		return (m_fCurrentCheckpointTime < otherCounter.CurrentCheckpointTime)? -1 : 1;
	}
	
}
