/*
 * Sets up the home scene: Init first puts preloaded sprites and textures into the scene's
 * renderers, images and model material, then starts preloading for the view and UI controllers,
 * each of which initialises itself when its OnPreloaded event fires. When the loading screen is
 * removed, the UI intro animation starts at once, and 0.15 s later the banner scene index is set
 * and the Home module is entered. Escape opens a quit confirmation. On destroy the material gets
 * its earlier texture back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HomeManager : GamePageManager
{
    /// <summary>
    /// Set in Awake to the latest HomeManager; HomeUIController reads its together particle through
    /// it.
    /// </summary>
    public static HomeManager Instance;

    public HomeViewController viewController;
    public HomeUIController uiController;

    [Header("Dynamic Load Transform Texture")]
    public RawImage btnPrivacy;
    public RawImage btnRateus;
    public RawImage btnAudio;
    public RawImage btnAudioSelect;

    public RawImage btnShop;
    public RawImage btnFb;

    [Header("预加载额外定义的变量")]
    public SpriteRenderer m_bg;
    public SpriteRenderer m_safa;
    public RawImage m_t1;
    public RawImage m_btnPlay;
    public Material m_modelMat;
    /// <summary>
    /// Texture the model material had before LoadSceneImages replaced it, kept so OnDestroy can
    /// restore it.
    /// </summary>
    Texture m_modelTex;

    void Awake()
    {
        Instance = this;
    }

    override protected void Init()
    {
        LoadSceneImages();

        // The handler is attached before StartPreLoad, so a preload that finishes during that call
        // still runs Init.
        viewController.OnPreloaded += delegate
        {
            viewController.Init();
        };
        viewController.StartPreLoad();

        uiController.OnPreloaded += delegate
        {
            uiController.Init();
        };
        uiController.StartPreLoad();
    }

    override protected void OnLoadingRemoved()
    {
        StartCoroutine(OnLoadingRemovedAnim());

        uiController.ShowUI();
    }

    IEnumerator OnLoadingRemovedAnim()
    {
        yield return new WaitForSeconds(0.15f);

        PluginManager.Instance.showBannerSceneIdx = 2;
        ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.Home), true);
    }

    #region Update
    void Update()
    {
        // Opens the popup only when no loading screen is active and no confirm popup exists, so
        // holding or repeating Escape cannot stack popups.
        if (Loading.current == null && Input.GetKeyDown(KeyCode.Escape) && ConfirmPopUpController.Instance == null)
        {
            ConfirmPopUpController popUp = BasePopUp.Show<ConfirmPopUpController>("ConfirmPopUp");
            popUp.SetRightClickCallback(delegate
            {
                PluginManager.Instance.QuitGame();
            });
        }
    }
    #endregion

    #region Load Scene Image
    void LoadSceneImages()
    {
        m_bg.sprite = loadedSprite["Home/bg.png"];
        m_safa.sprite = loadedSprite["Home/safa_left.png"];
        m_t1.GetComponent<RawImage>().texture = loadedTexture2D["Home/ui_title_1.png"];
        m_btnPlay.GetComponent<RawImage>().texture = loadedTexture2D["Home/home_play.png"];
        // The old texture must be saved before the next line overwrites it, or OnDestroy would
        // have nothing to restore.
        m_modelTex = m_modelMat.mainTexture;
        m_modelMat.mainTexture = loadedTexture2D["Home/home_model.png"];
    }
    #endregion

    override protected void OnDestroy()
    {
        base.OnDestroy();

        // Unity's bool test is false for null or destroyed objects, so the restore is skipped when
        // either is gone.
        if (m_modelTex && m_modelMat)
        {
            m_modelMat.mainTexture = m_modelTex;
        }
    }
}
