/*
 * Drives the dressup scene's UI. It chooses which menu buttons to show for the game mode, slides
 * the bench tools in and out with DOTween, and swaps the face bench for the makeup bench. It opens
 * one secondary icon bar per category and forwards each item click to
 * DressupManager.Instance.viewController. Finished items are counted toward level completion, and
 * the finish and next buttons go through the photo popup. Category bars are moved into
 * secondContent while they are shown and are parked back under this transform while hidden.
 * Because of this, m_curBarShowing and the child of secondContent must always stay in step.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.UI;

public class DressupUIController : BaseView
{
    public MenuListController m_menuList;
    public ToolBench m_toolBench;
    public Transform m_bench;
    public Transform m_makeupBench;

    public Transform m_secondBar;
    public RectTransform secondContent;
    public RectTransform m_DressupTopIcons;
    public RectTransform m_DressupHeadwearIcons;
    public RectTransform m_DressupEarringsIcons;
    public RectTransform m_DressupGlassesIcons;
    public RectTransform m_DressupNecklaceIcoHeadwear;

    /// <summary>
    /// MarkItemFinish needs entries 0 to 4 all set before the level counts as done.
    /// </summary>
    public bool[] m_itemFinishs;
    bool m_hadPlayLevelParticleDone;

    bool m_hadPlayTopVoice;
    bool m_hadPlayShoeVoice;
    bool m_hadPlayHeadwearVoice;
    bool m_hadPlayDecorationVoice;
    
    bool m_topPlayVo;

    /// <summary>
    /// The bar currently placed in secondContent, or null once HideSecondBar has run.
    /// </summary>
    RectTransform m_curBarShowing;

    public void Init()
    {
        switch (GameState.Instance.GetMode())
        {
            // In Free mode the next button is shown. In Level mode the back button is shown and
            // next is hidden. Any other mode leaves the buttons unchanged.
            case GameState.Mode.Free:
                m_menuList.ShowFinishBtn(true);
                m_menuList.ShowNextBtn(true);
                break;
            case GameState.Mode.Level:
                m_menuList.ShowFinishBtn(true);
                m_menuList.ShowBackBtn(true);
                m_menuList.ShowNextBtn(false);
                break;
        }
    }

    /// <summary>
    /// 保存的item的index numner为1~10，为循环
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public string GetSaveShoeItemName(int index)
    {
        int save_index = PlayerPrefs.GetInt("Shoes_save_index", 0);
        // Counts back from the newest save, where index 1 gives save_index itself. For example,
        // save_index 3 and index 5 give -1, which wraps to 9. With both values in 1 to 10 the
        // result stays in 1 to 10.
        int diff = save_index - index + 1;
        if (diff < 1)
        {
            diff = diff + 10;
        }
        return "Shoes_save_image_index-" + diff;
    }

    public void MarkItemFinish(int index)
    {
        // Indices out of range are ignored rather than throwing.
        if (index < 0 || index >= m_itemFinishs.Length)
        {
            return;
        }

        m_itemFinishs[index] = true;
        // Once all five are set, every later call with a valid index runs the callback again.
        if (m_itemFinishs[0] && m_itemFinishs[1] && m_itemFinishs[2] && m_itemFinishs[3] && m_itemFinishs[4])
        {
            MarkItemFinishCallBack();
        }
    }

    private void MarkItemFinishCallBack()
    {
        DressupManager.Instance.MarkLevelDone();

        // MarkLevelDone runs on every completion, but the particle plays only the first time.
        if (!m_hadPlayLevelParticleDone)
        {
            DressupManager.Instance.levelfinishParticle.Play();
            m_hadPlayLevelParticleDone = true;
        }
    }

    public void ShowBenchToolAndHideOther(string showToolName, string hideToolName)
    {
        Transform showTool = TransformKit.findChild(m_bench, showToolName);
        Transform hideTool = TransformKit.findChild(m_bench, hideToolName);
        if (hideTool)
        {
            hideTool.gameObject.SetActive(false);
        }

        if (showTool)
        {
            showTool.gameObject.SetActive(true);
            // The tool is moved 220 units below its resting y, then tweens back up to that y over
            // 0.4 seconds.
            float posY = showTool.localPosition.y;
            showTool.SetLocalPosY(posY - 220f);
            showTool.DOLocalMoveY(posY, 0.4f);
        }
    }

    public void HideBenchTool(string hideToolName)
    {
        Transform hideTool = TransformKit.findChild(m_bench, hideToolName);
        if (hideTool)
        {
            hideTool.gameObject.SetActive(true);
            float posX = hideTool.localPosition.x;
            // Slides the tool 500 units to the right of its current x over 1 second.
            hideTool.DOLocalMoveX(posX + 500, 1f);
        }
    }

    public void ShowSpaBenchRightTool(string showToolName, bool isShow)
    {
		Transform showTool = TransformKit.findChild(m_bench, showToolName);
		// Running tweens are killed first so that a new show or hide does not fight an unfinished
		// one. An x of 220 shows the tool and an x of 1000 moves it away.
		showTool.DOKill();
        float posX = isShow ? 220 : 1000;
        showTool.DOLocalMoveX(posX, 0.6f).SetEase(Ease.InBack);
    }

    public void ShowToolFinishTick(Transform tf)
    {
        m_toolBench.ShowToolFinishTick(tf);
        CheckAllToolFinish();
    }

    private void CheckAllToolFinish()
    {
    }

    public void ShowSpaBenchTool(string showToolName, string hideToolName)
    {
        // Unlike ShowBenchToolAndHideOther, showTool must resolve here. Only hideTool is optional.
        Transform showTool = TransformKit.findChild(m_bench, showToolName);
        Transform hideTool = TransformKit.findChild(m_bench, hideToolName);
        if (hideTool)
        {
            hideTool.gameObject.SetActive(false);
        }

        showTool.gameObject.SetActive(true);
        float posY = showTool.localPosition.y;
        showTool.SetLocalPosY(posY - 220f);
        showTool.DOLocalMoveY(posY, 0.4f);
    }

    public IEnumerator SwitchMakeup()
    {
        yield return new WaitForSeconds(0.6f);

        Transform faceBench = TransformKit.findChild(transform, "Bench");
        Transform makeupBench = TransformKit.findChild(transform, "MakeupBench");

        // The face bench slides down to y -200 and is destroyed. The makeup bench then starts at
        // that same y and springs up to y 100.
        yield return faceBench.GetComponent<RectTransform>().DOAnchorPosY(-200, 0.4f).WaitForCompletion();

        Destroy(faceBench.gameObject);
        makeupBench.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -200);
        makeupBench.gameObject.SetActive(true);
        yield return makeupBench.GetComponent<RectTransform>().DOAnchorPosY(100, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();
    }

    public void OnMakeupBenchItemClick(Transform tf)
    {
        // Item names must be numeric, because int.Parse throws on anything else. Names 1 to 5 open
        // the top, headwear, earrings, necklace and glasses bars, and any other number does
        // nothing.
        switch (int.Parse(tf.name))
        {
            case 1:
                ShowSecondBar(m_DressupTopIcons);
                // The intro voice plays only the first time the top bar is opened.
                if (!m_topPlayVo)
                {
                    GameAudio.Instance.PlayVO(GameAudio.VOType.DressupIntro);
                    m_topPlayVo = true;
                }
                break;
            case 2:
                ShowSecondBar(m_DressupHeadwearIcons);
                break;
            case 3:
                ShowSecondBar(m_DressupEarringsIcons);
                break;
            case 4:
                ShowSecondBar(m_DressupNecklaceIcoHeadwear);
                break;
            case 5:
                ShowSecondBar(m_DressupGlassesIcons);
                break;
        }
    }

    public void ShowSecondBar(RectTransform bar)
    {
        // Selecting the bar that is already shown does nothing. HideSecondBar clears the bar so it
        // can be opened again.
        if (m_curBarShowing == bar)
        {
            return;
        }

        StartCoroutine(ShowSecondBarAnim(bar));
    }

    IEnumerator ShowSecondBarAnim(RectTransform bar)
    {
        yield return new WaitForSeconds(0.15f);
        // This check also passes when nothing is showing (null), so the sidebar always slides out
        // and deactivates before a new bar slides in.
        if (m_curBarShowing != bar)
        {
            yield return StartCoroutine(HideSecondBarAnim());
        }

        GameAudio.Instance.PlaySidebar();
        m_curBarShowing = bar;
        
        // Pending hide tweens are killed so they cannot move or deactivate the sidebar after it is
        // shown again.
        m_secondBar.DOKill();
        m_secondBar.gameObject.SetActive(true);

        ClearSecondBarContent();

        bar.gameObject.SetActive(true);
        bar.SetParent(this.secondContent);
        bar.localScale = Vector3.one;
        
        // The bar starts 30% of its own height above its final spot, for example y 120 for a bar
        // 400 units tall, and later drops to 0 with an overshoot.
        bar.anchoredPosition = new Vector2(0, bar.sizeDelta.y * 0.3f);
        // The scroll content is sized to the bar's height and reset to the top.
        secondContent.sizeDelta = new Vector2(secondContent.sizeDelta.x, bar.sizeDelta.y);
        secondContent.anchoredPosition = Vector2.zero;
        
        yield return m_secondBar.GetComponent<RectTransform>().DOAnchorPosX(-100, 0.4f).WaitForCompletion();
        bar.DOKill();
        bar.DOAnchorPosY(0, 1f).SetDelay(0.1f).SetEase(Ease.OutBack);
    }

    void ClearSecondBarContent()
    {
        // Only the first child is moved out, which matches the single bar that ShowSecondBarAnim
        // puts in.
        if (secondContent.childCount > 0)
        {
            RectTransform content = secondContent.GetChild(0) as RectTransform;
            // The bar is returned under this controller, moved far aside and deactivated rather
            // than destroyed, so it can be shown again.
            content.SetParent(transform);
            content.anchoredPosition = new Vector2(2000, 2000);
            content.gameObject.SetActive(false);
        }
    }

    public void HideSecondBar()
    {
        // The current bar is cleared at once, before the animation ends, so a following
        // ShowSecondBar for any bar goes ahead.
        m_curBarShowing = null;
        StartCoroutine(HideSecondBarAnim());
    }

    IEnumerator HideSecondBarAnim()
    {
        yield return new WaitForSeconds(0.15f);
        m_secondBar.DOKill();
        // The sidebar slides to x 103 over 0.4 seconds and is deactivated only after the tween
        // completes.
        yield return m_secondBar.GetComponent<RectTransform>().DOAnchorPosX(103, 0.4f).WaitForCompletion();

        m_secondBar.gameObject.SetActive(false);
    }

    bool CheckIfShowRateusAuto()
    {
        // If rate-us was clicked before, the popup is never shown automatically.
        if (PlayerPrefs.GetInt("RateUsClicked", 0) == 1)
        {
            return false;
        }

        // In Free mode the popup shows only for Charater1 or Charater4 on the Hard subject. In any
        // other mode it shows on levels 1, 7 and 13.
        if (GameState.Instance.GetMode() == GameState.Mode.Free)
        {
            if (GameState.Instance.GetCharater() == GameState.Charater.Charater1 || GameState.Instance.GetCharater() == GameState.Charater.Charater4)
            {
                if (GameState.Instance.GetSubject() == GameState.Subject.Hard)
                {
                    return true;
                }
            }
        }
        else
        {
            if (GameState.Instance.GetLevel() == GameState.Level.Level1 || GameState.Instance.GetLevel() == GameState.Level.Level7 || GameState.Instance.GetLevel() == GameState.Level.Level13)
            {
                return true;
            }
        }
        return false;
    }



    public void OnNextBtnClick()
    {
        UnlockManager.SetMapDone(UnlockManager.currentMap);

        PhotoPopUp popUp = BasePopUp.Show<PhotoPopUp>("PhotoPopUp");
        popUp.onCloseEvent.AddListener(() =>
        {
            // The map loads only after the photo popup has closed.
            Loading.Create("Map", 0f);
        });
    }

    public void OnPreBtnClick()
    {
        GameAudio.Instance.PlayNextButton();
        // The design is saved before the Makeup scene begins loading.
        DressupManager.Instance.viewController.Save();
        Loading.Create("Makeup", 0.5f);
    }

    public void OnTopClick(Transform tf)
    {
        DressupManager.Instance.viewController.OnTopClick(tf);
        GameAudio.Instance.PlayRandomSound();
    }

    public void OnHeadwearClick(Transform tf)
    {
        DressupManager.Instance.viewController.OnHeadwearClick(tf);
        // Choosing headwear also closes the icon bar, unlike the other categories.
        HideSecondBar();
        GameAudio.Instance.PlayRandomSound();
    }

    public void OnEarringsClick(Transform tf)
    {
        DressupManager.Instance.viewController.OnEarringsClick(tf);
        GameAudio.Instance.PlayRandomSound();
    }

    public void OnGlassesClick(Transform tf)
    {
        DressupManager.Instance.viewController.OnGlassesClick(tf);
        GameAudio.Instance.PlayRandomSound();
    }

    public void OnNecklaceClick(Transform tf)
    {
        DressupManager.Instance.viewController.OnNecklaceClick(tf);
        GameAudio.Instance.PlayRandomSound();
    }

    public void ShowMenu()
    {
    }

    public void OnFinish()
    {
        GameAudio.Instance.PlayNextButton();
        UnlockManager.SetMapDone(UnlockManager.currentMap);

        PhotoPopUp popUp = BasePopUp.Show<PhotoPopUp>("PhotoPopUp");
        popUp.onCloseEvent.AddListener(() =>
        {
            // The design is captured after the photo popup closes and is handed to the grade popup
            // as its texture.
            Texture2D texture = DressupManager.Instance.viewController.CaptureDesign();
            GradePopupController gradePopup = BasePopUp.Show<GradePopupController>("GradePopup");
            gradePopup.m_customTexture = texture;
        });
    }

    public void UnlockLevels()
    {
    }

    public void UnlockContents()
    {
        UnlockToolIcons(m_DressupTopIcons);
        UnlockToolIcons(m_DressupHeadwearIcons);
        UnlockToolIcons(m_DressupEarringsIcons);
        UnlockToolIcons(m_DressupGlassesIcons);
        UnlockToolIcons(m_DressupNecklaceIcoHeadwear);
    }

    void UnlockToolIcons(Transform icons)
    {
        if (icons)
        {
            // Passing true includes inactive children, which covers bars parked hidden by
            // ClearSecondBarContent.
            ToolIconButton[] btns = icons.GetComponentsInChildren<ToolIconButton>(true);
            for (int i = 0; i < btns.Length; i++)
            {
                btns[i].Unlock(false);
            }
        }
    }

    void ShowRateUsOrLoadMap()
    {
        if (CheckIfShowRateusAuto())
        {
            RateUsPopUp rateUsPopUp = BasePopUp.Show<RateUsPopUp>("RateUsPopUp");
            // The map loads only after the rate-us popup closes. Otherwise it loads at once.
            rateUsPopUp.onCloseEvent.AddListener(() =>
            {
                Loading.Create("Map", 0f);
            });
        }
        else
        {
            Loading.Create("Map", 0f);
        }
    }
}
