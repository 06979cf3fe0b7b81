/*
 * Startup coroutine that sets the frame rate and multitouch, initializes unlocking, waits briefly,
 * restores saved audio settings, then opens a loading screen toward Home.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LaunchManager : MonoBehaviour
{
    [Header("Other")]
    [Range(0.1f, 1f)]
    public float bgVolume = 1f;
    
    private IEnumerator Start()
    {
        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = true;

        UnlockManager.instance.Init();
        
        yield return new WaitForSeconds(0.12f);
        
        ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.Launch), false);
        // The saved "audio" int, defaulting to 1, becomes the global listener volume, so 0 mutes
        // everything.
        AudioListener.volume = PlayerPrefs.GetInt("audio", 1);
        AudioManager.Instance.bgMusicVolume = bgVolume;
        
        var loading = Loading.CreateStudio("Home", 0);
        loading.isLaunchLoading = true;
        loading.delay = 2f;
    }
}
