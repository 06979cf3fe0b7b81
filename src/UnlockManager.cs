using UnityEngine;

/// <summary>
/// Progress and purchases, kept in PlayerPrefs: the maps done, the levels done, the entries
/// unlocked one by one, and what was bought. Only a recorded purchase unlocks what it sells.
/// </summary>
public class UnlockManager
{
    static UnlockManager s_instance;

    public static UnlockManager instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new UnlockManager();
            }
            return s_instance;
        }
    }

    // The map (1-3) being played.
    public static int currentMap = 1;

    const int MAP_COUNT = 3;

    public void Init()
    {
        // Play resumes on the furthest map reached.
        currentMap = Mathf.Min(GetMapDone() + 1, MAP_COUNT);
        Debug.Log("UnlockManager init: maps done " + GetMapDone() + ", full version " + GetUnlockFullVersion());
    }

    #region Maps and levels
    public static int GetMapDone()
    {
        return PlayerPrefs.GetInt("MapDone", 0);
    }

    /// <summary>
    /// The next map, once reached, is handed to the map page as sharedData["UnlockedMap"].
    /// </summary>
    public static void SetMapDone(int map)
    {
        if (map <= GetMapDone())
        {
            return;
        }
        PlayerPrefs.SetInt("MapDone", map);
        PlayerPrefs.Save();
        if (map < MAP_COUNT)
        {
            BasePageManager.sharedData["UnlockedMap"] = map + 1;
        }
    }

    public static void SetHardLevelDone(int index)
    {
        SetLevelDone("Hard", index);
    }

    public static void SetSoftLevelDone(int index)
    {
        SetLevelDone("Soft", index);
    }

    public static void SetCottonLevelDone(int index)
    {
        SetLevelDone("Cotton", index);
    }

    // e.g. "HardLevelDone_3"
    static void SetLevelDone(string subject, int index)
    {
        PlayerPrefs.SetInt(subject + "LevelDone_" + index, 1);
        PlayerPrefs.Save();
    }

    public bool GetMapSceneUnlockStatus(string id)
    {
        return GetUnlockFullVersion() || PlayerPrefs.GetInt("Unlocked_" + id, 0) == 1;
    }

    public void SaveMapSceneUnlocked(string id)
    {
        PlayerPrefs.SetInt("Unlocked_" + id, 1);
        PlayerPrefs.Save();
    }
    #endregion

    #region Purchases
    /// <summary>
    /// A purchase result: kept, then the live pages and popups open what it sells.
    /// </summary>
    public void RecordPurchase(IapPopup.IapShopType item)
    {
        PlayerPrefs.SetInt("Purchased_" + item, 1);
        PlayerPrefs.Save();

        bool levels = item == IapPopup.IapShopType.Full_Level || item == IapPopup.IapShopType.Full_Version;
        bool contents = item == IapPopup.IapShopType.Full_Decora || item == IapPopup.IapShopType.Full_Version;
        GamePageManager.TellUnlock(levels, contents);
        if (contents)
        {
            BasePopUp.TellUnlockContents();
        }
    }

    // Full_Version holds everything the shop sells.
    public bool IsPurchased(IapPopup.IapShopType item)
    {
        return PlayerPrefs.GetInt("Purchased_" + item, 0) == 1 || GetUnlockFullVersion();
    }

    public bool GetUnlockFullVersion()
    {
        return PlayerPrefs.GetInt("Purchased_" + IapPopup.IapShopType.Full_Version, 0) == 1;
    }

    // The scene contents (the decorations) are still for sale.
    public bool IsUnlockSceneModel()
    {
        return !IsPurchased(IapPopup.IapShopType.Full_Decora);
    }

    public string GetUnlockSceneModule()
    {
        return IapPopup.IapShopType.Full_Decora.ToString();
    }
    #endregion
}
