/*
 * Builds the scene's lightmap table from two texture arrays and assigns fixed lightmap slots to
 * groups of renderers, each step run by hand from the component's context menu. Set fills one
 * LightmapData per slot, UpdateIndices writes each group's slot index into its renderers, and
 * CheckIndex prints the index of one chosen renderer.
 */
using UnityEngine;

public class ForceLightmapSettings : MonoBehaviour
{
	[System.Serializable]
	public class LightmapIndexPusher
	{
		public MeshRenderer[] _Renderers;
		public int _LightmapIndex;
	}
	public Texture2D[] _LightmapNear;
	public Texture2D[] _LightmapFar;
	public LightmapIndexPusher[] _LightmapIndices;
	public MeshRenderer _CheckForIndex;

	[ContextMenu("Set Lightmaps")]
	public void Set()
	{
		// The table is as long as the longer array; 3 near maps and 2 far maps give 3 entries, the
		// last holding only a near map.
		LightmapData[] data = new LightmapData[Mathf.Max(_LightmapNear.Length, _LightmapFar.Length)];
		print(data.Length);
		for(int i = 0; i < data.Length; i++)
		{
			if(i < _LightmapNear.Length)
			{
				data[i] = new LightmapData();
				data[i].lightmapNear = _LightmapNear[i];
			}
			if(i < _LightmapFar.Length)
			{
				// Slots past the end of the near array have no entry yet, so one is created before
				// the far map is set.
				if(data[i] == null)
					data[i] = new LightmapData();
				data[i].lightmapFar = _LightmapFar[i];
			}
		}
		LightmapSettings.lightmaps = data;
	}

	[ContextMenu("Update Indices")]
	public void UpdateIndices()
	{
		for(int i = 0; i < _LightmapIndices.Length; i++)
		{
			for(int j = 0; j < _LightmapIndices[i]._Renderers.Length; j++)
			{
				_LightmapIndices[i]._Renderers[j].lightmapIndex = _LightmapIndices[i]._LightmapIndex;
			}
		}
	}

	[ContextMenu("Check index")]
	void CheckIndex()
	{
		print(_CheckForIndex.lightmapIndex);
	}
}
