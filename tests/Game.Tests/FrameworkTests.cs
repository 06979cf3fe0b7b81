/*
 * Exercises the launch, Loading, Home, the in-game menu and the popups on scenes built by hand.
 * Each builder makes the objects the real scene would hold, and Host registers the builder under
 * the scene's name. Prefabs are inactive objects added as Host assets, so the game's own Show and
 * loading code instantiates them from their paths. Progress, purchases, audio and ad state are
 * read back from PlayerPrefs, BasePageManager's shared caches and the singletons, several times
 * after Host.Reset, which these tests use as the next start. Time moves only through Frame,
 * RunFrames, RunSeconds and RunUntil, so delays are asserted in game time.
 */
using System.Collections.Generic;
using Bone2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The launch, the Loading, Home, the in-game menu and the popups through the game's own classes, and
/// the rules they rest on: progress and purchases kept in PlayerPrefs, the Loading's order and delay,
/// purchases reaching open popups, ads removal through PluginManager.
/// </summary>
public class FrameworkTests : GameTest
{
    public FrameworkTests()
    {
        // The game's caches live as long as the process; a fresh world starts them empty.
        BasePageManager.loadedSprite.Clear();
        BasePageManager.loadedTexture2D.Clear();
        BasePageManager.sharedData.Clear();
        BasePageManager.loadSpriteMarkNoDestory.Clear();
    }

    /// <summary>
    /// Creates a named object and adds T to it. When a parent is given, it is attached with
    /// worldPositionStays false, so the object keeps its local values at their defaults under that
    /// parent.
    /// </summary>
    static T Make<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    // A Resources prefab: made inactive so that it never wakes.
    static T Prefab<T>(string path) where T : Component
    {
        var go = new GameObject(path);
        go.SetActive(false);
        var c = go.AddComponent<T>();
        // The asset is registered under its path, so game code that loads that path gets this
        // inactive object and copies it.
        Host.AddAsset(path, go);
        return c;
    }

    static string Scene() { return SceneManager.GetActiveScene().name; }

    // The Home scene's objects, as the scene holds them.
    static void BuildHome()
    {
        var page = Make<HomeManager>("HomeManager");
        // The preload lists name cache keys. The tests later check that the cached sprite or
        // texture under each key is the very object placed in Home's fields.
        page.preloadSprites.AddRange(new[] { "Home/bg.png", "Home/safa_left.png" });
        page.preloadTextures.AddRange(new[] { "Home/ui_title_1.png", "Home/home_play.png", "Home/home_model.png" });
        page.m_bg = Make<SpriteRenderer>("bg");
        page.m_safa = Make<SpriteRenderer>("safa");
        page.m_t1 = Make<RawImage>("t1");
        page.m_btnPlay = Make<RawImage>("play");
        page.m_modelMat = new Material(Shader.Find("Sprites/Default"));
        page.togetherParticle = Make<ParticleSystem>("together");
        page.viewController = Make<HomeViewController>("HomeView");

        var ui = page.uiController = Make<HomeUIController>("HomeUI");
        ui.logo1 = Make<RectTransform>("logo1");
        // 200 is the logo's resting height. The Home test sees it start 400 higher, at 600, and
        // come back here.
        ui.logo1.anchoredPosition = new Vector2(0, 200);
        ui.btnPlay = Make<RectTransform>("btnPlay");
        ui.btnPlay.gameObject.AddComponent<Button>();
        ui.btnPlay.gameObject.AddComponent<Particle2DUGUI>();
        ui.btnAudio = Make<RectTransform>("btnAudio");
        ui.btnAudio.gameObject.AddComponent<Toggle>();
        ui.btn_fb = Make<RectTransform>("fb");
        ui.btn_privacy = Make<RectTransform>("privacy");
        ui.btn_rateus = Make<RectTransform>("rateus");
        ui.btn_shop = Make<RectTransform>("shop");
        ui.btn_mg = Make<RectTransform>("mg");
        // The model's Armature also gets an Animator for Home's intro.
        ui.m_modelSk = Make<Armature>("model");
        ui.m_modelSk.gameObject.AddComponent<Animator>();
        ui.logoParticle = Make<ParticleSystem>("logoParticle");
        ui.playAppearParticle = Make<ParticleSystem>("playParticle");
        ui.m_sprayParticle = Make<ParticleSystem>("spray");
    }

