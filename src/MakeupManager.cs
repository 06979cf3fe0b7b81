/*
 * Scene manager for the makeup page. On Awake it registers itself as the static instance and
 * instantiates subject-themed background prefabs, and it can build a test setup first. Init starts
 * preloading in the view and UI controllers, and each one initializes itself when its OnPreloaded
 * fires. When loading is removed, it reports the module and starts the view's enter animation.
 * Unlock hooks forward to the UI controller.
 */
using UnityEngine;

public class MakeupManager : GamePageManager {
    
	/// <summary>
	/// Set in Awake, so a later-awakened MakeupManager replaces the earlier one here.
	/// </summary>
	public static MakeupManager Instance;

    [Header("STEP")]
    public TestStep m_testStep = TestStep.None;

    [Header("CONTROLLER")]
    public MakeupViewController viewController;
    public MakeupUIController uiController;

	public bool m_isFinish = false;
    
    public bool m_hadPlayedPopupStyleSound;
    public bool m_hadPlayedPopupFrontSound;
    
    [Header("预加载额外定义的变量")]
    [Header("主题相关加载")]
    public Transform m_bg;                   //背景层
    public Transform m_pageBenchBg;          //Page Bench
    public Transform m_sidebarBg;            //底部栏
    
    /// <summary>
    /// Awake runs before Init, so LoadResources checks the scene-step test switch itself as well
    /// as m_testStep.
    /// </summary>
    void Awake () {
		Instance = this;

        LoadResources();
        LoadBgResources();
    }

    protected override void Init () {
        LoadSceneImages();
        
        // Forcing None keeps later readers of m_testStep from seeing a test step when scene-step
        // testing is off.
        if (GameConfig.sceneStepTest == GameConfig.SceneStepTest.NO_TEST) {
            m_testStep = TestStep.None;
        }
        
        // The handler is subscribed before StartPreLoad, so a preload that completes during that
        // call still triggers Init.
        viewController.OnPreloaded += () => {
            viewController.Init();
        };
        viewController.StartPreLoad();
        
        uiController.OnPreloaded += () => {
            uiController.Init();
        };
        uiController.StartPreLoad();
    }

    protected override void OnLoadingRemoved() {
        ModuleManager.Instance.EnterModule(GameConfig.GASceneName(GameConfig.SceneName.Makeup), false);
        viewController.StartEnterAnim();
    }

    public bool ShowSceneShop () {
	    // Returns false at once when IsUnlockSceneModel reports false. Otherwise it shows the
	    // scene lock for GetUnlockSceneModule with an empty callback and returns ShowSceneLock's
	    // result.
	    if (!UnlockManager.instance.IsUnlockSceneModel()) { return false; }
	    var re = ShowSceneLock(UnlockManager.instance.GetUnlockSceneModule(), () => { });
        return re;
    }

    protected override void OnUnlockContents () {
        uiController.UnlockContents();
    }

    protected override void OnUnlockLevels () {
    }

	public void MarkLevelDone() {
		m_isFinish = true;
		// Saves immediately so the stored 4 survives a quit before Unity's own save.
		PlayerPrefs.SetInt("LEVEL_DONE", 4);
		PlayerPrefs.Save();
	}

    private void LoadSceneImages() { }

    //加载测试“额外”资源
    private void LoadResources()  {
        //TEST：测试数据
        if (m_testStep == TestStep.TestData && GameConfig.sceneStepTest != GameConfig.SceneStepTest.NO_TEST) {
            // The target indexes are derived from the level set just above, so these calls keep
            // this order.
            GameState.Instance.SetSubject(GameState.Subject.Hard);
            GameState.Instance.SetCharater(GameState.Charater.Charater4);
            GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater4);
            GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
            GameState.Instance.SetLevel(GameState.Level.Level1);
            GameState.Instance.SetTargetIndexs(GameState.Instance.GetLevel());
        
            //添加“Dressup”Prefab资源
            Transform dressupResourceTF = GameObject.Instantiate(Resources.Load<Transform>("Dressup"));
            if (dressupResourceTF) {
                dressupResourceTF.SetParent(this.viewController.transform);
                dressupResourceTF.localPosition = Vector3.zero;
                dressupResourceTF.localScale = Vector3.one;
                dressupResourceTF.name = "Dressup";
            }
        
            //TEST：更换人物皮肤
            Transform modelSkinParentTF = TransformKit.findChild(this.viewController.transform, "Dressup->Makeup->HairModel->Content");
            string modelSkinGameObjectName = StringKit.CombineString("ModelSkin_", GameState.Instance.GetCharaterIndex().ToString());
            Transform modelSkinTF = GameObject.Instantiate(Resources.Load<Transform>(modelSkinGameObjectName));
            // Renaming gives later lookups a fixed name, free of the index suffix and Unity's
            // "(Clone)" suffix.
            if (modelSkinTF && modelSkinParentTF) {
                modelSkinTF.SetParent(modelSkinParentTF);
                modelSkinTF.localPosition = Vector3.zero;
                modelSkinTF.localScale = Vector3.one;
                modelSkinTF.name = "ModelSkin";
            }
        
            //TEST：加载背景
            string bgName = StringKit.CombineString("Subject_bg_", GameState.Instance.GetSubjectChar());
            Transform bgTF = GameObject.Instantiate(Resources.Load<Transform>(bgName));
            if (bgTF && m_bg) {
                bgTF.SetParent(m_bg);
                bgTF.localPosition = Vector3.zero;
                bgTF.localScale = Vector3.one;
                bgTF.name = "Subject_bg";
            }
        }
    }
    
    private void LoadBgResources() {
        // These theme backgrounds load whether or not testing is on, and their names are suffixed
        // with the current subject's character.
        string pageBenchBgName = StringKit.CombineString("SubjectPageBenchBg_", GameState.Instance.GetSubjectChar());
        Transform pageBenchBgTF = GameObject.Instantiate(Resources.Load<Transform>(pageBenchBgName));
        if (pageBenchBgTF && m_pageBenchBg) {
            pageBenchBgTF.SetParent(this.m_pageBenchBg);
            pageBenchBgTF.localPosition = Vector3.zero;
            pageBenchBgTF.localScale = Vector3.one;
            pageBenchBgTF.name = "SubjectPageBenchBg";
        }
        
        string sidebarBgName = StringKit.CombineString("SubjectSidebarBg_", GameState.Instance.GetSubjectChar());
        Transform sidebarBgTF = GameObject.Instantiate(Resources.Load<Transform>(sidebarBgName));
        if (sidebarBgTF && this.m_sidebarBg) {
            sidebarBgTF.SetParent(this.m_sidebarBg);
            sidebarBgTF.localScale = Vector3.one;
            sidebarBgTF.name = "SubjectSidebarBg";
            // The sidebar keeps its instantiated position, and these offsets stretch its edges 32
            // units beyond its anchors on every side.
            RectTransform sidebarBgRectTF = sidebarBgTF.GetComponent<RectTransform>();
            sidebarBgRectTF.offsetMin = new Vector2(-32, -32);
            sidebarBgRectTF.offsetMax = new Vector2(32, 32);            
        }
    }
    
    public enum TestStep {
        None, TestData
    }
}
