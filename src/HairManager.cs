/*
 * Drives the hair scene page. On Awake it instantiates the dressup rig and the model skin, builds
 * asset paths from the current GameState selections, queues those sprites for preloading, and
 * places subject-themed background prefabs. Init then hooks each controller's OnPreloaded before
 * starting its preload, so each controller's Init runs once its assets are ready. The enter
 * animation waits for OnLoadingRemoved. The static isMakeupEnter flag lets the resource step be
 * skipped, and OnDestroy clears it so the next entry loads everything again.
 */
using UnityEngine;

public class HairManager : GamePageManager {

    [Header("Test")]
    public TestStep m_testStep;
    public TestEffect m_testEffect;

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened manager.
    /// </summary>
    public static HairManager Instance;

    [Header("CONTROLLER")]
    public HairViewController viewController;
    public HairUIController uiController;

    /// <summary>
    /// Set by MarkLevelDone; nothing in this class clears it again.
    /// </summary>
    public bool m_isFinish;
    public bool m_hadPlayedPopupStyleSound;
    public bool m_hadPlayedPopupFrontSound;

    [Header("预加载额外定义的变量")]
    [Header("主题相关加载")]
    public Transform m_bg;
    public Transform m_pageBenchBg;
    public Transform m_sidebarBg;

    public static bool isMakeupEnter;

    /// <summary>
    /// Filled by LoadResources from GameState; when isMakeupEnter skips that step, they keep
    /// whatever they held before.
    /// </summary>
    public string m_preloadPath_hair_left;
    public string m_preloadPath_hair_right;
    public string m_preloadPath_hair_left_mask;
    public string m_preloadPath_top;
    public string m_preloadPath_subjectBg;
    public string m_preloadPath_model;

    void Awake()
    {
        Instance = this;
        if (!isMakeupEnter)
        {
            LoadResources();
        }
        // Background prefabs load on every entry, whether or not the resource step above ran.
        LoadBgResources();
    }

    override protected void Init()
    {
        if (GameConfig.sceneStepTest == 0)
        {
            m_testStep = TestStep.None;
            m_testEffect = TestEffect.None;
        }
        LoadSceneImages();

        // Handlers are attached before StartPreLoad so that completion, even if raised during that
        // call, still reaches Init.
        viewController.OnPreloaded += () =>
        {
            viewController.Init();
        };
        viewController.StartPreLoad();

        uiController.OnPreloaded += () =>
        {
            uiController.Init();
        };
        uiController.StartPreLoad();
    }

