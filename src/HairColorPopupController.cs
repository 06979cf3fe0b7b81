/*
 * Shows a scrolling list of hair colours. On start it loads a themed background prefab named from
 * the subject character and parents it under m_popupBg. On show it slides the list in and plays a
 * voice line. Clicking an unlocked item stores the number in its name in m_selectIndex and closes
 * the popup. OnUnlockContents unlocks every Full_Decora lock in the list, inactive items included.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BoomLagoon.Kit;

public class HairColorPopupController : BasePopUp {

    [Header("主题相关加载")]
    public Transform m_popupBg;
    public Image m_image1;
    public Image m_image2;
    public Image m_image3;
    public Image m_image4;
    public Image m_image5;
    public Image m_image6;

    /// <summary>
    /// Assigned in Awake, so it points to the most recently awakened popup.
    /// </summary>
    public static HairColorPopupController Instance;
    public bool m_left;     // 店铺名牌的位置
    public Transform m_scroll;
    public RectTransform m_scrollContent;
    public RectTransform m_scrollItems;
    public int m_selectIndex = -1;

    public int m_popIndex = 1;

    void Awake()
    {
        Instance = this;
    }

    protected override void OnStart()
    {
        base.OnStart();
        // 切换背景颜色
        string str= StringKit.CombineString("SubjectPopupBg_", GameState.Instance.GetSubjectChar());
        // The prefab name is "SubjectPopupBg_" followed by the subject character's value.
        Transform obj = Instantiate(Resources.Load<Transform>(str));
        if (null != obj && null != m_popupBg)
        {
            obj.SetParent(m_popupBg);
            obj.localPosition = Vector3.zero;
            obj.localScale = Vector3.one;
            obj.name = "SubjectPopupBg";
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Kills any running tween first, so showing the popup again does not fight an earlier
        // slide. The list then moves to y = 0 after 0.1 s, with an OutBack overshoot.
        m_scrollContent.DOKill();
        m_scrollContent.DOAnchorPosY(0, 1.0f).SetDelay(0.1f).SetEase(Ease.OutBack);
        GameAudio.Instance.PlayVO(GameAudio.VOType.VO_Hair_Color);
    }

    public void OnItemClick(Transform tf)
    {
        // A locked colour opens its shop or video popup instead.
        MapTouchLock locker = tf.GetComponent<MapTouchLock>();
        // A selection is made only when the item has no lock component, or when the lock's OnClick
        // returns true.
        if (locker && !locker.OnClick())
        {
            return;
        }
        GameAudio.Instance.PlayMenuItemButton();
        GameAudio.Instance.PlayRandomSound();
        // The raw parsed name is stored without the +1 shift used on the dress-up screen, so a
        // button named "3" gives 3.
        m_selectIndex = int.Parse(tf.name);
        Close();
    }

    public void OnCloseClick()
    {
        GameAudio.Instance.PlayCloseButton();
        Close();
    }

    public override void Close()
    {
        base.Close();
    }

    protected override void OnUnlockContents()
    {
        Transform container = m_scrollItems;
        MapTouchLock[] locks = container.GetComponentsInChildren<MapTouchLock>(true);
        // Only locks of type Full_Decora are cleared; other lock types stay as they are.
        foreach (MapTouchLock l in locks) {
            if (l.iapShopType == IapPopup.IapShopType.Full_Decora) {
                l.Unlock();
            }
        }
    }
}
