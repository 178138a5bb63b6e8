/*
 * At startup, picks the water plane's material by device model and replaces one material slot on
 * each listed renderer with a material loaded from Resources. The resource path is the HD base
 * name followed by the group's name.
 */
using UnityEngine;

public class LevelMaterialLoader : MonoBehaviour
{
	[System.Serializable]
	public class RenderGroup
	{
		public string _Name;
		public MeshRenderer[] _Renderers;
		public int _MaterialIndex;
	}
	public string _HDBaseName;
	public string _SDBaseName;
	public RenderGroup[] _MaterialGroups;

	public Renderer _WaterPlane;
	public Material _WaterMaterial;

	public Material _SpecularWaterMaterial;
	public Material _DXWaterMaterial;

	string m_Path;

	void Awake()
	{
        m_Path = _HDBaseName;
		_WaterPlane.material = _WaterMaterial;
		
		m_Path = _HDBaseName;
		string sDevice = SystemInfo.deviceModel.ToLower();


		bool bSpecularWater = false;

		// The model string was lowercased above, so this match does not depend on the letter case
		// the system reports.
		if (sDevice.Contains("samsung gt-i9300")) // Galaxy S3 Specular Water
			bSpecularWater = true;
		if (bSpecularWater)
		{
			_WaterPlane.material = _SpecularWaterMaterial;
		}
		else
			_WaterPlane.material = _WaterMaterial;
		
		// Load materials
		for(int i = 0; i < _MaterialGroups.Length; i++)
		{
			for(int j = 0; j < _MaterialGroups[i]._Renderers.Length; j++)
			{
				// The renderer's materials array is edited and then assigned back as a whole,
				// because changing the returned array alone does not update the renderer.
				Material[] mats = _MaterialGroups[i]._Renderers[j].materials;
				// _MaterialIndex must be below the renderer's material count; if the resource is
				// missing or is not a Material, the as-cast stores null in that slot.
				mats[_MaterialGroups[i]._MaterialIndex] = Resources.Load(m_Path + _MaterialGroups[i]._Name) as Material;
				
				_MaterialGroups[i]._Renderers[j].materials = mats;
			}
		}
	}
}
