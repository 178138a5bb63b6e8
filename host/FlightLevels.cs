// The flight level prefab "Bonus" (flight-and-visuals.md J1, J5): its star gates in order and
// its "#Path", whose first node is the plane's start on the water.
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Flight levels. "Bonus": two laps of a straight course along z; the plane starts on the water at
	/// z=-250, the map's edge at z=+-300 turns it back, and the finish gate stands beside the start gate.
	/// </summary>
	public static class FlightLevels
	{
		[LevelPrefab("Bonus")]
		public static GameObject Captain5()
		{
			GameObject root = Engine.CreatePrefab("Bonus");
			SailboatLevel level = root.AddComponent<SailboatLevel>();
			level.FullName = "Bonus";
			level.NoOfLaps = 2;
			level.MapSize = new Rect(-300, -300, 600, 600);
			level._MiniMapPath = level._SkyBoxPath = level._VignettePath = "";
			level.TextOnWater = Engine.CreatePrefab("TextOnWater");
			Common.Text(level.TextOnWater.transform, "Text", "", 0, 20, 0);
			GameObject collected = Engine.CreatePrefab("StarCollected");
			Common.Mesh(collected);
			Gate(root, "Start", 0, -150, collected);
			Gate(root, "Gate1", 0, 0, collected);
			Gate(root, "Gate2", 0, 150, collected);
			Gate(root, "Finish", 0, -140, collected);
			GameObject path = Common.Obj("#Path", root.transform);
			foreach (float z in new float[] { -250, -150, 0, 150 })
			{
				Common.Obj("Node", path.transform, 0, 0, z);
			}
			path.AddComponent<RNS>().NodesOffsets = new float[0];
			return root;
		}

		/// <summary>A buoy with its star: a trigger gate 400 wide, 200 high and 10 deep across z, clear of the water volume under the surface, which the collected prefab replaces.</summary>
		static void Gate(GameObject root, string name, float x, float z, GameObject collected)
		{
			GameObject buoy = Common.Obj(name, root.transform, x, 0, z);
			buoy.AddComponent<SailboatBouy>();
			Common.Mesh(Common.Obj("#Mesh", buoy.transform));
			GameObject gate = Common.Obj("Checkpoint", buoy.transform);
			FlightScene.Trigger(gate, 400, 200, 10).center = new Vector3(0, 101, 0);
			GameScene.Script<SailboatBouyCheckpoint>(gate, "StarCheckpoint", "DontPulse", true, "CollectedPrefab", collected);
		}
	}
}
