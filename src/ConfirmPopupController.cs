/*
 * Runs a two-button confirmation popup on top of BasePopUp. Awake publishes the instance through
 * the static Instance field, and callers register the left and right actions through the setters.
 * OnItemClick then runs the matching action and closes. An action that was never set is simply
 * skipped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using DG.Tweening;
using System;
using System.Runtime.Versioning;
using UnityEngine.UI;

public class ConfirmPopUpController : BasePopUp
{
    public static ConfirmPopUpController Instance;
    public Action leftClickCallBack;
    public Action rightClickCallBack;
    public Image bg;
    public Image btnRateus;
    public Image btnClose;

    private void Awake()
    {
        Instance = this;
    }

    protected override void OnStart()
    {
        base.OnStart();
        // The background sprite comes from the loadedSprite table under a fixed key at start, not
        // at show time.
        bg.sprite = loadedSprite["UI/Rateus/bg.png"];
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
        // Index 0 picks the left action; any other index, such as 1 or -1, picks the right one.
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
            if(rightClickCallBack != null)
            {
                rightClickCallBack();
            }
        }
        // Close runs whether or not an action was registered, so every click ends the popup.
        Close();
    }

    

    
}