    override protected void OnLoadingRemoved()
    {
        ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.Hair), false);
        GameAudio.Instance.PlayBackgroundMusicBySubject();
        viewController.StartEnterAnim();
    }

    public bool ShowSceneShop()
    {
        // Returns false without showing anything when no scene model is to be unlocked; otherwise
        // it returns whether ShowSceneLock displayed the lock for that module, using an empty
        // callback.
        if (!UnlockManager.instance.IsUnlockSceneModel())
        {
            return false;
        }
        string module = UnlockManager.instance.GetUnlockSceneModule();
        bool shown = ShowSceneLock(module, () => { });
        return shown;
    }

    override protected void OnUnlockContents()
    {
        uiController.UnlockContents();
    }

    override protected void OnUnlockLevels()
    {
    }

    override protected void OnBannerShow()
    {
        Debug.Log("####  banner show  ####");
    }

    override protected void OnBannerHide()
    {
        Debug.Log("####  banner hide  ####");
    }

    public void MarkLevelDone()
    {
        m_isFinish = true;
    }

    private void LoadSceneImages()
    {
    }

    private void LoadResources()
    {
        // Test data is injected only when the inspector step is TestData and the global test
        // switch is on. It picks the Hard subject and Charater1, copies the initial match indexes
        // into the custom ones, and sets Level1 targets.
        if (m_testStep == TestStep.TestData && GameConfig.sceneStepTest != 0)
        {
            GameState.Instance.SetSubject(GameState.Subject.Hard);
            GameState.Instance.SetCharater(GameState.Charater.Charater1);
            GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater1);
            GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
            GameState.Instance.SetLevel(GameState.Level.Level1);
            GameState.Instance.SetTargetIndexs(GameState.Instance.GetLevel());
        }

        // Dressup must be parented under viewController before the child lookup below, because
        // that search starts from viewController.transform.
        Transform dressup = Instantiate(Resources.Load<Transform>("Dressup"));
        if (dressup)
        {
            dressup.SetParent(viewController.transform);
            dressup.localPosition = Vector3.zero;
            dressup.localScale = Vector3.one;
            dressup.name = "Dressup";
        }

        Transform modelContent = TransformKit.findChild(viewController.transform, "Dressup->Makeup->HairModel->Content");
        // The skin prefab name is ModelSkin_ plus the character index, so index 2 loads
        // ModelSkin_2; it is attached only if both it and the Content node exist.
        string skinPath = StringKit.CombineString(new string[] { "ModelSkin_", GameState.Instance.GetCharaterIndex().ToString() });
        Transform skin = Instantiate(Resources.Load<Transform>(skinPath));
        if (skin && modelContent)
        {
            skin.SetParent(modelContent);
            skin.localPosition = Vector3.zero;
            skin.localScale = Vector3.one;
            skin.name = "ModelSkin";
        }

        int leftSubjectIndex = GameState.Instance.GetMatchInitIndex(GameState.MatchType.Hair_left_subject);
        int rightSubjectIndex = GameState.Instance.GetMatchInitIndex(GameState.MatchType.Hair_right_subject);
        string leftSubject = GameState.Instance.GetSubjectStrByIndex(leftSubjectIndex);
        string rightSubject = GameState.Instance.GetSubjectStrByIndex(rightSubjectIndex);
        string leftSubjectChar = GameState.Instance.GetSubjectCharByIndex(leftSubjectIndex);
        string rightSubjectChar = GameState.Instance.GetSubjectCharByIndex(rightSubjectIndex);
        string leftStyle = GameState.Instance.GetMatchInitIndex(GameState.MatchType.Hair_left_style).ToString();
        string rightStyle = GameState.Instance.GetMatchInitIndex(GameState.MatchType.Hair_right_style).ToString();
        string leftType = GameState.Instance.GetMatchInitIndex(GameState.MatchType.Hair_left_type).ToString();
        string rightType = GameState.Instance.GetMatchInitIndex(GameState.MatchType.Hair_right_type).ToString();
        string top = GameState.Instance.GetMatchInitIndex(GameState.MatchType.Dressup_top).ToString();

        // Both sides read the init indexes, not the custom ones. With left style 2 and type 3, the
        // left path ends in the subject char, then "2x_3.png". The right path uses the /right/
        // folder and the letter y.
        m_preloadPath_hair_left = StringKit.CombineString(new string[] { "Hair/", "Hair/", leftSubject, "/white/left/", leftSubjectChar, leftStyle, "x_", leftType, ".png" });
        m_preloadPath_hair_right = StringKit.CombineString(new string[] { "Hair/", "Hair/", rightSubject, "/white/right/", rightSubjectChar, rightStyle, "y_", rightType, ".png" });
        m_preloadPath_top = StringKit.CombineString(new string[] { "Dressup/", "top/", top, ".png" });
        m_preloadPath_subjectBg = StringKit.CombineString(new string[] { "Subject/", "bg_", GameState.Instance.GetSubjectStr(), ".png" });
        m_preloadPath_model = StringKit.CombineString(new string[] { "Makeup/model/", GameState.Instance.GetCharaterIndex().ToString(), "/model", GameState.Instance.GetCharaterIndex().ToString(), ".png" });

        AppendLoadSprite(m_preloadPath_hair_left);
        AppendLoadSprite(m_preloadPath_hair_right);
        AppendLoadSprite(m_preloadPath_top);
        AppendLoadSprite(m_preloadPath_subjectBg);
        AppendLoadSprite(m_preloadPath_model);

        // Each preloaded path is also recorded in the static
        // BasePageManager.loadSpriteMarkNoDestory collection, so these marks outlive this page.
        BasePageManager.loadSpriteMarkNoDestory.Add(m_preloadPath_hair_left);
        BasePageManager.loadSpriteMarkNoDestory.Add(m_preloadPath_hair_right);
        BasePageManager.loadSpriteMarkNoDestory.Add(m_preloadPath_top);
        BasePageManager.loadSpriteMarkNoDestory.Add(m_preloadPath_subjectBg);
        BasePageManager.loadSpriteMarkNoDestory.Add(m_preloadPath_model);

        // The subject background is keyed by the subject character and parented under m_bg; like
        // the sprites above, it is loaded only when this method runs.
        string bgPath = StringKit.CombineString(new string[] { "Subject_bg_", GameState.Instance.GetSubjectChar() });
        Transform bg = Instantiate(Resources.Load<Transform>(bgPath));
        if (bg && m_bg)
        {
            bg.SetParent(m_bg);
            bg.localPosition = Vector3.zero;
            bg.localScale = Vector3.one;
            bg.name = "Subject_bg";
        }
    }

    private void LoadBgResources()
    {
        string pageBenchBgPath = StringKit.CombineString(new string[] { "SubjectPageBenchBg_", GameState.Instance.GetSubjectChar() });
        Transform pageBenchBg = Instantiate(Resources.Load<Transform>(pageBenchBgPath));
        if (pageBenchBg && m_pageBenchBg)
        {
            pageBenchBg.SetParent(m_pageBenchBg);
            pageBenchBg.localPosition = Vector3.zero;
            pageBenchBg.localScale = Vector3.one;
            pageBenchBg.name = "SubjectPageBenchBg";
        }

        string sidebarBgPath = StringKit.CombineString(new string[] { "SubjectSidebarBg_", GameState.Instance.GetSubjectChar() });
        Transform sidebarBg = Instantiate(Resources.Load<Transform>(sidebarBgPath));
        if (sidebarBg && m_sidebarBg)
        {
            sidebarBg.SetParent(m_sidebarBg);
            sidebarBg.localScale = Vector3.one;
            sidebarBg.name = "SubjectSidebarBg";
            RectTransform rect = sidebarBg.GetComponent<RectTransform>();
            // Unlike the other prefabs, the sidebar gets no localPosition; its placement comes
            // from these RectTransform offsets, which push each edge 32 units outward from its
            // anchors.
            rect.offsetMin = new Vector2(-32f, -32f);
            rect.offsetMax = new Vector2(32f, 32f);
        }
    }

    override protected void OnDestroy()
    {
        base.OnDestroy();
        isMakeupEnter = false;
    }

    public enum TestEffect
    {
        None = 0,
        NonAnim = 1,
    }

    public enum TestStep
    {
        None = 0,
        TestData = 1,
    }
}
