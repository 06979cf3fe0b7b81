/*
 * A two-button popup: OnItemClick runs the left callback for index 0 and the right callback for
 * any other index, then closes. Either callback may be left unset.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ResetDesignPopupController : BasePopUp
{
    public static ResetDesignPopupController Instance;
    public System.Action leftClickCallBack;
    public System.Action rightClickCallBack;
    public Image m_text;
    public int m_popType;

    // Use this for initialization
    void Awake()
    {
        // Instance points to whichever popup ran Awake most recently.
        Instance = this;
    }

    public void SetLeftClickCallback(System.Action callback)
    {
        leftClickCallBack = callback;
    }

    public void SetRightClickCallback(System.Action callback)
    {
        rightClickCallBack = callback;
    }

    public void OnItemClick(int index)
    {
        if (index == 0)
        {
            if (leftClickCallBack != null)
            {
                leftClickCallBack();
            }
        }
        else
        {
            if (rightClickCallBack != null)
            {
                rightClickCallBack();
            }
        }
        // Close runs after the callback and also runs when no callback is set.
        Close();

        
    }
}
