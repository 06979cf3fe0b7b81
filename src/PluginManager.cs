using UnityEngine;
using System;

/// <summary>
/// The one place the game reaches the native SDK facades; its object is the one the SDK sends its
/// results to.
/// </summary>
public class PluginManager : MonoBehaviour
{
    // Ad types: the banner's is the SDK's own (AdsManagerScript); the rewarded video's, 2721, is
    // not in the files and was made for this build.
    const int AD_BANNER = 2720;
    const int AD_REWARDED_VIDEO = 2721;

    static PluginManager s_instance;

    public static PluginManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("PluginManager");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<PluginManager>();
            }
            return s_instance;
        }
    }

    // Where the banner sits in the scene being entered.
    public int showBannerSceneIdx;

    AdsManagerScript m_ads = new AdsManagerScript();
    AnalyticsSDKScript m_analytics = new AnalyticsSDKScript();
    IAPScript m_iap = new IAPScript();
    InternalSDKManagerScript m_internal = new InternalSDKManagerScript();

    Action m_onRewarded;

    public bool IsAdRemovedByIAP
    {
        get { return PlayerPrefs.GetInt("IsAdRemovedByIAP", 0) == 1; }
    }

    void Awake()
    {
        m_ads.SetGameObjectName(gameObject.name);
        m_iap.SetGameObjectNameForIAP(gameObject.name);
        m_internal.setGameObjectNameForInternal(gameObject.name);
        m_analytics.StartAllSessions();
    }

    public void QuitGame()
    {
        m_analytics.EndSession();
        m_internal.endSession();
        Application.Quit();
    }

    public void RemoveAllAds()
    {
        HideBanner();
        PlayerPrefs.SetInt("IsAdRemovedByIAP", 1);
        PlayerPrefs.Save();
    }

    public void ShowBanner()
    {
        if (IsAdRemovedByIAP)
        {
            return;
        }
        m_ads.SetPosition(AD_BANNER, showBannerSceneIdx);
        if (m_ads.ShowAd(AD_BANNER))
        {
            GamePageManager.TellBanner(true);
        }
    }

    public void HideBanner()
    {
        m_ads.RemoveAd(AD_BANNER);
        GamePageManager.TellBanner(false);
    }

    public void SendScreenEvent(string screenName)
    {
        m_analytics.SendScreenEvent(screenName);
    }

    public void Purchase(IapPopup.IapShopType item)
    {
        m_iap.PurchaseById(item.ToString(), SkuType.InApp);
    }

    // The native purchase result: the product bought.
    public void OnPurchaseResult(string productId)
    {
        UnlockManager.instance.RecordPurchase((IapPopup.IapShopType)Enum.Parse(typeof(IapPopup.IapShopType), productId));
    }

    // The reward comes only through OnRewardedVideoFinished, for a video that was shown.
    public void ShowRewardedVideo(Action onRewarded)
    {
        if (m_ads.ShowAd(AD_REWARDED_VIDEO))
        {
            m_onRewarded = onRewarded;
        }
    }

    public void OnRewardedVideoFinished(string result)
    {
        if (m_onRewarded != null)
        {
            Action done = m_onRewarded;
            m_onRewarded = null;
            done();
        }
    }

    public void RateUs()
    {
        m_internal.rateUs();
    }

    public void SaveToAlbum(Texture2D texture)
    {
        byte[] bytes = texture.EncodeToPNG();
        m_internal.saveToAlbum(bytes, bytes.Length, Application.persistentDataPath);
    }
}
