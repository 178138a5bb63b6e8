/*
 * Records a boat's sampled state at a fixed interval and replays it as a ghost. GhostData holds
 * the samples and the interval and is the part written to and read from XML. Ghost wraps it and
 * caches the inverse of the interval. SailboatGhost either records through a coroutine and saves
 * the XML for the track, or loads that XML and replays it by interpolating between consecutive
 * samples.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

[System.Serializable]
public class GhostData {
	[XmlArrayItem(typeof(BoatData), ElementName = "boat")]
	public List<BoatData> boatDataList;
	
	/// <summary>
	/// Seconds between samples; playback advances one sample per interval.
	/// </summary>
	public float recordingDelta;
	[XmlArrayItem(typeof(float), ElementName = "checkpointsTimes")]
	public List<float> checkpointsTimes;
	
	public GhostData() {
		boatDataList = new List<BoatData>();
		recordingDelta = 0.5f;
	}
}

public class Ghost : IEnumerable {
	
	GhostData ghostData;
	/// <summary>
	/// Cached 1 / recordingDelta that playback uses to turn elapsed time into a 0 to 1 ratio; kept
	/// in step by the RecordingTimeDelta setter and by LoadFromXMLString.
	/// </summary>
	float invertedDelta = 1;
	
	public GhostData Data {
		get {
			return ghostData;
		}
	}
	
	public float RecordingTimeDelta {
		get {
			return ghostData.recordingDelta;
		}
		set {
			ghostData.recordingDelta = value;
			invertedDelta = 1f / ghostData.recordingDelta;
		}
	}
	
	public float OneOverTimeDelta {
		get {
			return invertedDelta;
		}
	}
	
	public Ghost () {
		ghostData = new GhostData();
	}
	
	IEnumerator IEnumerable.GetEnumerator() {
      return ghostData.boatDataList.GetEnumerator();
	}

	public void AddNewValues(BoatData data) {
		ghostData.boatDataList.Add(data);
	}
	
	public void ResetGhost() { 
		ghostData.boatDataList.Clear();
	}
	
	public string SaveAsXMLString() {
		
		Debug.Log("Sailboat Ghost SaveAsXMLString !!!!!!!!!!!");
		
		string data = string.Empty;
		XmlSerializer xml = new XmlSerializer(typeof(GhostData));
			
		MemoryStream memStream = new MemoryStream();
		xml.Serialize(memStream, ghostData);
		data = System.Text.Encoding.ASCII.GetString(memStream.ToArray());
		
		return data;
	}
	
	public void LoadFromXMLString(string data) {
		
		// The list is cleared first, so an empty string or a failed parse leaves an empty ghost
		// that IsValid rejects.
		ghostData.boatDataList.Clear();
		if (data == string.Empty) {
			Debug.Log("Ghost LoadFromXMLString == EMPTY");
			return;
		}
		
		try {
			
			// Drops anything before the first '<' so the reader starts at the markup.
			int startChar = data.IndexOf('<');
			if (startChar > 0) {
				data = data.Remove(0, startChar);
			}
			
			XmlSerializer xml = new XmlSerializer(typeof(GhostData));
			StringReader file = new StringReader(data);
			XmlReaderSettings settings = new XmlReaderSettings();
			// Document type declarations are refused and no resolver is set for external
			// resources.
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			try {
				XmlReader reader = XmlReader.Create(file, settings);
				ghostData = xml.Deserialize(reader) as GhostData;
				
			} catch {
				Debug.Log("Error nastapil w Sailboat Ghost 1 ->LoadXMLString !!!!!!!!!!!!!!!!!!");
			}
		} catch {
			Debug.Log("Error nastapil w Sailboat Ghost 2 ->LoadXMLString !!!!!!!!!!!!!!!!!!");
		}
		// Recomputed from whatever interval the loaded data carries.
		invertedDelta = 1f / ghostData.recordingDelta;
	}
	
	/// <summary>
	/// Needs at least two samples, because playback interpolates between a pair.
	/// </summary>
	public bool IsValid {
		get {
			return ghostData.boatDataList.Count > 1 ? true : false;
		}
	}
}

[RequireComponent(typeof(SailboatBoat))]
[AddComponentMenu("Scripts/BOAT/Ghost/SailboatGhost")]
public class SailboatGhost : MonoBehaviour {

	public float RecordingTimeDelta = 0.33f;
	public bool Record = true;
	
	private bool ghostRecording = false;
	private SailboatBoat sailboat;
	private Ghost ghost = new Ghost();
	
	private float switchTime;
	private BoatData oldState;
	private BoatData newState;
	
	public bool IsGhostRecording {
		get {
			return ghostRecording;	
		}
	}

	public Ghost Ghost {
		get {
			return ghost;
		}
	}
	
	public void Start() {
		sailboat = gameObject.GetComponent<SailboatBoat>();
	}
		
	/// <summary>
	/// Record picks the mode: record a new ghost, or load this track's saved ghost and replay it
	/// only if it has enough samples.
	/// </summary>
	public void StartGhost() {
		if (Record) {
			StartRecording();
		} else {
			string track = GlobalGameData.Get().LevelInfo.FullName;
			string ghostString = SailboatPrefs.GetGhostString(track);
			if (ghostString != string.Empty) {
				ghost.LoadFromXMLString(ghostString);
				if (ghost.IsValid) {
					StartPlayBack();
				}
			}
		}
	}
	
	public void EndGhost(bool isNewBestScore) {
		if (Record) {
			StopRecording(isNewBestScore);
		} else {
			// The playback coroutines were started by name, which is what lets them be stopped by
			// name here.
			StopCoroutine("PlayBackCoroutine");
			StopCoroutine("PlayBackInterpolationCoroutine");
		}
	}
	
	public void StartRecording() {
		ghostRecording = true;
		ghost.ResetGhost();
		ghost.RecordingTimeDelta = RecordingTimeDelta;
		StartCoroutine(RecordCoroutine());
	}
		
	public void StartPlayBack () {
		StartCoroutine("PlayBackCoroutine");
	}
	
	public void StopRecording(bool save) {
		if (save) {
			SailboatLapCounter counter = GetComponent<SailboatLapCounter>();
			if (counter) {
				// Stores 0 for the start, then the lap counter's first CheckpointsCount - 1
				// checkpoint times; checkpoints not yet reached come back as positive infinity.
				Ghost.Data.checkpointsTimes = new List<float>();
				Ghost.Data.checkpointsTimes.Add(0);
				for (int i = 1; i < counter.CheckpointsCount; i++) {
					Ghost.Data.checkpointsTimes.Add(counter.GetCheckPointTime(i));
				}
			}
			string data = Ghost.SaveAsXMLString();
			string track = GlobalGameData.Get().LevelInfo.FullName;
			SailboatPrefs.SetGhostString(data, track);
		}
		ghostRecording = false;
	}
	
   	private IEnumerator RecordCoroutine () {
		
		float startTime = SailboatLevel.Current.StartTime;
		
		Transform tr = transform;
		while(ghostRecording) {
			// Times are stored relative to the level start. BoatData is a value type, so each
			// sample added is independent of the others.
			BoatData data;
			
			data.sailAngle = sailboat.SailAngle;
			data.angle = sailboat.Angle;
			data.position = tr.position;
			data.time = Time.time - startTime;
			
			Ghost.AddNewValues(data);
			yield return new WaitForSeconds(RecordingTimeDelta);
		}
	}

   	private IEnumerator PlayBackCoroutine () {
		
		// Both states start at the first sample, and the first loop pass sets them to it again, so
		// the ghost holds still for one interval before it moves.
		newState = ghost.Data.boatDataList[0];
		oldState = newState;
		StartCoroutine("PlayBackInterpolationCoroutine");
		
		foreach (BoatData data in ghost) {
			
			switchTime = Time.time;
			
			oldState = newState;
			newState = data;
			
			yield return new  WaitForSeconds(ghost.RecordingTimeDelta);
		}
		StopCoroutine("PlayBackInterpolationCoroutine");
	}
	
	private IEnumerator PlayBackInterpolationCoroutine () {
		
		var sailboatTransform = sailboat.gameObject.transform;
		
		while(true) {
			// The ratio runs from 0 at a switch to 1 one interval later, moving from oldState
			// toward newState.
			float ratio = (Time.time - switchTime) * ghost.OneOverTimeDelta;
			sailboat.SailAngle = Mathf.LerpAngle(oldState.sailAngle, newState.sailAngle, ratio);
			sailboat.Angle = Mathf.LerpAngle(oldState.angle, newState.angle, ratio);
			sailboatTransform.position = (1 - ratio) * oldState.position + ratio * newState.position;
			
			yield return null;
		}
	}

}
