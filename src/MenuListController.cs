/*
 * Drives a collapsible in-game menu in which a list button opens a set of buttons that slide with
 * DOTween from the list button's spot to their editor-placed anchored positions, and slide back to
 * close. Start records each button's layout position before SetButtonHideInit collapses them, so
 * those recorded positions are the targets for every later ShowButtons call. OnClickButton routes
 * named clicks to sounds, popups and Loading.Create. It ignores clicks for 0.35 s after each open
 * or close. The audio toggle is kept in PlayerPrefs and sets the global listener volume, while the
 * map, finish and next buttons follow the game mode.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class MenuListController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it holds the most recently awakened controller.
	/// </summary>
	public static MenuListController Instance = null;

	public Image m_btnList;

	public Image m_btnAudio;

	public Image m_btnRateus;

	public Image m_btnHome;

	public Image m_btnShop;

	public Image m_btnMoregame;

	public Image m_btnCamera;

	public Image m_btnReset;

	public Image m_btnMap;

	public Image m_btnFinish;

	public Image m_btnNext;

	public Image m_btnBack;

	public Sprite btnCloseSprite;

	public Sprite btnOpenSprite;

	/// <summary>
	/// Layout targets captured in Start, where the list button's position is also the point that
	/// hidden buttons collapse onto.
	/// </summary>
	Vector2 m_btnListPos;
	Vector2 m_btnAudioPos;
	Vector2 m_btnRateusPos;
	Vector2 m_btnHomePos;
	Vector2 m_btnShopPos;
	Vector2 m_btnMoregamePos;
	Vector2 m_btnCameraPos;
	Vector2 m_btnResetPos;
	Vector2 m_btnMapPos;
	Vector2 m_btnFinishPos;
	Vector2 m_btnNextPos;
	Vector2 m_btnBackPos;

	/// <summary>
	/// Set in Start to (0, -110), so the back button hides 110 units below the list button rather
	/// than under it; a list button at (40, -60) parks it at (40, -170).
	/// </summary>
	Vector2 m_staticOffset;

	Vector3 m_btnNextLocalPos;

	/// <summary>
	/// Decides whether a ButtonList click opens or closes the menu.
	/// </summary>
	bool m_listOpened = false;

	/// <summary>
	/// Cleared at each open or close and restored 0.35 s later by SetEnableClick, just after the
	/// 0.3 s slide ends, so a tween is never restarted midway.
	/// </summary>
	bool m_clickEnable = true;

	public bool m_inMapScene = false;

	bool m_hideShop = false;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		// Must run before SetButtonHideInit, which moves these buttons onto the list button's
		// position.
		m_btnListPos = m_btnList.rectTransform.anchoredPosition;
		m_btnAudioPos = m_btnAudio.rectTransform.anchoredPosition;
		m_btnRateusPos = m_btnRateus.rectTransform.anchoredPosition;
		m_btnHomePos = m_btnHome.rectTransform.anchoredPosition;
		m_btnShopPos = m_btnShop.rectTransform.anchoredPosition;
		m_btnCameraPos = m_btnCamera.rectTransform.anchoredPosition;
		m_btnMapPos = m_btnMap.rectTransform.anchoredPosition;
		m_btnFinishPos = m_btnFinish.rectTransform.anchoredPosition;
		m_btnNextPos = m_btnNext.rectTransform.anchoredPosition;
		m_btnBackPos = m_btnBack.rectTransform.anchoredPosition;
		m_staticOffset = new Vector2(0, -110);

		// A missing key defaults to 1, so audio starts on. isOn is set before the listener is
		// added, so this first assignment does not run OnAudioButtonChange.
		int audio = PlayerPrefs.GetInt("audio", 1);
		m_btnAudio.GetComponent<Toggle>().isOn = (audio == 1);
		m_btnAudio.GetComponent<Toggle>().onValueChanged.AddListener(OnAudioButtonChange);
		SetButtonHideInit();
	}

	void SetButtonHideInit()
	{
		HideButtonsAnim(m_btnAudio, false);
		HideButtonsAnim(m_btnRateus, false);
		HideButtonsAnim(m_btnCamera, false);
		HideButtonsAnim(m_btnHome, false);
		HideButtonsAnim(m_btnShop, false);
		HideStaticButtonsAnim(m_btnBack, false);

		m_btnList.sprite = btnOpenSprite;
		m_listOpened = false;

		// Once the full version is unlocked, m_hideShop keeps ShowButtons from reactivating the
		// shop button.
		if (UnlockManager.instance.GetUnlockFullVersion())
		{
			m_hideShop = true;
			m_btnShop.gameObject.SetActive(false);
		}

		// In the map scene the mode buttons and the next button are left as laid out.
		if (m_inMapScene) return;

		switch (GameState.Instance.GetMode())
		{
			case GameState.Mode.Free:
				m_btnMap.gameObject.SetActive(true);
				m_btnFinish.gameObject.SetActive(false);
				break;

			case GameState.Mode.Level:
				m_btnMap.gameObject.SetActive(false);
				m_btnFinish.gameObject.SetActive(true);
				break;

			default:
				break;
		}
		ShowNextBtn(false);
	}

	public void ShowNextBtn(bool show = true)
	{
		// With both map and finish hidden, next takes the map button's slot so no gap is left.
		if (!m_btnMap.gameObject.activeSelf && !m_btnFinish.gameObject.activeSelf)
		{
			m_btnNext.rectTransform.anchoredPosition = m_btnMapPos;
		}
		else
		{
			m_btnNext.rectTransform.anchoredPosition = m_btnNextPos;
		}

		m_btnNext.gameObject.SetActive(show);

		// Stops any running jump loop so the rest position read next is not taken mid-jump.
		m_btnNext.transform.DOKill();

		m_btnNextLocalPos = m_btnNext.transform.localPosition;
		if (show)
		{
			// Jumps in place with power -10, two jumps per 2 s cycle, looping forever until the
			// next DOKill.
			m_btnNext.transform.DOLocalJump(m_btnNextLocalPos, -10, 2, 2f)
				.SetEase(Ease.Linear)
				.SetLoops(-1);
		}
	}

	public void ShowBackBtn(bool show = true)
	{
		m_btnBack.gameObject.SetActive(show);
	}

	/// <summary>
	/// Free mode uses the map button and Level mode uses the finish button; the other is always
	/// hidden.
	/// </summary>
	public void ShowFinishBtn(bool show = true)
	{
		switch (GameState.Instance.GetMode())
		{
			case GameState.Mode.Free:
				m_btnMap.gameObject.SetActive(show);
				m_btnFinish.gameObject.SetActive(false);
				break;

			case GameState.Mode.Level:
				m_btnMap.gameObject.SetActive(false);
				m_btnFinish.gameObject.SetActive(show);
				break;

			default:
				break;
		}
	}

	public void ShowButtons()
	{
		m_clickEnable = false;
		Invoke("SetEnableClick", 0.35f);

		ShowButtonsAnim(m_btnAudio, m_btnAudioPos);
		ShowButtonsAnim(m_btnHome, m_btnHomePos);
		if (!m_hideShop)
		{
			ShowButtonsAnim(m_btnShop, m_btnShopPos);
		}
		ShowButtonsAnim(m_btnCamera, m_btnCameraPos);

		ShowStaticButtonsAnim(m_btnBack, m_btnBackPos);

		m_btnList.sprite = btnCloseSprite;
		m_listOpened = true;
	}

	/// <summary>
	/// Activates the button first so the slide-out is visible.
	/// </summary>
	void ShowButtonsAnim(Image image, Vector2 pos)
	{
		if (image)
		{
			image.gameObject.SetActive(true);
			image.rectTransform.DOAnchorPos(pos, 0.3f).SetEase(Ease.OutBack);
		}
	}

	/// <summary>
	/// Never changes active state; whether the back button shows is left to ShowBackBtn.
	/// </summary>
	void ShowStaticButtonsAnim(Image image, Vector2 pos)
	{
		if (image)
		{
			image.rectTransform.DOAnchorPos(pos, 0.3f).SetEase(Ease.OutBack);
		}
	}

	public void HideButtons()
	{
		m_clickEnable = false;
		Invoke("SetEnableClick", 0.35f);

		HideButtonsAnim(m_btnAudio);
		HideButtonsAnim(m_btnRateus);
		HideButtonsAnim(m_btnHome);
		if (!m_hideShop)
		{
			HideButtonsAnim(m_btnShop);
		}
		HideButtonsAnim(m_btnMoregame);
		HideButtonsAnim(m_btnCamera);
		HideStaticButtonsAnim(m_btnBack);

		m_btnList.sprite = btnOpenSprite;
		m_listOpened = false;
	}

	void HideButtonsAnim(Image image, bool anim = true)
	{
		if (image)
		{
			if (anim)
			{
				// The button is deactivated only when the slide completes, so it stays visible
				// while collapsing.
				image.rectTransform.DOAnchorPos(m_btnListPos, 0.3f).SetEase(Ease.InBack).OnComplete(() => { image.gameObject.SetActive(false); });
			}
			else
			{
				image.rectTransform.anchoredPosition = m_btnListPos;
				image.gameObject.SetActive(false);
			}
		}
	}

	void HideStaticButtonsAnim(Image image, bool anim = true)
	{
		if (image)
		{
			Vector2 staticPos = m_btnListPos + m_staticOffset;
			if (anim)
			{
				image.rectTransform.DOAnchorPos(staticPos, 0.3f).SetEase(Ease.InBack).OnComplete(() => { });
			}
			else
			{
				image.rectTransform.anchoredPosition = staticPos;
			}
		}
	}

	void SetEnableClick()
	{
		m_clickEnable = true;
	}

	public void OnClickButton(string btnName)
	{
		// Also ignores clicks while this component is disabled.
		if (!m_clickEnable || !enabled) return;
		switch (btnName)
		{
			case "ButtonList":
				if (m_listOpened)
				{
					GameAudio.Instance.PlayCloseButton();
					HideButtons();
				}
				else
				{
					GameAudio.Instance.PlayToggleButton();
					ShowButtons();
				}
				break;
			case "ButtonRateus":
				GameAudio.Instance.PlayCommonButton();
				PlayerPrefs.SetInt("RateUsClicked", 1);
				PluginManager.Instance.RateUs();
				break;
			case "ButtonHome":
				GameAudio.Instance.PlayCommonButton();
				OnHomeClick();
				break;
			case "ButtonCamera":
				GameAudio.Instance.PlayCameraButton();
				OnCameraClick();
				break;
			case "ButtonIAP":
				GameAudio.Instance.PlayCommonButton();
				// After the shop popup closes, OnShopCloseCallBack re-checks the unlock.
				BasePopUp.ShowGameCanvas<IapPopup>("IapPopup", m_btnShop.transform).onCloseEvent.AddListener(() =>
					{
						OnShopCloseCallBack();
					});
				break;
			case "ButtonMap":
				GameAudio.Instance.PlayCommonButton();
				OnMapClick();
				break;
			case "ButtonBack":
				GameAudio.Instance.PlayCommonButton();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// A purchase made in the shop removes the shop button, hides the banner and removes ads.
	/// </summary>
	void OnShopCloseCallBack()
	{
		if (UnlockManager.instance.GetUnlockFullVersion())
		{
			m_btnShop.gameObject.SetActive(false);
			m_hideShop = true;
			BannetTestController.Instance.hide();
			PluginManager.Instance.RemoveAllAds();
		}
	}

	void ResetGame()
	{
	}

	public void OnAudioButtonChange(bool isOn)
	{
		GameAudio.Instance.PlayCommonButton();
		m_btnAudio.GetComponent<Toggle>().isOn = isOn;
		PlayerPrefs.SetInt("audio", isOn ? 1 : 0);
		// A volume of 0 mutes every sound without stopping playback.
		AudioListener.volume = isOn ? 1f : 0f;
		PlayerPrefs.Save();
	}

	void OnHomeClick()
	{
		Loading.Create("Home", 1f);
	}

	void OnCameraClick()
	{
		BasePopUp.Show<PhotoPopUp>("PhotoPopUp", m_btnCamera.transform);
	}

	void OnMapClick()
	{
		Loading.Create("SelectMode", 1f);
	}
}
