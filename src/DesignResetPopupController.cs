/*
 * Runs a two-button popup for resetting a design, built on BasePopUp. Awake stores the instance in
 * the static Instance field, and callers register left and right actions through the setters.
 * OnItemClick runs the chosen action and then closes the popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using DG.Tweening;
using System;
using System.Runtime.Versioning;
using UnityEngine.UI;

public class DesignResetPopupController : BasePopUp
{
    public static DesignResetPopupController Instance;
    public Action leftClickCallBack;
    public Action rightClickCallBack;
    public Image m_text;
   

    private void Awake()
    {
        Instance = this;
    }

    protected override void OnStart()
    {
        base.OnStart();
        // The text image's sprite is looked up in loadedSprite under a fixed key at start.
        m_text.sprite = loadedSprite["UI/Clear/clear_text.png"];
    }

    protected override void OnShow()
    {
        base.OnShow();

    }
    public void SetLeftClickCallback(Action callback)
    {
        leftClickCallBack = callback;
    }

    public void SetRightClickCallback(Action callback)
    {
        rightClickCallBack = callback;
    }
    /// <summary>
    /// 点击事件
    /// </summary>
    public void OnItemClick(int index)
    {
        // Only index 0 selects the left action; every other value falls through to the right one.
        if (index == 0)
        {
            // 第0个进入
            if (leftClickCallBack != null)
            {
                leftClickCallBack();
            }
        }
        else
        {
            // 第1个进入
            if (rightClickCallBack != null)
            {
                rightClickCallBack();
            }
        }
        // Closing happens even when no callback was set.
        Close();
    }




}
