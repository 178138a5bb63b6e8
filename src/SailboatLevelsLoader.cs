using UnityEngine;

public class SailboatLevelsLoader : MonoBehaviour
{
	public SailboatLevel[] LevelsPrefabs;

    private static SailboatLevelsLoader s_Instance;
    public static SailboatLevelsLoader Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = (SailboatLevelsLoader)FindObjectOfType(typeof(SailboatLevelsLoader));
            }

            return s_Instance;
        }
    }
	
	public SailboatLevel GetLevel(string name)
	{
		// Looks only at levels already placed under the loader, not at the prefab list.
		return Util.FindChildComponent(transform, name, typeof(SailboatLevel)) as SailboatLevel;
	}
	
	public SailboatLevel LoadLevel(string name)
	{
		SailboatLevel level = FindLevelPrefab(name);
		
		if (level != null)
		{
			// The clone takes the prefab's name without Unity's clone suffix, so lookups by the
			// level name match it.
			level = (SailboatLevel) Instantiate(level);
			level.name = name;
			// Parenting under the loader lets GetLevel and SailboatLevelInfo.Level find it by
			// child name.
			level.transform.parent = transform;
			
			return level;
		}
		
		Debug.LogError("Nie znalazłem poziomu: " + name);
		
		return null;
	}
	
	public SailboatLevel FindLevelPrefab(string name)
	{
		for (int i = 0; i < LevelsPrefabs.Length; i ++ )
		{
			// Exact, case-sensitive match; the first match wins when names repeat. Empty slots
			// left by Rescan are skipped.
			if (LevelsPrefabs[i] != null && LevelsPrefabs[i].name == name)
			{
				return LevelsPrefabs[i];
			}
		}
		
		return null;
	}
	
	public int Count
	{
		get
		{
			return LevelsPrefabs.Length;
		}
	}
}

internal class SailboatLevelsLoaderHelper : MonoBehaviour
{
	public SailboatLevelsLoader Loader;
	
	public GameObject Prefab;
	
	[ContextMenu("Rescan")]
	public void Rescan()
	{
		Transform prefab = Prefab.transform;
		
		Loader.LevelsPrefabs = new SailboatLevel[prefab.childCount];
		
		for (int i = 0; i < prefab.childCount ; i ++)
		{
			// Children without a level component leave null slots, which FindLevelPrefab skips.
			Loader.LevelsPrefabs[i] = prefab.GetChild(i).GetComponent<SailboatLevel>();
		}
	}
}
