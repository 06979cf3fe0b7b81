using UnityEngine;
using System.Collections;

/// <summary>
/// The Map page: inits the map view and its UI, and starts their animations once the loading is
/// gone.
/// </summary>
public class MapManager : GamePageManager
{
    public static MapManager Instance;

    // Set by the character select: the map then scrolls in from the right.
    public static bool isHomeEnter = false;
    public static bool isModeOrCharaterEnter = false;

    public MapViewController viewController;
    public MapUIController uiController;

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        viewController.OnPreloaded += delegate
        {
            viewController.Init();
        };
        viewController.StartPreLoad();

        uiController.Init();
    }

    protected override void OnLoadingRemoved()
    {
        StartCoroutine(viewController.StartAnim());
        StartCoroutine(uiController.ShowUI());
    }

    /// <summary>
    /// Levels were bought: the locked maps open.
    /// </summary>
    protected override void OnUnlockLevels()
    {
        viewController.UnlockLevels();
    }
}
