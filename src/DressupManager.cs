/*
 * Sets up the dressup scene and exposes itself through the static Instance. Awake loads the
 * subject-themed backgrounds from Resources, and in test-data mode it first fills GameState with
 * fixed values and builds the model from Resources. Init then starts the view and UI controllers'
 * preloads and initialises each one when its OnPreloaded event fires. The manager also marks the
 * level done in PlayerPrefs and opens the scene shop once it is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class DressupManager : GamePageManager
{
    public enum TestStep
    {
        None,
        TestData
    }

    [Header("STEP")]
    public TestStep m_testStep;

    public static DressupManager Instance;



    [Header("CONTROLLER")]
    public DressupViewController viewController;
    public DressupUIController uiController;

    /// <summary>
    /// Set by MarkLevelDone.
    /// </summary>
    public bool m_isFinish;
    public bool m_hadPlayedPopupStyleSound;
    public bool m_hadPlayedPopupFrontSound;

    [Header("预加载额外定义的变量")]
    public SpriteRenderer m_top;
    public SpriteRenderer m_bottom;
    public SpriteRenderer m_shoe;

    [Header("主题相关加载")]
    public Transform m_bg;
    public Transform m_pageBenchBg;
    public Transform m_sidebarBg;

    /// <summary>
    /// Both loads run in Awake, before Init. LoadBgResources always runs; LoadResources only does
    /// anything in the TestData step with scene-step testing on.
    /// </summary>
    void Awake()
    {
        // Instance is assigned before any loading, so code reached from the loads can already use
        // DressupManager.Instance.
        Instance = this;
        // LoadResources runs before LoadBgResources so that, in test mode, the background paths
        // use the subject it has just set (Hard) rather than whatever GameState held before.
        LoadResources();
        LoadBgResources();
    }

    protected override void Init()
    {
        LoadSceneImages();

        // Outside scene-step testing, the test step is forced to None. LoadResources, run in Awake
        // before this, checks the switch itself.
        if (GameConfig.sceneStepTest == GameConfig.SceneStepTest.NO_TEST)
        {
            m_testStep = TestStep.None;
        }

        // Each handler is attached before its StartPreLoad call, so the controller is initialised
        // by the event rather than called directly here.
        viewController.OnPreloaded += () =>
        {
            viewController.Init();
        };
        viewController.StartPreLoad();

        // The UI controller's Init chooses which menu buttons to show from the current game mode,
        // and ShowMenu runs after it.
        uiController.OnPreloaded += () =>
        {
            uiController.Init();
            uiController.ShowMenu();
        };
        uiController.StartPreLoad();
    }

    protected override void OnLoadingRemoved()
    {
        ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.Dressup), false);
        viewController.StartEnterAnim();
    }

    /// <summary>
    /// 显示配饰商店 
    /// 返回是否成功
    /// </summary>
    public bool ShowSceneShop()
    {
        if (!UnlockManager.instance.IsUnlockSceneModel())
        {
            return false;
        }

        // The callback passed to ShowSceneLock is empty, so only its return value is used.
        bool isShowDress = ShowSceneLock(UnlockManager.instance.GetUnlockSceneModule(), () => { });
        return isShowDress;
    }

    protected override void OnUnlockContents()
    {
        uiController.UnlockContents();
    }

    protected override void OnUnlockLevels()
    {
    }

    public void MarkLevelDone()
    {
        m_isFinish = true;
        // The value 3 is written under LEVEL_DONE, and Save then writes PlayerPrefs to storage at
        // once.
        PlayerPrefs.SetInt("LEVEL_DONE", 3);
        PlayerPrefs.Save();
    }

    private void LoadSceneImages()
    {
    }

    /// <summary>
    /// Only in the TestData step with scene-step testing on: fills GameState with a fixed character, subject and level, then
    /// builds the model, skin and subject background from Resources.
    /// </summary>
    private void LoadResources()
    {
        if (m_testStep == TestStep.TestData && GameConfig.sceneStepTest != GameConfig.SceneStepTest.NO_TEST)
        {
            GameState.Instance.SetSubject(GameState.Subject.Hard);
            GameState.Instance.SetCharater(GameState.Charater.Charater4);
            GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater4);
            GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
            GameState.Instance.SetLevel(GameState.Level.Level1);
            GameState.Instance.SetTargetIndexs(GameState.Instance.GetLevel());
            
            // The model prefab is placed under the view controller and named "Dressup", so the
            // lookup path for the skin's parent below starts at that name.
            Transform modelsTF = Instantiate(Resources.Load<Transform>("Dressup"));
            if (modelsTF)
            {
                modelsTF.SetParent(viewController.transform);
                modelsTF.localPosition = Vector3.zero;
                modelsTF.localScale = Vector3.one;
                modelsTF.name = "Dressup";
            }
            
            Transform modelSkinParentTF = TransformKit.findChild(viewController.transform, "Dressup->Makeup->HairModel->Content");
            // The resource name is "ModelSkin_" followed by the character index, for example
            // ModelSkin_4 when GetCharaterIndex returns 4.
            string resModelSkinPath = StringKit.CombineString("ModelSkin_", GameState.Instance.GetCharaterIndex().ToString());
            Transform modelSkinResTF = Instantiate(Resources.Load<Transform>(resModelSkinPath));
            // The skin is attached only if both the instance and its parent path were found.
            if (modelSkinResTF && modelSkinParentTF)
            {
                modelSkinResTF.SetParent(modelSkinParentTF);
                modelSkinResTF.localPosition = Vector3.zero;
                modelSkinResTF.localScale = Vector3.one;
                modelSkinResTF.name = "ModelSkin";
            }
            
            string resSubjectBgPath = StringKit.CombineString("Subject_bg_", GameState.Instance.GetSubjectChar());
            Transform subjectBgResTF = Instantiate(Resources.Load<Transform>(resSubjectBgPath));
            if (subjectBgResTF && m_bg)
            {
                subjectBgResTF.SetParent(m_bg);
                subjectBgResTF.localPosition = Vector3.zero;
                subjectBgResTF.localScale = Vector3.one;
                subjectBgResTF.name = "Subject_bg";
            }
        }
    }

    private void LoadBgResources()
    {
        // These paths are built from GameState's current subject, so they depend on GameState
        // being set before Awake runs, or on LoadResources setting it in test mode.
        string resSubjectPageBenchBgPath =
            StringKit.CombineString("SubjectPageBenchBg_", GameState.Instance.GetSubjectChar());
        Transform subjectPageBenchBgResTF = Instantiate(Resources.Load<Transform>(resSubjectPageBenchBgPath));
        if (subjectPageBenchBgResTF && m_pageBenchBg)
        {
            subjectPageBenchBgResTF.SetParent(m_pageBenchBg);
            subjectPageBenchBgResTF.localPosition = Vector3.zero;
            subjectPageBenchBgResTF.localScale = Vector3.one;
            subjectPageBenchBgResTF.name = "SubjectPageBenchBg";
        }

        string resSubjectSidebarBgPath =
            StringKit.CombineString("SubjectSidebarBg_", GameState.Instance.GetSubjectChar());
        // Unlike the bench background, the sidebar keeps its instantiated local position. It is
        // positioned through its RectTransform offsets instead.
        Transform subjectSidebarBgResTF = Instantiate(Resources.Load<Transform>(resSubjectSidebarBgPath));
        if (subjectSidebarBgResTF && m_sidebarBg)
        {
            subjectSidebarBgResTF.SetParent(m_sidebarBg);
            subjectSidebarBgResTF.localScale = Vector3.one;
            subjectSidebarBgResTF.name = "SubjectSidebarBg";

            RectTransform rt = subjectSidebarBgResTF.GetComponent<RectTransform>();
            // Offsets are measured from the anchors, so with stretched anchors the sidebar
            // background extends 32 units past its parent on every side.
            rt.offsetMin = new Vector2(-32, -32);
            rt.offsetMax = new Vector2(32, 32);
        }
    }
}
