/*
 * Replays a stored ghost on a separate object. The Ghost comes from an XML string, an existing
 * Ghost, or the saved ghost for the current track. StartPlayBack then moves this object each frame
 * by interpolating the samples at their recorded time since startTime. Renderers stay hidden while
 * the ghost has too few samples.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Scripts/BOAT/Ghost/SailboatGhostPlayer")]
public class SailboatGhostPlayer : MonoBehaviour {

	public GameObject Sailboat;
	public GameObject Speedboat;
	
	private float startTime;
	private Ghost ghost;
	private bool interpolate;
	private int coherenceInterpolationIndex;
	private bool visible = true;
	
	public bool Visible {
		get {
			return visible;
		}
		set {
			visible = value;
			SetVisible(value);
		}
	}
	
	public Ghost Ghost {
		get {
			return ghost;
		}
	}
	
	/// <summary>
	/// Created in Awake so that SetVisible in Start has a Ghost to check.
	/// </summary>
	private void Awake() {
		ghost = new Ghost();
	}

	private void Start() {
		SetVisible(false);
	}
	
	public void SetGhostData(string serializedGhost) {
		ghost.LoadFromXMLString(serializedGhost);
	}
	
	public void ColorGhost(Color color) {
		MeshColorer[] colorers = transform.GetComponentsInChildren<MeshColorer>();
		foreach (var colorer in colorers) {
			colorer.Color = color;
			colorer.ColorMesh();
		}
	}
	
	/// <summary>
	/// A null argument keeps the current ghost.
	/// </summary>
	public void SetGhostData(Ghost ghost) {
		if (ghost != null) {
			this.ghost = ghost;
		}
	}
	
	public void SetGhostData() {
		string track = GlobalGameData.Get().LevelInfo.FullName;
		Ghost ghost = SailboatPrefs.GetGhost(track);
		if (ghost != null) {
			this.ghost = ghost;
		}
	}
	
	public void StartPlayBack(float startTime) {
		
		// Only when both models are assigned, the one that does not match the race type is
		// deactivated.
		if (Speedboat != null && Sailboat != null) {
			if (GlobalGameData.Instance.LevelInfo.RaceType == SailboatRaceType.Speedboat) {
				Sailboat.SetActiveRecursively(false);
			} else {
				Speedboat.SetActiveRecursively(false);
			}
		}
		
		this.startTime = startTime;
		SetVisible(visible);
		if (ghost.IsValid) {
			StartCoroutine(InterpolationCoroutine());
		}
	}
	
	public void EndGhost() {
		interpolate = false;
	}
	
	private IEnumerator InterpolationCoroutine () {
		
		interpolate = true;
		while (interpolate) {
			BoatData data = Interpolate(Time.time);
			transform.position = data.position;
			// The recorded angle becomes a yaw about the vertical axis, with a 90 degree offset.
			transform.rotation = Quaternion.Euler(new Vector3(0, -data.angle - 90f, 0));
			yield return null; 
		}
	}

	/// <summary>
	/// Scans forward from the last bracket to find the two samples around the current time.
	/// Example: with times 0, 0.5, 1.0 and 1.5, starting at index 0 at time 0.7, the loop stops at
	/// index 3. Minus 2 gives 1, so the samples are 0.5 and 1.0 with a ratio of 0.4.
	/// </summary>
	private BoatData Interpolate(float time) {

		float currentTime = time - startTime;
		List<BoatData> boatDataList = ghost.Data.boatDataList;
		int count = boatDataList.Count;
		
		int index = coherenceInterpolationIndex;
		for (float currentBoatTime = float.NegativeInfinity; currentTime > currentBoatTime && index < count; ++index) {
			BoatData boatData = boatDataList[index];
			currentBoatTime = boatData.time;
		}
		index -= 2;
		
		// Clamped so that index and index + 1 are both valid. This needs two samples, which
		// StartPlayBack checks through IsValid.
		if (index < 0) {
			index = 0;
		} else if (index >= count - 1) {
			index = count - 2;
		}
		
		coherenceInterpolationIndex = index;
		
		BoatData start = boatDataList[index];
		BoatData end = boatDataList[index + 1];
		float step = end.time - start.time;
		float ratio = (currentTime - start.time) / step;

		BoatData interpolated = new BoatData();
		interpolated.angle = Mathf.LerpAngle(start.angle, end.angle, ratio);
		interpolated.position = (1 - ratio) * start.position + ratio * end.position;
		
		return interpolated;
	}
	
	private void SetVisible(bool visible) {
		
		if (!this.Ghost.IsValid) {
			visible = false;
		}
		
		Renderer[] hulls = transform.GetComponentsInChildren<Renderer>();
		foreach(Renderer hull in hulls) {
			hull.enabled = visible;
		}
	}
}
