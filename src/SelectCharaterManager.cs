/*
 * Page manager for character selection. Init assigns preloaded sprites to the background, four
 * buttons and four frames. It then starts preloading the view and UI controllers, each calling its
 * own Init when its preload finishes. After loading, it reports the scene to the module manager.
 * An unlock-levels request is forwarded to the UI controller.
 */
using UnityEngine;
using UnityEngine.UI;
public class SelectCharaterManager : GamePageManager
{
    public static SelectCharaterManager Instance;
    public SelectCharaterViewController viewController;
    public SelectCharaterUIController uiController;

    [Header("预加载额外定义的变量")]
    public SpriteRenderer m_bg;
    public Image m_btn1;
    public Image m_btn2;
    public Image m_btn3;
    public Image m_btn4;
    public Image m_itemCover1;
    public Image m_itemCover2;
    public Image m_itemCover3;
    public Image m_itemCover4;

    void Awake ()
    {
        Instance = this;
    }

    protected override void Init()
    {
        // Reads loadedSprite by key, so these files must already be loaded before Init runs; a
        // missing key throws.
        LoadSceneImages();

        // The handler is attached before StartPreLoad so it is already in place whenever
        // preloading finishes.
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

    protected override void OnLoadingRemoved()
    {
        ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.SelectCharater));
    }

    protected override void OnUnlockContents()
    {
    }

    protected override void OnUnlockLevels()
    {
		// The UI controller unlocks only locks of the Full_Level shop type.
		uiController.UnlockLevels ();
    }

    void LoadSceneImages()
    {
        m_bg.sprite =  loadedSprite["SelectMode/bg_cunse.png"];
        m_btn1.sprite = loadedSprite["SelectCharater/1.png"];
        m_btn2.sprite = loadedSprite["SelectCharater/2.png"];
        m_btn3.sprite = loadedSprite["SelectCharater/3.png"];
        m_btn4.sprite = loadedSprite["SelectCharater/4.png"];

        // One frame sprite is shared by all four item covers.
        m_itemCover1.sprite = loadedSprite["SelectCharater/kuang.png"];
        m_itemCover2.sprite = loadedSprite["SelectCharater/kuang.png"];
        m_itemCover3.sprite = loadedSprite["SelectCharater/kuang.png"];
        m_itemCover4.sprite = loadedSprite["SelectCharater/kuang.png"];
    }

}
