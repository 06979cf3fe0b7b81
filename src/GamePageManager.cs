using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// A scene's page: preloads its images, then Init; the Loading that brought it up waits for that and
/// tells it OnLoadingRemoved once gone.
/// </summary>
public class GamePageManager : BasePageManager
{
    [Header("Particles")]
    public ParticleSystem levelfinishParticle;
    public ParticleSystem quanpingParticle;
    public ParticleSystem quanpingsmallParticle;
    public ParticleSystem togetherParticle;

    // Preloaded and inited: the Loading may go.
    [HideInInspector]
    public bool isReady;

    IEnumerator Start()
    {
        yield return StartCoroutine(PreloadImages());
        Init();
        // What was bought before the page opened holds here too.
        if (UnlockManager.instance.IsPurchased(IapPopup.IapShopType.Full_Level))
            OnUnlockLevels();
        if (UnlockManager.instance.IsPurchased(IapPopup.IapShopType.Full_Decora))
            OnUnlockContents();
        isReady = true;
        // A page opened with no loading over it, like a stand-alone entry page.
        if (Loading.current == null)
            OnLoadingRemoved();
    }

    protected virtual void Init()
    {
    }

    protected virtual void OnLoadingRemoved()
    {
    }

    protected virtual void OnUnlockContents()
    {
    }

    protected virtual void OnUnlockLevels()
    {
    }

    protected virtual void OnBannerShow()
    {
    }

    protected virtual void OnBannerHide()
    {
    }

    public void LoadingRemoved()
    {
        OnLoadingRemoved();
    }

    /// <summary>
    /// Opens the shop for module while it is still locked; says whether it did. callback runs when
    /// the shop closes.
    /// </summary>
    protected bool ShowSceneLock(string module, Action callback)
    {
        IapPopup.IapShopType item = (IapPopup.IapShopType)Enum.Parse(typeof(IapPopup.IapShopType), module);
        if (UnlockManager.instance.IsPurchased(item))
        {
            return false;
        }

        IapPopup popup = BasePopUp.ShowGameCanvas<IapPopup>("IapPopup", null);
        popup.shopType = item;
        popup.onCloseEvent.AddListener(() =>
        {
            callback();
        });
        return true;
    }

    // A recorded purchase reaches the live pages.
    public static void TellUnlock(bool levels, bool contents)
    {
        foreach (GamePageManager page in FindObjectsOfType<GamePageManager>())
        {
            if (levels)
                page.OnUnlockLevels();
            if (contents)
                page.OnUnlockContents();
        }
    }

    public static void TellBanner(bool shown)
    {
        foreach (GamePageManager page in FindObjectsOfType<GamePageManager>())
        {
            if (shown)
                page.OnBannerShow();
            else
                page.OnBannerHide();
        }
    }
}
