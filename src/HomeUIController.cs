/*
 * Runs the home screen's intro and buttons. Init hides the play button, lifts the logo and pushes
 * the model aside; ShowUI then plays people, logo, play button and menu in that order, each
 * coroutine waiting for the one before. The audio toggle's state is stored in PlayerPrefs under
 * "audio", where 1 means sound on and the toggle being on means muted. Bottom buttons sit lower
 * when ads are removed, and the shop button is hidden once the full version is unlocked; buying in
 * the shop re-runs that layout.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using Bone2D;

public class HomeUIController : BaseView
{
    public Transform leftPeople;
    public Transform rightPeople;
    public RectTransform logo1;
    public RectTransform logo2;
    public RectTransform logo3;
    public RectTransform logo4;
    public RectTransform logo5;
    public RectTransform logo6; //后加的上半部
    public RectTransform btnPlay;

    public RectTransform btn_fb;
    public RectTransform btn_privacy;
    public RectTransform btnAudio;
    public RawImage btnAudioSelect;
    public RectTransform btn_rateus;
    public RectTransform btn_shop;
    public RectTransform btn_mg;
    public Transform _btnMoreGame;

    private Vector2 m_logo1Pos;
    private Vector2 m_logo2Pos;
    private float  m_yMoreGame;

    public Armature m_modelSk;

    public ParticleSystem logoParticle;             // The big magic logo particle.
    public ParticleSystem playAppearParticle;       // The particle that emerges play game button.
    public ParticleSystem m_sprayParticle;          // Particle after perform spin shake.

    public void Init()
    {
        // The play button starts at scale zero, upside down and unclickable; ShowPlay grows and
        // turns it back, and only then enables the button.
        btnPlay.transform.localScale = Vector3.zero;
        btnPlay.transform.localRotation = Quaternion.Euler(0, 0, 180);
        btnPlay.GetComponent<Button>().enabled = false;

        btnPlay.transform.localScale = Vector3.zero;
        m_logo1Pos = logo1.anchoredPosition;

        // Keeps the logo's resting anchored position, then shifts it 400 up so ShowLogo can drop
        // it back into place.
        logo1.localPosition = new Vector3(logo1.localPosition.x, logo1.localPosition.y + 400);

        // The model starts at local x 8 so ShowPeople can bounce it in to x 0.
        m_modelSk.transform.SetLocalPosX(8);

        if (PluginManager.Instance.IsAdRemovedByIAP)
        {
            // Matches the ad-free more-games height ShowBottomBtn uses, so the button does not
            // jump when the menu appears.
            float btnMgPosY = 56;

            btn_mg.anchoredPosition = new Vector2(btn_mg.anchoredPosition.x, btnMgPosY);
        }
    }

    void Start()
    {
        int audio = PlayerPrefs.GetInt("audio", 1);

        // A stored 0 means muted, so the toggle is on. It is set before the listener is added, so
        // OnAudioChange does not fire on load.
        btnAudio.GetComponent<Toggle>().isOn = (audio == 0);
        btnAudio.GetComponent<Toggle>().onValueChanged.AddListener(OnAudioChange);

        if (UnlockManager.instance.GetUnlockFullVersion())
        {
            btn_shop.gameObject.SetActive(false);
            btn_privacy.gameObject.SetActive(false);
            btn_rateus.gameObject.SetActive(false);
        }
    }

    #region Animation

    public void ShowUI()
    {
        StartCoroutine(showAnimation());
    }

    IEnumerator showAnimation()
    {
        yield return StartCoroutine(ShowPeople());
        yield return StartCoroutine(ShowLogo());
        yield return StartCoroutine(ShowPlay());
        yield return StartCoroutine(ShowMenu());
    }

    //mua 2 con nhan vat vao truoc
    public IEnumerator ShowPeople()
    {

        yield return new WaitForSeconds(0);
        // Waits for the 0.5 s bounce to finish before the logo step starts.
        yield return m_modelSk.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutBounce).WaitForCompletion();
        // Repeats every 5 s from now: the model animation restarts at 0, 1.5, 5, 6.5 s and so on.
        InvokeRepeating("PlayModelAnim", 0, 5);

    }

    void PlayModelAnim()
    {
        Animator anim = m_modelSk.GetComponentInChildren<Animator>();
        anim.Play("newAnimation", 0, 0);

        // The spray follows each restart by 1.5 s, e.g. at 1.5, 6.5 and 11.5 s.
        Invoke("PlaySprayParticle", 1.5f);
    }


    void PlaySprayParticle()
    {
        m_sprayParticle.Play();
    }


    //Hien logo va chay am thanh
    public IEnumerator ShowLogo()
    {
        yield return new WaitForSeconds(0);
        logo1.DOAnchorPosY(m_logo1Pos.y, 1).SetEase(Ease.InOutBack).OnComplete(delegate
        {
        });
        GameAudio.Instance.PlayVO(38);
        // Waits for the 1 s logo drop to land before placing the particle on it.
        yield return new WaitForSeconds(1);

        // Turn on magic logo Particle.
        logoParticle.transform.position = new Vector3(logo1.position.x, logo1.position.y + 1f, logo1.position.z);       // Set logoParticle position.
        logoParticle.Play();

        // Signaling Home Logo Particle & EndGame Together Particle playing together.
        HomeManager.Instance.togetherParticle.transform.position = logo1.position;
        HomeManager.Instance.togetherParticle.Play();
    }

    //Gui click
    public IEnumerator ShowPlay()
    {
        yield return new WaitForSeconds(0);

        // Play button rotates and scales to appear, duration as 0.5s
        btnPlay.transform.DOLocalRotate(Vector3.zero, 0.4f, RotateMode.Fast).SetEase(Ease.OutBack);
        AudioManager.Instance.PlaySoundEffect("Sound/play2", 1f, 0);
        yield return btnPlay.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).WaitForCompletion();

        // Play button emerged particle.
        playAppearParticle.transform.position = btnPlay.position;
        playAppearParticle.Play();


        // PlayButton will scale out and scale in
        btnPlay.GetComponent<Button>().enabled = true;
        // Endless 2 s pulse: scale 1.0 to 1.1 over 1 s, then back over 1 s.
        Sequence sequence;
        sequence = DOTween.Sequence();
        sequence.Append(btnPlay.DOScale(1.1f, 1.0f));
        sequence.Append(btnPlay.DOScale(1.0f, 1.0f));
        sequence.Play().SetLoops(-1);
    }

    //Show cac button chuc nang
    public IEnumerator ShowMenu()
    {
        yield return new WaitForSeconds(0);
        // Top buttons slide to fixed heights; these tweens are not awaited, so the coroutine ends
        // at once.
        btn_fb.DOAnchorPosY(-40, 0.5f).SetEase(Ease.OutBack);
        btn_privacy.DOAnchorPosY(-27, 0.5f).SetEase(Ease.OutBack);
        btnAudio.DOAnchorPosY(-45, 0.5f).SetEase(Ease.OutBack);

        ShowBottomBtn();
    }

    public void ShowBottomBtn ()
    {
        // Default heights leave space below for the banner; with ads removed both drop by 104 (170
        // to 66, 160 to 56) and the banner is hidden.
        float btnRateusPosY = 170;
        float btnMoreGamePosY = 160;

        if (PluginManager.Instance.IsAdRemovedByIAP)
        {
            btnRateusPosY = 66;
            btnMoreGamePosY = 56;

            BannetTestController.Instance.hide();
        }

        if (UnlockManager.instance.GetUnlockFullVersion())
        {
            btn_shop.gameObject.SetActive(false);
        }

        // The shop shares rate-us's height; it is still tweened when hidden, so it is in place if
        // shown again.
        btn_rateus.DOAnchorPosY(btnRateusPosY, 0.5f).SetEase(Ease.InOutBack);
        btn_shop.DOAnchorPosY(btnRateusPosY, 0.5f).SetEase(Ease.InOutBack);
        btn_mg.DOAnchorPosY(btnMoreGamePosY, 0.5f).SetEase(Ease.InOutBack);
    }

    private IEnumerator UpdateMoreGamePos()
    {
        yield return new WaitForSeconds(0.02f);
        // Lowers the more-games button by 30, stores its new y, then lays the bottom buttons out
        // again.
        _btnMoreGame.localPosition += new Vector3(0, -30f, 0);
        m_yMoreGame = _btnMoreGame.localPosition.y;
        ShowBottomBtn();
    }
    #endregion

    #region Implement OnClick

    public void OnAudioButtonClick()
    {
        GameAudio.Instance.PlayCommonButton();
    }

    void OnAudioChange(bool isOn)
    {
        // The value already matches, so the Toggle raises no second change event.
        btnAudio.GetComponent<Toggle>().isOn = isOn;
        // On means muted: it stores 0 and sets the global volume to 0; off stores 1 and sets it to
        // 1.
        PlayerPrefs.SetInt("audio", isOn == true ? 0 : 1);
        AudioListener.volume = isOn == true ? 0 : 1;
        PlayerPrefs.Save();
    }

    // Click play de bat dau tro choi, phai luu lai
    public void OnPlayButton()
    {
        StartCoroutine(PlayAnim());
    }

    IEnumerator PlayAnim()
    {
        AudioManager.Instance.PlaySoundEffect("Sound/button_play", 1.0f, 0);
        btnPlay.GetComponentInChildren<Particle2DUGUI>().Play();       // Turn on Particle 2D instead of 3D ones.

        // The 1.2 s wait lets the play sound and particle run before the select-mode scene starts
        // loading.
        yield return new WaitForSeconds(1.2f);
        Loading.Create("SelectMode", 0);
    }

    #endregion

    public void OnFacebookClick()
    {
        GameAudio.Instance.PlayCommonButton();
        StartCoroutine(OpenURL(GameConfig.FBLink));
    }

    public void OnPrivacyClick()
    {

    }

    private IEnumerator OpenURL(string url)
    {
        // The link opens 0.25 s after the click sound starts.
        yield return new WaitForSeconds(0.25f);
        Application.OpenURL(url);
    }

    public void OnClickRateus()
    {
        GameAudio.Instance.PlayCommonButton();
        PlayerPrefs.SetInt("RateUsClicked", 1);
        PluginManager.Instance.RateUs();
    }

    public void OnTestClick()
    {

    }

    public void OnClickShop ()
    {
        GameAudio.Instance.PlayCommonButton();
        // As the menu's shop: once the full version is bought, the shop button and the ads go.
        BasePopUp.ShowGameCanvas<IapPopup>("IapPopup", btn_shop).onCloseEvent.AddListener(() =>
        {
            if (UnlockManager.instance.GetUnlockFullVersion())
            {
                PluginManager.Instance.RemoveAllAds();
                ShowBottomBtn();
            }
        });
    }
}
