/*
 * Writes the player's level, rank and XP to this object's TextMesh once at Start. On the
 * EvRefreshLevels message it asks the main menu script to rebuild its level list.
 */
using UnityEngine;

public class MenuExpInfo : MonoBehaviour
{

    public MainMenuCameraScript _MainLogic;

    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {

        UpdateXP();
    }

    void OnDestroy()
    {

    }

    void UpdateXP()
    {
        int xp = SailboatPrefs.PlayerXP;

        GlobalGameData data = GlobalGameData.Get();
        int iLevel = data.CurrentPlayerLevelNo;
        string Rank = data.PlayerLevels[iLevel].Name;
        string next;

        // The "/next" part appears only when a higher level exists. For example, index 2 with 340
        // XP and a next level needing 500 gives "Level 3: rank\nExp: 340/500", while the top level
        // shows only the XP.
        if (iLevel + 1 < data.PlayerLevels.Length)
        {
            next = "/" + data.PlayerLevels[iLevel + 1].XPRequired;
        }
        else
        {
            next = string.Empty;
        }

        GetComponent<TextMesh>().text = "Level " + (iLevel + 1) + ": " +
                Rank + "\nExp: " + xp.ToString() + next;

       
    }

    void EvRefreshLevels()
    {
        
        print("MenuExpInfo -> EvRefreshLevels !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        _MainLogic.RefreshLevelList();
    }
}