    static ConfirmPopUpController ConfirmPrefab()
    {
        var confirm = Prefab<ConfirmPopUpController>("ConfirmPopUp");
        // The confirm popup preloads this sprite. Tests expect it in bg once the popup is shown,
        // and gone from the cache once the popup closes.
        confirm.preloadSprites.Add("UI/Rateus/bg.png");
        confirm.bg = Make<Image>("bg", confirm.transform);
        return confirm;
    }

    [Fact]
    public void LaunchInitsTheGameAndItsLoadingBringsUpHome()
    {
        // The saved state the launch must read: sound muted, and map 1 done.
        PlayerPrefs.SetInt("audio", 0);
        PlayerPrefs.SetInt("MapDone", 1);
        Host.RegisterScene("Home", BuildHome);
        var loaded = new List<string>();
        // Records every scene that loads, so the launch can be shown to load only Home.
        SceneManager.sceneLoaded += (s, m) => loaded.Add(s.name);

        // Adding LaunchManager starts the game; its bgVolume of 0.5 is expected to reach
        // AudioManager.
        new GameObject("LaunchManager").AddComponent<LaunchManager>().bgVolume = 0.5f;
        Assert.True(Host.RunUntil(() => Loading.current != null, 60));
        Assert.Equal(2, UnlockManager.currentMap);  // play resumes on the map after the one done
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0.5f, AudioManager.Instance.bgMusicVolume);

        Assert.True(Host.RunUntil(() => HomeManager.Instance && HomeManager.Instance.isReady, 60));
        Assert.Equal(new[] { "Home" }, loaded);
        // Home's background takes the cached sprite itself, not a copy.
        Assert.Same(BasePageManager.loadedSprite["Home/bg.png"], HomeManager.Instance.m_bg.sprite);

