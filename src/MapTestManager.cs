/*
 * Page manager that waits one second after its loading screen is removed and then starts loading
 * the Map scene. Awake publishes the instance through the static field.
 */
using UnityEngine;
using System.Collections;

public class MapTestManager : GamePageManager
{
    public static MapTestManager Instance;

    #region override functions

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
    }

    protected override void OnLoadingRemoved()
    {
        StartCoroutine(StartAnim());
    }

    IEnumerator StartAnim()
    {
        yield return new WaitForSeconds(1);
        Loading.Create("Map");
    }
    #endregion
}
