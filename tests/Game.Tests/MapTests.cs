/*
 * Tests that drive the mode, character, map and level screens the way the scenes would. Each scene
 * is a builder registered with Host that makes its objects in code, and the builders store what
 * they make in the fields, so a test may read those fields only after the scene has loaded. A test
 * loads a scene through Loading or SceneManager, then steps the world with Host.RunUntil,
 * RunFrames or RunSeconds until the scene name, Loading.current or a flag reaches the expected
 * value. Purchases come from PluginManager.Instance.OnPurchaseResult, and taps project a
 * collider's world position through Camera.main into Host.Tap.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Mode and character select, map and level select, and level play from the mode choice to the
/// grade, driven as the scenes would be: the tests build the objects the scenes hold.
/// </summary>
public class MapTests : GameTest
{
    /// <summary>
    /// Filled by BuildMap; the field stays null in a test that never loads Map.
    /// </summary>
    MapUIController mapUI;
    GroundScroll ground;
    /// <summary>
    /// Index i holds Star_(i+1); clicks[i] is that star's child collider.
    /// </summary>
    Transform[] stars;
    Transform[] clicks;
    SelectCharaterUIController charaterUI;
    /// <summary>
    /// Filled by BuildSelectCharater; levelLock guards character "3" and decoLock guards "4".
    /// </summary>
    MapTouchLock levelLock, decoLock;
    Image[] levelImages;

    /// <summary>
    /// Passing false to SetParent keeps the new object's local values; a null parent leaves it at
    /// the scene root.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    // A Resources prefab: inactive, so it gets no messages of its own.
    static void Prefab<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.AddComponent<T>();
        Host.AddAsset(name, go);
    }

    /// <summary>
    /// Every lock made here is of type Video with a 4x4 unlock sprite. Its id is the key that
    /// purchases and UnlockManager decide on, as
    /// MapTouchLockStartsLockedUnlessUnlockManagerHasItUnlocked shows.
    /// </summary>
    static MapTouchLock Lock(GameObject go, string id, IapPopup.IapShopType type)
    {
        var l = go.AddComponent<MapTouchLock>();
        l.id = id;
        l.lockType = MapTouchLock.LockType.Video;
        l.iapShopType = type;
        // The rect covers exactly the 4x4 texture; Sprite.Create rejects a rect that reaches
        // outside its texture.
        l.adUnlockSprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        return l;
    }

    static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    static void Tap(Transform t)
    {
        // This works only once BuildMap's camera exists, because Camera.main finds it by the
        // MainCamera tag.
        Host.Tap(Camera.main.WorldToScreenPoint(t.position));
    }

    // The Map scene: camera with the sprite input, three stars with their click colliders.
    void BuildMap()
    {
        var cam = Make<Camera>("Main Camera");
        cam.tag = "MainCamera";
        // With the camera at z -10, the stars at z 0 lie 10 units in front of it, so they project
        // onto the screen.
        cam.transform.position = new Vector3(0, 0, -10);
        cam.gameObject.AddComponent<SpriteLayerInputManager>();
        Make<Canvas>("Canvas").tag = "Canvas";

        var view = Make<MapViewController>("MapView");
        view.container = new GameObject("Container").transform;
        view.lvContainerPos = new Transform[0];
        view.m_tapParticle = Make<ParticleSystem>("TapParticle");
        view.m_groundScroll = ground = Make<GroundScroll>("Ground");
        ground.leftX = -8;
        ground.rightX = 8;
        // There is one scroll position per star, and the ground's scroll range runs from -8 to 8.
        ground.levelPositions = new float[] { 4, 0, -4 };
        view.m_stars = stars = new Transform[3];
        view.m_clicks = clicks = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            stars[i] = Make<SpriteRenderer>("Star_" + (i + 1), view.container).transform;
            // For i = 0, 1, 2 this gives x = -3, 0, 3.
            stars[i].localPosition = new Vector3(i * 3 - 3, 0, 0);
            // The collider has no local offset, so tapping clicks[i] taps at stars[i]'s world
            // position.
            clicks[i] = Make<BoxCollider2D>("Click_" + (i + 1), stars[i]).transform;
        }

        mapUI = Make<MapUIController>("MapUI");
        mapUI.m_btnCharater = new GameObject("BtnCharater").transform;
        var page = Make<MapManager>("MapManager");
        page.viewController = view;
        page.uiController = mapUI;
    }

    // The SelectCharater scene: characters "3" and "4" locked behind Full_Level and Full_Decora.
    void BuildSelectCharater()
    {
        var page = Make<SelectCharaterManager>("SelectCharaterManager");
        page.preloadSprites.AddRange(new[] { "SelectMode/bg_cunse.png", "SelectCharater/1.png", "SelectCharater/2.png",
            "SelectCharater/3.png", "SelectCharater/4.png", "SelectCharater/kuang.png" });
        page.m_bg = Make<SpriteRenderer>("bg");
        page.m_btn1 = Make<Image>("1"); page.m_btn2 = Make<Image>("2"); page.m_btn3 = Make<Image>("3"); page.m_btn4 = Make<Image>("4");
        page.m_itemCover1 = Make<Image>("c1"); page.m_itemCover2 = Make<Image>("c2");
        page.m_itemCover3 = Make<Image>("c3"); page.m_itemCover4 = Make<Image>("c4");
        page.viewController = Make<SelectCharaterViewController>("View");
        page.uiController = charaterUI = Make<SelectCharaterUIController>("UI");
        Make<Canvas>("Canvas").tag = "Canvas";
        var charaters = new GameObject("Charaters").transform;
        charaters.SetParent(charaterUI.transform, false);
        // Character "3" opens with Full_Level and "4" with Full_Decora; the first test buys only
        // Full_Level to tell the two apart.
        levelLock = Lock(new GameObject("3"), "Charater3", IapPopup.IapShopType.Full_Level);
        decoLock = Lock(new GameObject("4"), "Charater4", IapPopup.IapShopType.Full_Decora);
        levelLock.transform.SetParent(charaters, false);
        decoLock.transform.SetParent(charaters, false);
    }

    void OpenSelectCharater()
    {
        Host.RegisterScene("SelectCharater", BuildSelectCharater);
        Loading.Create("SelectCharater");
        // Loading.current becoming null marks the end of the load; Assert.True fails if RunUntil
        // gives up first.
        Assert.True(Host.RunUntil(() => Loading.current == null));
    }

    [Fact]
    public void CharacterSelect_LevelsBoughtBeforeOpenTheirCharacters_PickSetsStateVoiceAndLoadsMap()
    {
        // The purchase comes before the scene exists, so the null lockImg shows the lock reads
        // earlier purchases when it starts.
        PluginManager.Instance.OnPurchaseResult("Full_Level");
        OpenSelectCharater();
        Assert.Null(levelLock.lockImg);
        Assert.NotNull(decoLock.lockImg);

        // These three lines set known values first, so the asserts after OnClickItem(3) can only
        // pass through changes the pick made.
        GameState.Instance.SetCharater(GameState.Charater.Charater1);
        GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater1);
        MapManager.isHomeEnter = false;
        charaterUI.OnClickItem(3);
        Assert.Equal(GameState.Charater.Charater3, GameState.Instance.GetCharater());
        Assert.Equal(6, GameState.Instance.GetMatchInitIndex(GameState.MatchType.Dressup_top));
        Assert.Equal(20, Voice());
        Assert.True(MapManager.isHomeEnter);
        Assert.True(Host.RunUntil(() => Scene() == "Map"));
    }

    [Fact]
    public void CharacterSelect_ALockedCharacterOpensTheShopAndIsNotPicked()
    {
        // The shop prefab has to be registered, or the locked pick would have no popup to make.
        Prefab<IapPopup>("IapPopup");
        OpenSelectCharater();
        GameState.Instance.SetCharater(GameState.Charater.Charater1);

        charaterUI.OnClickItem(4);
        Host.RunFrames(2);
        Assert.NotNull(Object.FindObjectOfType<IapPopup>());
        // A locked pick keeps the previous character and starts no load.
        Assert.Equal(GameState.Charater.Charater1, GameState.Instance.GetCharater());
        Assert.Null(Loading.current);
    }

    [Fact]
    public void FreeChoice_MapTestOpensMap_ScrollsInFromTheRight_UnreachedGreyedAndOff_OneTapOnReachedStarLoadsHairAtLevel1()
    {
        // The test starts at Hard, Level5 and map 1; the single tap at the end is expected to move
        // it to Soft, map 2 and Level1.
        PlayerPrefs.SetInt("MapDone", 1);
        GameState.Instance.SetSubject(GameState.Subject.Hard);
        GameState.Instance.SetMode(GameState.Mode.Level);
        GameState.Instance.SetLevel(GameState.Level.Level5);
        UnlockManager.currentMap = 1;
        MapManager.isHomeEnter = true;
        Prefab<BlockLayer>("BlockLayer2");
        Host.RegisterScene("SelectMode", () => Make<SelectModeManager>("SelectModeManager"));
        Host.RegisterScene("MapTest", () => Make<MapTestManager>("MapTestManager"));
        Host.RegisterScene("Map", BuildMap);
        int hairLoads = 0;
        // This counts Hair loads, so the check at the end proves the second tap did not load Hair
        // again.
        SceneManager.sceneLoaded += (s, m) => hairLoads += s.name == "Hair" ? 1 : 0;

        Loading.Create("SelectMode");
        Assert.True(Host.RunUntil(() => Loading.current == null));
        SelectModeManager.Instance.OnClickFree();
        Assert.True(Host.RunUntil(() => Loading.current == null));
        Assert.Equal("SelectCharater", Scene());
        Assert.Equal(GameState.Mode.Free, GameState.Instance.GetMode());

        // MapTest, a stand-alone entry page, opens with no loading over it.
        SceneManager.LoadScene("MapTest");
        Assert.True(Host.RunUntil(() => Scene() == "Map"));
        // Star_3 is greyed to 190,190,190 with its collider off, while Star_2 stays white and
        // tappable.
        Assert.Equal(new Color32(190, 190, 190, 255), (Color32)stars[2].GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.white, stars[1].GetComponent<SpriteRenderer>().color);
        Assert.False(clicks[2].GetComponent<BoxCollider2D>().enabled);
        Assert.True(clicks[1].GetComponent<BoxCollider2D>().enabled);

        Assert.True(Host.RunUntil(() => Loading.current == null));
        // While the load is still running, the ground sits beyond x 7, near rightX 8. After
        // isHomeEnter clears, it has scrolled to leftX -8, which the next check compares to 3
        // decimal places.
        Assert.True(ground.transform.localPosition.x > 7);
        Assert.True(Host.RunUntil(() => !MapManager.isHomeEnter));
        Assert.Equal(ground.leftX, ground.transform.localPosition.x, 3);

        Tap(clicks[1]);
        // The block layer of the star's hop stops a second tap.
        Host.RunSeconds(0.5f);
        Tap(clicks[1]);
        Assert.True(Host.RunUntil(() => Scene() == "Hair"));
        Assert.Equal(GameState.Subject.Soft, GameState.Instance.GetSubject());
        Assert.Equal(2, UnlockManager.currentMap);
        Assert.Equal(GameState.Level.Level1, GameState.Instance.GetLevel());
        // Five more seconds give any late second load time to show up in hairLoads.
        Host.RunSeconds(5);
        Assert.Equal(1, hairLoads);
    }

    [Fact]
    public void MapTapOnLockedStarOpensTheShop_VideoNeverUnlocks_BoughtLevelsDo_CharacterButtonLoadsSelectCharater()
    {
        // With isHomeEnter false, the map opens with no scroll-in.
        MapManager.isHomeEnter = false;
        Prefab<IapPopup>("IapPopup");
        MapTouchLock mapLock = null;
        // The closure sets mapLock only when Map is built. Its lock sits on clicks[0], so Star_1
        // is the one locked.
        Host.RegisterScene("Map", () =>
        {
            BuildMap();
            mapLock = Lock(clicks[0].gameObject, "Map_1", IapPopup.IapShopType.Full_Level);
        });
        Loading.Create("Map");
        Assert.True(Host.RunUntil(() => Loading.current == null));
        Assert.NotNull(mapLock.lockImg);

        Tap(clicks[0]);
        // Three seconds give the shop popup time to appear.
        Host.RunSeconds(3);
        var shop = Object.FindObjectOfType<IapPopup>();
        Assert.Equal(IapPopup.IapShopType.Full_Level, shop.shopType);
        Assert.Null(Loading.current);

        // Off-device neither the rewarded video nor the purchase ever finishes.
        shop.OnClickVideo();
        shop.OnClickBuy();
        Host.RunSeconds(5);
        Assert.NotNull(mapLock.lockImg);
        Assert.False(UnlockManager.instance.GetMapSceneUnlockStatus("Map_1"));

        // A purchase made while the scene is open opens the lock at once and records Map_1 in
        // UnlockManager.
        PluginManager.Instance.OnPurchaseResult("Full_Level");
        Assert.Null(mapLock.lockImg);
        Assert.True(UnlockManager.instance.GetMapSceneUnlockStatus("Map_1"));

        mapUI.OnClickCharacterBtn();
        Assert.True(Host.RunUntil(() => Scene() == "SelectCharater"));
    }

    [Fact]
    public void MapTouchLockStartsLockedUnlessUnlockManagerHasItUnlocked()
    {
        // The unlock is saved before either lock exists, and Host.Frame then lets both locks
        // start.
        UnlockManager.instance.SaveMapSceneUnlocked("Map_2");
        var locked = Lock(new GameObject("Click_1"), "Map_1", IapPopup.IapShopType.Full_Level);
        var open = Lock(new GameObject("Click_2"), "Map_2", IapPopup.IapShopType.Full_Level);
        Host.Frame();
        Assert.NotNull(locked.lockImg);
        Assert.Null(open.lockImg);
    }

    void BuildSelectLevel()
    {
        var page = Make<SelectLevelManager>("SelectLevelManager");
        // There are six images, named Level1 to Level6, in the order of the level numbers.
        levelImages = new Image[6];
        for (int i = 0; i < 6; i++)
        {
            levelImages[i] = Make<Image>("Level" + (i + 1));
        }
        page.m_images = levelImages;
        page.viewController = Make<SelectLevelViewController>("View");
        page.uiController = Make<SelectLevelUIController>("UI");
    }

    [Fact]
    public void SelectLevelShowsTheSubjectsSixLevelImages()
    {
        GameState.Instance.SetSubject(GameState.Subject.Cotton);
        Host.RegisterScene("SelectLevel", BuildSelectLevel);
        Loading.Create("SelectLevel");
        Assert.True(Host.RunUntil(() => Loading.current == null));
        for (int i = 0; i < 6; i++)
        {
            Assert.NotNull(levelImages[i].sprite);
            // Assert.Same requires the very sprite held in the loadedSprite cache under
            // "SelectLevel/cotton/N.png", for N from 1 to 6.
            Assert.Same(BasePageManager.loadedSprite["SelectLevel/cotton/" + (i + 1) + ".png"], levelImages[i].sprite);
        }
        Assert.Equal(1, Voice());
    }

    [Fact]
    public void LevelPlay_FromTheModeChoiceThroughCharacterMapAndLevel_EndsInTheGrade()
    {
        // The test starts with isMakeupEnter cleared.
        HairManager.isMakeupEnter = false;
        ScreenKit.Prefabs();
        ScreenScene.Prefab("HairDecorationIcons_h", true);
        Prefab<BlockLayer>("BlockLayer2");
        Host.RegisterScene("SelectMode", () => Make<SelectModeManager>("SelectModeManager"));
        Host.RegisterScene("SelectCharater", BuildSelectCharater);
        Host.RegisterScene("Map", BuildMap);
        Host.RegisterScene("SelectLevel", BuildSelectLevel);
        Host.RegisterScene("Hair", HairTests.BuildHairScene);
        Host.RegisterScene("Makeup", () => ScreenKit.Makeup(false));
        Host.RegisterScene("Dressup", () => { ScreenKit.Dressup(false); ScreenKit.MainCamera(); });
        Loading.Create("SelectMode");
        Assert.True(Host.RunUntil(() => Loading.current == null));

        SelectModeManager.Instance.OnClickLevel();
        Assert.True(Host.RunUntil(() => Scene() == "SelectCharater" && Loading.current == null));
        // The Map builder in this test adds no lock, so Charater2 can be picked and clicks[0]
        // leads straight to SelectLevel.
        charaterUI.OnClickItem(2);
        Assert.True(Host.RunUntil(() => Scene() == "Map" && Loading.current == null));
        Tap(clicks[0]);
        Assert.True(Host.RunUntil(() => Scene() == "SelectLevel" && Loading.current == null));
        // Item 2 sets Level2, which the check after Hair opens confirms.
        SelectLevelManager.Instance.uiController.OnClickItem(2);
        Assert.True(Host.RunUntil(() => Scene() == "Hair" && Loading.current == null));
        Assert.Equal(GameState.Level.Level2, GameState.Instance.GetLevel());
        Assert.Equal(7, GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_color));  // Charater2's own

        HairManager.Instance.uiController.OnNextBtnClick();
        Assert.True(Host.RunUntil(() => Scene() == "Makeup" && Loading.current == null));
        MakeupManager.Instance.uiController.OnNextBtnClick();
        Assert.True(Host.RunUntil(() => Scene() == "Dressup" && Loading.current == null));
        DressupUIController dressup = DressupManager.Instance.uiController;
        // The Finish button has to be showing in level play before OnFinish is called.
        Assert.True(dressup.m_menuList.m_btnFinish.gameObject.activeSelf);
        dressup.OnFinish();
        PhotoPopUp photo = Object.FindObjectOfType<PhotoPopUp>();
        // The photo popup fills its texture over later frames, so the test waits for it before
        // closing.
        Assert.True(Host.RunUntil(() => photo.m_photo.texture != null, 60));
        photo.Close();
        Host.RunFrames(2);

        GradePopupController grade = Object.FindObjectOfType<GradePopupController>();
        Assert.True(Host.RunUntil(() => grade.m_bg.sprite != null, 60));
        // Finishing level 2 should store its score and set HardLevelDone_2 to 1 before the grade's
        // exit leads back to Map.
        Assert.True(PlayerPrefs.HasKey("Level_score_2"));
        Assert.Equal(1, PlayerPrefs.GetInt("HardLevelDone_2"));
        grade.OnExitClick();
        Assert.True(Host.RunUntil(() => Scene() == "Map" && Loading.current == null));
    }
}