        // The launch loading keeps Home covered for 2 s more.
        float ready = Time.time;
        Assert.True(Host.RunUntil(() => Loading.current == null));
        // The precision argument compares to one decimal place, so the cover lasts about 2 s.
        Assert.Equal(2f, Time.time - ready, 1);
        Host.RunSeconds(0.5f);
        // Half a second after the loading is gone, the banner index for Home is set.
        Assert.Equal(2, PluginManager.Instance.showBannerSceneIdx);  // Home entered once the loading went
    }

    [Fact]
    public void LoadingWaitsForThePagePreloadAndInitThenItsDelay()
    {
        MapTestManager page = null;
        // The builder captures the page, so the test can wait for its isReady.
        Host.RegisterScene("MapTest", () =>
        {
            page = Make<MapTestManager>("MapTestManager");
            page.preloadSprites.AddRange(new[] { "Map/bg.png", "Map/road.png" });
        });
        // Marking road.png keeps it in the sprite cache after the page leaves, unlike bg.png.
        BasePageManager.loadSpriteMarkNoDestory.Add("Map/road.png");

        // A loading with a 1 s delay after the page is ready.
        Loading.Create("MapTest", 1f);
        Loading loading = Loading.current;
        Assert.NotNull(loading);
        // The loading first waits for the page's preload and init.
        Assert.True(Host.RunUntil(() => page && page.isReady, 90));
        Assert.Equal("MapTest", Scene());

        float ready = Time.time;
        // At 0.9 s after ready, the same loading still covers the page.
        Host.RunSeconds(0.9f);
        Assert.Same(loading, Loading.current);
        Assert.True(Host.RunUntil(() => Loading.current == null));
        // It is removed 1 to 1.05 s after ready. Assert.False on the old reference holds because a
        // destroyed Unity object compares as false.
        Assert.InRange(Time.time - ready, 1f, 1.05f);
        Assert.False(loading);

        // OnLoadingRemoved: the page opens Map a second later. Map has no page: once the drop is down
        // (1 s) the loading goes.
        float removed = Time.time;
        Assert.True(Host.RunUntil(() => Loading.current != null, 70));
        Assert.Equal(1f, Time.time - removed, 1);
        float map = Time.time;
        Assert.True(Host.RunUntil(() => Loading.current == null));
        Assert.Equal(1f, Time.time - map, 1);
        Assert.Equal("Map", Scene());
        // The page's sprites left the cache with it, all but the marked one.
        Assert.False(BasePageManager.loadedSprite.ContainsKey("Map/bg.png"));
        Assert.True(BasePageManager.loadedSprite.ContainsKey("Map/road.png"));
    }

    [Fact]
    public void HomeShowsItsImagesAndAnswersItsButtons()
    {
        // Both prefabs are needed here: Escape opens the confirm popup, and the shop button opens
        // IapPopup.
        ConfirmPrefab();
        Prefab<IapPopup>("IapPopup");
        Host.RegisterScene("Home", BuildHome);
        // A zero delay, so the loading goes as soon as Home is ready.
        Loading.Create("Home", 0f);
        Assert.True(Host.RunUntil(() => Loading.current == null));

        HomeManager home = HomeManager.Instance;
        HomeUIController ui = home.uiController;
        Assert.Same(BasePageManager.loadedTexture2D["Home/home_model.png"], home.m_modelMat.mainTexture);
        Assert.Same(BasePageManager.loadedTexture2D["Home/home_play.png"], home.m_btnPlay.texture);

        // The intro: the model bounces in, the logo drops into place, then the play button turns up.
        Assert.Equal(600f, ui.logo1.anchoredPosition.y, 1);
        // 2.2 s covers the whole intro.
        Host.RunSeconds(2.2f);
        Assert.Equal(0f, ui.m_modelSk.transform.localPosition.x, 2);
        Assert.Equal(200f, ui.logo1.anchoredPosition.y, 1);
        Assert.True(ui.btnPlay.GetComponent<Button>().enabled);

        // The audio toggle on means muted; it is saved and applied.
        ui.btnAudio.GetComponent<Toggle>().isOn = true;
        // Muted is saved as 0. The default of 1 makes the assertion fail if nothing was saved.
        Assert.Equal(0, PlayerPrefs.GetInt("audio", 1));
        Assert.Equal(0f, AudioListener.volume);

        ui.OnFacebookClick();
        // The link opens a moment after the click; 0.3 s covers it.
        Host.RunSeconds(0.3f);
        Assert.Equal(GameConfig.FBLink, Host.openedURL);

        // Closing the shop after buying the full version hides the shop and removes the ads.
        ui.OnClickShop();
        Host.Frame();
        IapPopup shop = Object.FindObjectOfType<IapPopup>();
        // The purchase result arrives while the shop is open. Home changes only when the shop
        // closes.
        PluginManager.Instance.OnPurchaseResult("Full_Version");
        shop.Close();
        Assert.False(ui.btn_shop.gameObject.activeSelf);
        Assert.True(PluginManager.Instance.IsAdRemovedByIAP);

        // Back opens the quit prompt; its right button quits.
        Host.PressKey(KeyCode.Escape);
        Host.RunFrames(3);
        ConfirmPopUpController confirm = ConfirmPopUpController.Instance;
        Assert.True(confirm);
        Assert.Same(BasePageManager.loadedSprite["UI/Rateus/bg.png"], confirm.bg.sprite);
        // Index 1 is the right button, which asks Host to quit.
        confirm.OnItemClick(1);
        Assert.True(Host.quitRequested);

        // Play starts no loading within 1.1 s. One then appears within 10 more steps and brings up
        // SelectMode.
        ui.OnPlayButton();
        Host.RunSeconds(1.1f);
        Assert.Null(Loading.current);
        Assert.True(Host.RunUntil(() => Loading.current != null, 10));
        Assert.True(Host.RunUntil(() => Loading.current == null, 70));
        Assert.Equal("SelectMode", Scene());
    }

    // The in-game menu as the Hair, Makeup and Dressup scenes hold it.
    static MenuListController BuildMenu()
    {
        var menu = Make<MenuListController>("MenuList");
        int y = 0;
        System.Func<string, Image> button = n =>
        {
            var image = Make<Image>(n, menu.transform);
            // `y -= 100` places the ten buttons at x 40 and y -100 (list) down to -1000 (back).
            // The open test checks that audio returns to its y of -200.
            image.rectTransform.anchoredPosition = new Vector2(40, y -= 100);
            return image;
        };
        menu.m_btnList = button("list");
        menu.m_btnAudio = button("audio");
        menu.m_btnAudio.gameObject.AddComponent<Toggle>();
        menu.m_btnRateus = button("rateus");
        menu.m_btnHome = button("home");
        menu.m_btnShop = button("shop");
        menu.m_btnCamera = button("camera");
        menu.m_btnMap = button("map");
        menu.m_btnFinish = button("finish");
        menu.m_btnNext = button("next");
        menu.m_btnBack = button("back");
        // Two distinct sprites, so the list button's swap to the close sprite can be checked by
        // identity.
        menu.btnOpenSprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        menu.btnCloseSprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        return menu;
    }

    [Fact]
    public void InGameMenuOpensAndAnswersItsButtons()
    {
        var photoPrefab = Prefab<PhotoPopUp>("PhotoPopUp");
        photoPrefab.m_photo = Make<RawImage>("photo", photoPrefab.transform);
        Prefab<IapPopup>("IapPopup");
        // The design on screen: the Dressup view with its save zone 3 x 4 units.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        var dressup = new GameObject("DressupManager");
        // The object is inactive before DressupManager is added, so the component's Awake does not
        // run; the test sets Instance itself.
        dressup.SetActive(false);
        DressupManager.Instance = dressup.AddComponent<DressupManager>();
        var view = DressupManager.Instance.viewController = Make<DressupViewController>("DressupView");
        var zone = Make<Transform>("SaveImageZone", Make<Transform>("Dressup", view.transform));
        Make<Transform>("p1", zone);
        // p1 at the origin and p2 at (3, 4) span the zone. The camera photo is expected at 300 ×
        // 400 pixels, 100 per unit.
        Make<Transform>("p2", zone).localPosition = new Vector3(3, 4, 0);

        MenuListController menu = BuildMenu();
        Vector2 audioPos = menu.m_btnAudio.rectTransform.anchoredPosition;
        Host.Frame();
        // One frame after start the list is closed, with its buttons hidden.
        Assert.False(menu.m_btnAudio.gameObject.activeSelf);

        menu.OnClickButton("ButtonList");
        Host.RunSeconds(0.4f);
        Assert.True(menu.m_btnAudio.gameObject.activeSelf);
        // Opening brings audio back to the position BuildMenu gave it.
        Assert.Equal(audioPos, menu.m_btnAudio.rectTransform.anchoredPosition);
        Assert.Same(menu.btnCloseSprite, menu.m_btnList.sprite);

        // Closing the shop after buying the full version hides the shop and removes the ads.
        menu.OnClickButton("ButtonIAP");
        Host.Frame();
        IapPopup shop = Object.FindObjectOfType<IapPopup>();
        PluginManager.Instance.OnPurchaseResult("Full_Version");
        // The shop button stays visible until the shop closes.
        Assert.True(menu.m_btnShop.gameObject.activeSelf);
        shop.Close();
        Assert.False(menu.m_btnShop.gameObject.activeSelf);
        Assert.True(PluginManager.Instance.IsAdRemovedByIAP);
        // Ad removal also hides the banner object.
        Assert.False(BannetTestController.Instance.gameObject.activeSelf);

        menu.OnClickButton("ButtonList");
        Host.RunSeconds(0.4f);
        Assert.False(menu.m_btnAudio.gameObject.activeSelf);
        menu.OnClickButton("ButtonList");
        Host.RunSeconds(0.4f);
        Assert.True(menu.m_btnAudio.gameObject.activeSelf);
        // After the list is reopened, the shop button stays hidden.
        Assert.False(menu.m_btnShop.gameObject.activeSelf);

        // The toggle on means sound on.
        menu.m_btnAudio.GetComponent<Toggle>().isOn = false;
        // Toggled off saves 0 and mutes.
        Assert.Equal(0, PlayerPrefs.GetInt("audio", 1));
        Assert.Equal(0f, AudioListener.volume);

        menu.OnClickButton("ButtonCamera");
        Host.RunFrames(2);
        PhotoPopUp photo = Object.FindObjectOfType<PhotoPopUp>();
        Assert.Equal(300, photo.m_photo.texture.width);
        Assert.Equal(400, photo.m_photo.texture.height);
        photo.Close();

        menu.OnClickButton("ButtonMap");
        Assert.True(Host.RunUntil(() => Loading.current == null));
        Assert.Equal("SelectMode", Scene());

        BuildMenu().OnClickButton("ButtonHome");
        Assert.True(Host.RunUntil(() => Loading.current == null));
        Assert.Equal("Home", Scene());
    }

    [Fact]
    public void PopupsCallTheirCallbacksAndClose()
    {
        var canvas = Make<Canvas>("Canvas");
        ConfirmPrefab();
        var resetPrefab = Prefab<DesignResetPopupController>("DesignResetPopup");
        resetPrefab.preloadSprites.Add("UI/Clear/clear_text.png");
        resetPrefab.m_text = Make<Image>("text", resetPrefab.transform);
        Prefab<ResetDesignPopupController>("ResetDesignPopup");

        string called = null;
        int closed = 0;
        // Show copies the registered prefab; the copy is parented under the Canvas.
        var confirm = BasePopUp.Show<ConfirmPopUpController>("ConfirmPopUp");
        confirm.SetLeftClickCallback(() => called = "left");
        confirm.SetRightClickCallback(() => called = "right");
        confirm.onCloseEvent.AddListener(() => closed++);
        Assert.Same(canvas.transform, confirm.transform.parent);
        // The sprite is empty just after Show and is set from the cache two frames later.
        Assert.Null(confirm.bg.sprite);
        Host.RunFrames(2);
        Assert.Same(BasePageManager.loadedSprite["UI/Rateus/bg.png"], confirm.bg.sprite);
        // The left button runs its callback and fires the close event once. The popup is gone by
        // the next frame, and its sprite leaves the cache with it.
        confirm.OnItemClick(0);
        Assert.Equal("left", called);
        Assert.Equal(1, closed);
        Host.Frame();
        Assert.False(confirm);
        Assert.False(BasePageManager.loadedSprite.ContainsKey("UI/Rateus/bg.png"));

        var reset = BasePopUp.Show<DesignResetPopupController>("DesignResetPopup");
        reset.SetRightClickCallback(() => called = "reset right");
        Host.RunFrames(2);
        Assert.Same(BasePageManager.loadedSprite["UI/Clear/clear_text.png"], reset.m_text.sprite);
        // Index 1 runs the right callback.
        reset.OnItemClick(1);
        Assert.Equal("reset right", called);

        // Without a callback the button still closes it.
        var reset2 = BasePopUp.Show<ResetDesignPopupController>("ResetDesignPopup");
        Host.Frame();
        reset2.OnItemClick(1);
        Host.Frame();
        Assert.False(reset);
        Assert.False(reset2);

        // Block layers go in the reverse order they came.
        Prefab<BlockLayer>("BlockLayer2");
        BlockLayer.Show();
        BlockLayer.Show();
        BlockLayer[] blocks = Object.FindObjectsOfType<BlockLayer>();
        Assert.Equal(2, blocks.Length);
        // Remove with no delay takes one layer away by the next frame.
        BlockLayer.Remove();
        Host.Frame();
        Assert.True(blocks[0]);
        Assert.False(blocks[1]);
        // With a 0.5 s delay the last layer is still there at 0.4 s and gone by 0.6 s.
        BlockLayer.Remove(0.5f);
        Host.RunSeconds(0.4f);
        Assert.True(blocks[0]);
        Host.RunSeconds(0.2f);
        Assert.False(blocks[0]);
    }

    [Fact]
    public void ProgressAndPurchasesAreKeptInPlayerPrefsAndOnlyAPurchaseResultUnlocks()
    {
        // Besides saving progress, SetMapDone(1) publishes map 2 as unlocked in sharedData.
        UnlockManager.SetMapDone(1);
        Assert.Equal(2, (int)BasePageManager.sharedData["UnlockedMap"]);  // for the map page to show
        UnlockManager.SetSoftLevelDone(4);
        UnlockManager.instance.SaveMapSceneUnlocked("lv1_pop_style_h_3");
        // Only a purchase request: no result is delivered, so after the restart the full version
        // is still locked.
        PluginManager.Instance.Purchase(IapPopup.IapShopType.Full_Version);
        Host.RunFrames(10);

        Host.Reset(dataPath);  // the next start
        // Init reads the saved progress back; the current map is the one after the map done.
        UnlockManager.instance.Init();
        Assert.Equal(1, UnlockManager.GetMapDone());
        Assert.Equal(2, UnlockManager.currentMap);
        Assert.Equal(1, PlayerPrefs.GetInt("SoftLevelDone_4"));
        Assert.True(UnlockManager.instance.GetMapSceneUnlockStatus("lv1_pop_style_h_3"));
        // Scene h_4 was never saved, so it stays locked.
        Assert.False(UnlockManager.instance.GetMapSceneUnlockStatus("lv1_pop_style_h_4"));
        Assert.False(UnlockManager.instance.GetUnlockFullVersion());
        Assert.True(UnlockManager.instance.IsUnlockSceneModel());

        // A Full_Decora result switches IsUnlockSceneModel off but leaves the full version locked.
        PluginManager.Instance.OnPurchaseResult("Full_Decora");
        Assert.False(UnlockManager.instance.IsUnlockSceneModel());
        Assert.False(UnlockManager.instance.GetUnlockFullVersion());
        PluginManager.Instance.OnPurchaseResult("Full_Version");
        // The Full_Version result outlasts the restart. It also opens scene h_4, which was never
        // saved itself.
        Host.Reset(dataPath);
        Assert.True(UnlockManager.instance.GetUnlockFullVersion());
        Assert.True(UnlockManager.instance.GetMapSceneUnlockStatus("lv1_pop_style_h_4"));
    }

    [Fact]
    public void APurchaseResultReachesThePopupsOpenAndOpenedLater()
    {
        // The colour popup prefab holds two items locked behind purchases, Full_Decora and
        // Full_Level, with ids derived from their shop types.
        var prefab = Prefab<HairColorPopupController>("HairColorPopup");
        prefab.m_scrollContent = Make<RectTransform>("content", prefab.transform);
        prefab.m_scrollItems = Make<RectTransform>("items", prefab.m_scrollContent);
        var lockSprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        foreach (var item in new[] { IapPopup.IapShopType.Full_Decora, IapPopup.IapShopType.Full_Level })
        {
            var touchLock = Make<MapTouchLock>(item.ToString(), prefab.m_scrollItems);
            touchLock.id = "color_" + item;
            touchLock.lockType = MapTouchLock.LockType.Iap;
            touchLock.iapShopType = item;
            touchLock.adUnlockSprite = lockSprite;
        }
        // The popup also loads a background prefab named after the subject's character.
        Prefab<Transform>("SubjectPopupBg_" + GameState.Instance.GetSubjectChar());

        var popup = BasePopUp.Show<HairColorPopupController>("HairColorPopup", null);
        Host.RunFrames(2);
        MapTouchLock[] locks = popup.GetComponentsInChildren<MapTouchLock>();
        // Two frames after showing, both items carry a lock image.
        Assert.NotNull(locks[0].lockImg);
        Assert.NotNull(locks[1].lockImg);

        // The Full_Decora result unlocks only its item, at once in the open popup, and saves that
        // item's id.
        PluginManager.Instance.OnPurchaseResult("Full_Decora");
        Host.Frame();
        Assert.Null(locks[0].lockImg);
        Assert.True(UnlockManager.instance.GetMapSceneUnlockStatus("color_Full_Decora"));
        Assert.NotNull(locks[1].lockImg);
        Assert.False(UnlockManager.instance.GetMapSceneUnlockStatus("color_Full_Level"));

        // A popup opened later, with a Full_Decora item that was not open before.
        popup.Close();
        // Editing the prefab changes the next copy: the first item now has an id that was never
        // saved.
        prefab.m_scrollItems.GetChild(0).GetComponent<MapTouchLock>().id = "color_other";
        popup = BasePopUp.Show<HairColorPopupController>("HairColorPopup", null);
        Host.RunFrames(2);
        locks = popup.GetComponentsInChildren<MapTouchLock>();
        // The item still opens because Full_Decora was bought, even though its id was never saved.
        Assert.Null(locks[0].lockImg);
        Assert.NotNull(locks[1].lockImg);
    }

    [Fact]
    public void AdsRemovedThroughPluginManagerStayRemovedAfterRestart()
    {
        PluginManager.Instance.RemoveAllAds();

        Host.Reset(dataPath);
        Host.RegisterScene("Home", BuildHome);
        Loading.Create("Home", 0f);
        Assert.True(Host.RunUntil(() => Loading.current == null));
        Host.RunSeconds(3f);
        // Home lays out its bottom buttons for no banner and hides the banner's place.
        Assert.Equal(66f, HomeManager.Instance.uiController.btn_rateus.anchoredPosition.y, 1);
        Assert.Equal(56f, HomeManager.Instance.uiController.btn_mg.anchoredPosition.y, 1);
        Assert.False(BannetTestController.Instance.gameObject.activeSelf);
    }
}
