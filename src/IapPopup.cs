using System;
using UnityEngine;

/// <summary>
/// The shop: buys shopType, or unlocks one entry by a rewarded video. Nothing here unlocks by
/// itself: a purchase result reaches UnlockManager, the video reward the stored callback.
/// </summary>
public class IapPopup : BasePopUp
{
    // Full_Version holds both the levels and the contents.
    public enum IapShopType
    {
        Full_Version,
        Full_Level,
        Full_Decora
    }

    public IapShopType shopType;

    Action m_videoUnlockCallback;

    /// <summary>
    /// id is the locked entry's; done runs only when the video's reward arrives.
    /// </summary>
    public void SetVideoUnlockCallback(string id, Action done)
    {
        m_videoUnlockCallback = done;
    }

    public void OnClickBuy()
    {
        GameAudio.Instance.PlayCommonButton();
        PluginManager.Instance.Purchase(shopType);
    }

    public void OnClickVideo()
    {
        GameAudio.Instance.PlayCommonButton();
        PluginManager.Instance.ShowRewardedVideo(OnVideoRewarded);
    }

    void OnVideoRewarded()
    {
        if (m_videoUnlockCallback != null)
        {
            m_videoUnlockCallback();
        }
        Close();
    }
}
