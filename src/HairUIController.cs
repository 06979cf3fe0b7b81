/*
 * Drives the hair and makeup screen UI. It sets the menu buttons for the game mode and loads a
 * decoration icon prefab chosen by subject. It slides bench tools in and out with DOTween and runs
 * one sliding second bar that holds one icon panel at a time. m_curBarShowing is the shared state:
 * ShowSecondBar skips the panel already shown, and the show coroutine hides the previous bar
 * before moving the new panel into secondContent. Icon clicks are passed on to
 * HairManager.Instance.viewController, and item completion flags lead to MarkLevelDone and a
 * particle effect that plays once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using DG.Tweening;

public class HairUIController : BaseView
{
	/// <summary>
	/// Init and OnChangePage toggle this list's back, finish and next buttons.
	/// </summary>
	public MenuListController m_menuList;

	public Transform m_bench;
	public Transform m_makeupBench;
	public Transform m_secondBar;
	public RectTransform secondContent;

	//makeup
	public RectTransform m_Lv4BrowIcons;
	public RectTransform m_eyeIcons;
	public RectTransform m_eyelashIcons;
	public RectTransform m_Lv4BlushIcons;
	public RectTransform m_Lv4FacePaintIcons;

	/// <summary>
	/// Assigned in Init from a Resources prefab instead of the inspector; UnlockToolIcons skips it
	/// while it is null.
	/// </summary>
	private RectTransform m_hairDecorationIcons;
	public RectTransform m_hairFrontIcons;
	public RectTransform m_hairFrontColorfulIcons;

	[Header("Tool")]
	public Transform m_scissorTool;
	public Transform m_straightenTool;
	public Transform m_curlerTool;
	public Transform m_colorTool;
	public ToolBench m_toolBench;

	/// <summary>
	/// MarkItemFinish treats the level as done once entries 0 through 4 are all true.
	/// </summary>
	public bool[] m_itemFinishs;
	private bool m_hadPlayLevelParticleDone = false;
	private bool m_hadPlayBlushVoice = false;
	private bool m_hadPlayFacePaintVoice = false;

	/// <summary>
	/// Panel currently placed in secondContent, or null when the bar is hidden or hiding.
	/// </summary>
	private RectTransform m_curBarShowing = null;

	public void Init()
	{
		// Free mode shows only the finish button and Level mode hides both buttons; any other mode
		// leaves the buttons unchanged.
		switch(GameState.Instance.GetMode())
		{
		case GameState.Mode.Free:
			m_menuList.ShowBackBtn(false);
			m_menuList.ShowFinishBtn(true);
			break;
		case GameState.Mode.Level:
			m_menuList.ShowBackBtn(false);
			m_menuList.ShowFinishBtn(false);
			break;
		}


		// The prefab name is built from the subject returned by GetSubjectChar, so each subject
		// needs a matching prefab in Resources.
		string prefabName = "HairDecorationIcons_" + GameState.Instance.GetSubjectChar();
		RectTransform decorationIcons = Instantiate(Resources.Load<RectTransform>(prefabName));
		if (decorationIcons)
		{
			decorationIcons.SetParent(transform);
			// Parked at x 1270 until ShowSecondBar moves it into secondContent.
			decorationIcons.localPosition = new Vector3(1270, 0, 0);
			decorationIcons.localScale = Vector3.one;
			decorationIcons.name = "FacepaintIcons";
			m_hairDecorationIcons = decorationIcons;

			ToolIconButton[] iconBtns = m_hairDecorationIcons.GetComponentsInChildren<ToolIconButton>();
			for (int n = 0; n < iconBtns.Length; n++)
			{
				// Declared inside the loop so each listener captures its own button instead of the
				// shared index n.
				ToolIconButton iBtn = iconBtns[n];
				iBtn.onClickEvent.AddListener(()=>{
					OnDecorationClick(iBtn.transform);
				});
			}
		}
	}

	public void ShowMenu()
	{
	}

	public void OnFinish()
	{

	}

	public void OnNextBtnClick()
	{
		GameAudio.Instance.PlayNextButton();
		// Saves before Loading switches to the Makeup scene so the hair state carries over.
		HairManager.Instance.viewController.Save();
		Loading.Create("Makeup", 0.5f);
	}

	//// Event
	// Page view
	public void OnChangePage(UnityEngine.UI.PageView pageView)
	{
		GameAudio.Instance.PlayBenchChangePage();
		HideSecondBar();

		// The next button appears only when currentPage equals totalPage, which is the last page.
		if(pageView.currentPage == pageView.totalPage)
			m_menuList.ShowNextBtn(true);
		else
			m_menuList.ShowNextBtn(false);
	}

	public void MarkItemFinish(int index)
	{
		// Indices outside the array are ignored.
		if( index < 0 || index >= m_itemFinishs.Length )
			return;

		m_itemFinishs[index] = true;
		if( m_itemFinishs[0] && m_itemFinishs[1] && m_itemFinishs[2] && m_itemFinishs[3] && m_itemFinishs[4])
		{
			MarkItemFinishCallBack();
		}
	}

	void MarkItemFinishCallBack()
	{
		HairManager.Instance.MarkLevelDone();
		// The particle plays once per controller even if later calls to MarkLevelDone repeat.
		if( !m_hadPlayLevelParticleDone )
		{
			HairManager.Instance.levelfinishParticle.Play();
			m_hadPlayLevelParticleDone = true;
		}
	}

	public void ShowBenchToolAndHideOther(string showToolName, string hideToolName)
	{
		Transform showTool = TransformKit.findChild(m_bench, showToolName);
		Transform hideTool = TransformKit.findChild(m_bench, hideToolName);
		if( hideTool )
			hideTool.gameObject.SetActive(false);
		if (showTool)
		{
			showTool.gameObject.SetActive(true);

			// Starts 220 below the rest position and tweens back up over 0.4s; a rest y of 50
			// starts at -170.
			float localPosY = showTool.localPosition.y;
			TransformKit.SetLocalPosY(showTool, localPosY - 220);
			showTool.DOLocalMoveY(localPosY, 0.4f);
		}
	}
	public void HideBenchTool(string hideToolName)
	{
		Transform hideTool = TransformKit.findChild(m_bench, hideToolName);
		if( hideTool )
		{
			hideTool.gameObject.SetActive(true);

			float localPosX = hideTool.localPosition.x;
			// Slides 500 to the right over one second.
			hideTool.DOLocalMoveX(localPosX+500, 1);
		}
	}

	public void ShowSpaBenchRightTool(string showToolName, bool isShow)
	{
		Transform showTool = TransformKit.findChild(m_bench, showToolName);

		// Killing the running tweens keeps quick toggles from fighting. The tool is shown at x 220
		// and sent off at 1000, and InBack pulls it back slightly before it moves.
		showTool.DOKill();
		float targetX = (!isShow) ? 1000 : 220;
		showTool.DOLocalMoveX(targetX, 0.6f).SetEase(Ease.InBack);
	}

	//// tool finish show tick
	public void ShowToolFinishTick(Transform tf)
	{
		m_toolBench.ShowToolFinishTick(tf);
		CheckAllToolFinish();
		
	}

	void CheckAllToolFinish()
	{
	}

	public void ShowSpaBenchTool(string showToolName, string hideToolName)
	{
		Transform showTool = TransformKit.findChild(m_bench, showToolName);
		Transform hideTool = TransformKit.findChild(m_bench, hideToolName);
		if( hideTool )
			hideTool.gameObject.SetActive(false);
		
		// Unlike ShowBenchToolAndHideOther, this method does not check that the tool exists.
		showTool.gameObject.SetActive(true);
		float localPosY = showTool.localPosition.y;
		TransformKit.SetLocalPosY(showTool, localPosY - 220);
		showTool.DOLocalMoveY(localPosY, 0.4f);	
	}

	/// <summary>
	/// Must be run through StartCoroutine. It waits 0.6s, slides Bench down to y -200 and destroys
	/// it, then raises MakeupBench from -200 to 100.
	/// </summary>
	public IEnumerator SwitchMakeup()
	{
		yield return new WaitForSeconds(0.6f);
		Transform benchTf = TransformKit.findChild(transform, "Bench");
		Transform makeupBench = TransformKit.findChild(transform, "MakeupBench");
		yield return benchTf.GetComponent<RectTransform>().DOAnchorPosY(-200, 0.4f).WaitForCompletion();
		GameObject.DestroyImmediate(benchTf.gameObject);

		makeupBench.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -200);
		makeupBench.gameObject.SetActive(true);
		yield return makeupBench.GetComponent<RectTransform>().DOAnchorPosY(100, 0.4f).SetEase(Ease.InBack).WaitForCompletion();
	}

	public void OnMakeupBenchItemClick(Transform tf)
	{
		// Item names must parse as integers; 2, 4 and unknown numbers open no bar.
		switch(int.Parse(tf.name))
		{
		case 1: 	//眉
			ShowSecondBar( m_Lv4BrowIcons);
			break;
		case 2:		//眉笔
			break;
		case 3:		//腮红
			ShowSecondBar(m_Lv4BlushIcons);
			if( !m_hadPlayBlushVoice )
			{
				m_hadPlayBlushVoice = true;
			}
			break;
		case 4: 	//口红
			break;
		case 5: 	//极限清纯迷妆
			ShowSecondBar(m_Lv4FacePaintIcons);
			if( !m_hadPlayFacePaintVoice )
			{
				m_hadPlayFacePaintVoice = true;
			}
			break;
		}
	}

	public void ShowSecondBar(RectTransform bar)
	{
		// Clicking the panel already shown does nothing.
		if( m_curBarShowing == bar )
			return;
		StartCoroutine(ShowSecondBarAnim(bar));
	}

	IEnumerator ShowSecondBarAnim(RectTransform bar)
	{
		yield return new WaitForSeconds(0.15f);	// wait for ease to 100% because t found a interface to get ease value in realtime so...

		// Checked again after the wait because m_curBarShowing can change during it.
		if( m_curBarShowing != bar ) 
		yield return StartCoroutine(HideSecondBarAnim());

		GameAudio.Instance.PlaySidebar();
		m_curBarShowing = bar;
		m_secondBar.DOKill();
		m_secondBar.gameObject.SetActive(true);

		// Only the first child is moved out, which is enough while a single panel sits in
		// secondContent.
		ClearSecondBarContent();
		bar.gameObject.SetActive(true);
		bar.SetParent(secondContent);
		bar.localScale = Vector3.one;
		// The panel starts 30% of its height above rest and later eases to 0; a height of 600
		// starts at y 180.
		bar.anchoredPosition = new Vector2(0, bar.sizeDelta.y * 0.3f);
		// The content height matches the panel so scrolling covers all of it, and the position
		// resets to the top.
		secondContent.sizeDelta = new Vector2(secondContent.sizeDelta.x, bar.sizeDelta.y);
		secondContent.anchoredPosition = Vector2.zero;

		// The bar slides on-screen to x -100 first, and only then does the panel drop into place.
		yield return m_secondBar.GetComponent<RectTransform>().DOAnchorPosX(-100, 0.4f).WaitForCompletion();
		bar.DOKill();
		bar.DOAnchorPosY(0, 1).SetDelay(0.1f).SetEase(Ease.OutBack);
	}

	void ClearSecondBarContent()
	{
		if( secondContent.childCount > 0 )
		{
			RectTransform child = secondContent.GetChild(0) as RectTransform;
			child.SetParent(transform);
			// Parked far away and inactive so it can be shown again later.
			child.anchoredPosition = new Vector2(2000, 2000);
			child.gameObject.SetActive(false);
		}
	}

	public void HideSecondBar()
	{
		// Cleared at once so a later ShowSecondBar of the same panel is not skipped.
		m_curBarShowing = null;
		StartCoroutine(HideSecondBarAnim());
	}

	IEnumerator HideSecondBarAnim()
	{
		yield return new WaitForSeconds(0.15f);
		m_secondBar.DOKill();

		// Moves off-screen to x 103.
		yield return m_secondBar.GetComponent<RectTransform>().DOAnchorPosX(100 + 3, 0.4f).WaitForCompletion();
		m_secondBar.gameObject.SetActive(false);
	}

	/*
	 * Makeup
	 */

	//头发前景 & 颜色
	public void OnHairFrontIconsShow()
	{
		// The colorful index uses its own icon set; any other index tints the plain set with the
		// hair color for that index.
		if( GameState.colorfulIndex == GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_front_color) )
		{
			ShowSecondBar(m_hairFrontColorfulIcons);
		}
		else
		{
			ShowSecondBar(m_hairFrontIcons);
			int colorIndex = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_front_color);
			Color color = ConfigGameColor.Instance.GetHairColor(colorIndex);
			HairFrontListSetColor(color);
		}
	}

	public void OnHairFrontIconClick(Transform tf)
	{
		GameAudio.Instance.PlayRandomSound();
		HairManager.Instance.viewController.OnHairFrontIconClick(tf);
	}

	public void HairFrontListSetColor(Color color)
	{
		foreach(Transform child in m_hairFrontIcons)
		{
			// The child named "0" keeps its own colors.
			if( child.name == "0" )	continue;

			Image img = child.FindChild("Icon").GetComponent<Image>();
			Image imgSelect = child.FindChild("Select").GetComponent<Image>();
			img.color = color;
			imgSelect.color = color;
		}
	}

	public void OnDecorationIconsShow()
	{
		GameAudio.Instance.PlayToolPickup();
		ShowSecondBar( m_hairDecorationIcons );

		GameAudio.Instance.PlayVO(7);
	}

	public void OnDecorationClick(Transform tf)
	{
		GameAudio.Instance.PlayRandomSound();
		// Decoration icon names must parse as integers; the number is passed to viewController as
		// the decoration index.
		int index = int.Parse(tf.name);
		HairManager.Instance.viewController.OnDecorationClick(index);
	}

	//--------------------------------------------------------

	public void UnlockLevels()
	{

	}
	public void UnlockContents()
	{
		UnlockToolIcons(m_hairDecorationIcons);
		UnlockToolIcons(m_hairFrontIcons);
		UnlockToolIcons(m_hairFrontColorfulIcons);
	}


	void UnlockToolIcons(Transform icons)
	{
		if( icons )
		{
			// Passing true includes inactive children, so buttons on parked panels are unlocked
			// too.
			ToolIconButton[] iconBtns = icons.GetComponentsInChildren<ToolIconButton>(true);
			foreach(ToolIconButton btn in iconBtns)
			{
				btn.Unlock(false);
			}
		}
	}
}
