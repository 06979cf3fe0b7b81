/*
 * Popup that lists the hair styles for one side. At start it gives each slot's MapTouchLock a
 * subject-specific id and reloads its lock state, then loads the themed popup background and swaps
 * in each slot's sprite asynchronously. Showing slides the scroll content into place. Clicking an
 * unlocked slot records its one-based number and closes, and unlocking contents opens every
 * Full_Decora lock in the list.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HairStylePopupController : BasePopUp {

    [Header("主题相关加载")]
    public Transform m_popupBg;

    public Image m_image1;
    public Image m_image2;
    public Image m_image3;
    public Image m_image4;
    public Image m_image5;
    public Image m_image6;
    public Image[] m_images;


    public static HairStylePopupController Instance;

    /// <summary>
    /// True loads left-hair images with the letter x, false loads right-hair images with y,
    /// matching the names HairManager builds. It must be set before OnStart, since LoadResource
    /// reads it only then.
    /// </summary>
    public bool m_left;
    /// <summary>
    /// One-based slot number, set just before Close and left unchanged when the popup is dismissed
    /// through OnCloseClick.
    /// </summary>
    public int m_selectIndex;

    public Transform m_scroll;
    public RectTransform m_scrollContent;
    public RectTransform m_scrollItems;

    void Awake()
    {
        Instance = this;
    }

    override protected void OnStart()
    {
        base.OnStart();

        string charr = GameState.Instance.GetSubjectChar();
        for (int i = 0; i < m_images.Length; i++)
        {
            // Slot i gets the id lv1_pop_style_ plus the subject char, then "_" and i+1, so ids
            // are one-based like OnItemClick's index.
            string itemtouchlockStr = StringKit.CombineString(new string[] { "lv1_pop_style_", charr, "_", (i + 1).ToString() });
            // Every image must sit directly under an object carrying MapTouchLock; a missing
            // component throws here.
            var sscript = m_images[i].transform.parent.GetComponent<MapTouchLock>();
            sscript.id = itemtouchlockStr;
            sscript.ReloadLockState();
        }
        LoadResource();
    }

    private void LoadResource()
    {
        //-------- 加载换主题样式 --------

        string popupBgPath = StringKit.CombineString(new string[] { "SubjectPopupBg_", GameState.Instance.GetSubjectChar() });
        Transform popupBg = Instantiate(Resources.Load<Transform>(popupBgPath));
        if (popupBg && m_popupBg)
        {
            popupBg.SetParent(m_popupBg);
            popupBg.localPosition = Vector3.zero;
            popupBg.localScale = Vector3.one;
            popupBg.name = "SubjectPopupBg";
        }

        string theme = GameState.Instance.GetSubjectStr();
        string themeChar = GameState.Instance.GetSubjectChar();
        string sideLetter = m_left ? "x" : "y";

        string preLoadStr = "Hair/" + "Hair/";
        for (int i = 0; i < m_images.Length; i++)
        {
            // Slots map row-major onto a three-column grid: index 4 gives style 2, type 2, so the
            // file name ends in "2", side letter, "_2".
            int style = (i / 3) + 1;
            int type = (i % 3) + 1;
            string pathStr = StringKit.CombineString(new string[] { preLoadStr, theme, "/ui/", themeChar, style.ToString(), sideLetter, "_", type.ToString(), ".png" });
            // Each sprite loads in its own coroutine, so the images may appear after OnStart has
            // returned.
            StartCoroutine(LoadSpriteAndReplace(pathStr, m_images[i], null));
        }
    }

    protected override void OnShow()
    {
        base.OnShow();

        // DOKill stops any scroll tween still running from an earlier show. The content then eases
        // to y 0 over one second after a 0.1 second delay, overshooting slightly with OutBack.
        m_scrollContent.DOKill();
        m_scrollContent.DOAnchorPosY(0f, 1f, false).SetEase(Ease.OutBack).SetDelay( 0.1f);
        GameAudio.Instance.PlayVO(2);
    }

    public void OnItemClick(int index) 
    {
        // A locked style opens its shop or video popup instead.
        if (!m_images[index - 1].transform.parent.GetComponent<MapTouchLock>().OnClick())
        {
            return;
        }
        GameAudio.Instance.PlayMenuItemButton();
        GameAudio.Instance.PlayRandomSound();
        m_selectIndex = index;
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

    override protected void OnUnlockContents()
    {
        Transform c = m_scrollItems;
        // Passing true includes inactive children, so hidden slots are unlocked too; locks of
        // other shop types stay locked.
        var arr = c.GetComponentsInChildren<MapTouchLock>(true);
        foreach (var i in arr)
        {
            if (i.iapShopType == IapPopup.IapShopType.Full_Decora)
            {
                i.Unlock();
            }
        }
    }
}
