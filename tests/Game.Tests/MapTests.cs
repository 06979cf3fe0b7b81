using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Character select, map and level select, driven as the scenes would be: the tests build the
/// objects the scenes hold.
/// </summary>
public class MapTests : GameTest
{
    MapUIController mapUI;
    GroundScroll ground;
    Transform[] stars;
    Transform[] clicks;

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

    static MapTouchLock Lock(GameObject go, string id, IapPopup.IapShopType type)
    {
        var l = go.AddComponent<MapTouchLock>();
        l.id = id;
        l.lockType = MapTouchLock.LockType.Video;
        l.iapShopType = type;
        l.adUnlockSprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        return l;
    }

    static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    static void Tap(Transform t)
    {
        Host.Tap(Camera.main.WorldToScreenPoint(t.position));
    }

    // The Map scene: camera with the sprite input, three stars with their click colliders.
    void BuildMap()
    {
        var cam = Make<Camera>("Main Camera");
        cam.tag = "MainCamera";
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
        ground.levelPositions = new float[] { 4, 0, -4 };
        view.m_stars = stars = new Transform[3];
        view.m_clicks = clicks = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            stars[i] = Make<SpriteRenderer>("Star_" + (i + 1), view.container).transform;
            stars[i].localPosition = new Vector3(i * 3 - 3, 0, 0);
            clicks[i] = Make<BoxCollider2D>("Click_" + (i + 1), stars[i]).transform;
        }

        mapUI = Make<MapUIController>("MapUI");
        mapUI.m_btnCharater = new GameObject("BtnCharater").transform;
        var page = Make<MapManager>("MapManager");
        page.viewController = view;
        page.uiController = mapUI;
    }

    [Fact]
    public void CharacterSelect_BoughtLevelsOpenTheirCharacters_PickSetsStateVoiceAndLoadsMap()
    {
        SelectCharaterUIController ui = null;
        MapTouchLock levelLock = null, decoLock = null;
        Host.RegisterScene("SelectCharater", () =>
        {
            var page = Make<SelectCharaterManager>("SelectCharaterManager");
            page.preloadSprites.AddRange(new[] { "SelectMode/bg_cunse.png", "SelectCharater/1.png", "SelectCharater/2.png",
                "SelectCharater/3.png", "SelectCharater/4.png", "SelectCharater/kuang.png" });
            page.m_bg = Make<SpriteRenderer>("bg");
            page.m_btn1 = Make<Image>("1"); page.m_btn2 = Make<Image>("2"); page.m_btn3 = Make<Image>("3"); page.m_btn4 = Make<Image>("4");
            page.m_itemCover1 = Make<Image>("c1"); page.m_itemCover2 = Make<Image>("c2");
            page.m_itemCover3 = Make<Image>("c3"); page.m_itemCover4 = Make<Image>("c4");
            page.viewController = Make<SelectCharaterViewController>("View");
            page.uiController = ui = Make<SelectCharaterUIController>("UI");
            var charaters = new GameObject("Charaters").transform;
            charaters.SetParent(ui.transform, false);
            levelLock = Lock(new GameObject("Charater3"), "Charater3", IapPopup.IapShopType.Full_Level);
            decoLock = Lock(new GameObject("Charater4"), "Charater4", IapPopup.IapShopType.Full_Decora);
            levelLock.transform.SetParent(charaters, false);
            decoLock.transform.SetParent(charaters, false);
        });
        Loading.Create("SelectCharater");
        Assert.True(Host.RunUntil(() => Loading.current == null));
        Assert.NotNull(levelLock.lockImg);

        PluginManager.Instance.OnPurchaseResult("Full_Level");
        Assert.Null(levelLock.lockImg);
        Assert.NotNull(decoLock.lockImg);

        GameState.Instance.SetCharater(GameState.Charater.Charater1);
        GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater1);
        MapManager.isHomeEnter = false;
        ui.OnClickItem(3);
        Assert.Equal(GameState.Charater.Charater3, GameState.Instance.GetCharater());
        Assert.Equal(6, GameState.Instance.GetMatchInitIndex(GameState.MatchType.Dressup_top));
        Assert.Equal(20, GameAudio.Instance.currentVO);
        Assert.True(MapManager.isHomeEnter);
        Assert.True(Host.RunUntil(() => Scene() == "Map"));
    }

    [Fact]
    public void MapTestOpensMap_ScrollsInFromTheRight_UnreachedGreyedAndOff_TapOnReachedStarLoadsHair()
    {
        PlayerPrefs.SetInt("MapDone", 1);
        GameState.Instance.SetSubject(GameState.Subject.Hard);
        UnlockManager.currentMap = 1;
        MapManager.isHomeEnter = true;
        Prefab<BlockLayer>("BlockLayer2");
        Host.RegisterScene("MapTest", () => Make<MapTestManager>("MapTestManager"));
        Host.RegisterScene("Map", BuildMap);

        Loading.Create("MapTest");
        Assert.True(Host.RunUntil(() => Scene() == "Map"));
        Assert.Equal(new Color32(190, 190, 190, 255), (Color32)stars[2].GetComponent<SpriteRenderer>().color);
        Assert.Equal(Color.white, stars[1].GetComponent<SpriteRenderer>().color);
        Assert.False(clicks[2].GetComponent<BoxCollider2D>().enabled);
        Assert.True(clicks[1].GetComponent<BoxCollider2D>().enabled);

        Assert.True(Host.RunUntil(() => Loading.current == null));
        Assert.True(ground.transform.localPosition.x > 7);
        Assert.True(Host.RunUntil(() => !MapManager.isHomeEnter));
        Assert.Equal(ground.leftX, ground.transform.localPosition.x, 3);

        Tap(clicks[1]);
        Assert.True(Host.RunUntil(() => Scene() == "Hair"));
        Assert.Equal(GameState.Subject.Soft, GameState.Instance.GetSubject());
        Assert.Equal(2, UnlockManager.currentMap);
    }

    [Fact]
    public void MapTapOnLockedStarOpensTheShop_VideoNeverUnlocks_BoughtLevelsDo_CharacterButtonLoadsSelectCharater()
    {
        MapManager.isHomeEnter = false;
        Prefab<IapPopup>("IapPopup");
        MapTouchLock mapLock = null;
        Host.RegisterScene("Map", () =>
        {
            BuildMap();
            mapLock = Lock(clicks[0].gameObject, "Map_1", IapPopup.IapShopType.Full_Level);
        });
        Loading.Create("Map");
        Assert.True(Host.RunUntil(() => Loading.current == null));
        Assert.NotNull(mapLock.lockImg);

        Tap(clicks[0]);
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

        PluginManager.Instance.OnPurchaseResult("Full_Level");
        Assert.Null(mapLock.lockImg);
        Assert.True(UnlockManager.instance.GetMapSceneUnlockStatus("Map_1"));

        mapUI.OnClickCharacterBtn();
        Assert.True(Host.RunUntil(() => Scene() == "SelectCharater"));
    }

    [Fact]
    public void MapTouchLockStartsLockedUnlessUnlockManagerHasItUnlocked()
    {
        UnlockManager.instance.SaveMapSceneUnlocked("Map_2");
        var locked = Lock(new GameObject("Click_1"), "Map_1", IapPopup.IapShopType.Full_Level);
        var open = Lock(new GameObject("Click_2"), "Map_2", IapPopup.IapShopType.Full_Level);
        Host.Frame();
        Assert.NotNull(locked.lockImg);
        Assert.Null(open.lockImg);
    }

    [Fact]
    public void SelectLevelShowsTheSubjectsSixLevelImages()
    {
        GameState.Instance.SetSubject(GameState.Subject.Cotton);
        var images = new Image[6];
        Host.RegisterScene("SelectLevel", () =>
        {
            var page = Make<SelectLevelManager>("SelectLevelManager");
            for (int i = 0; i < 6; i++)
            {
                images[i] = Make<Image>("Level" + (i + 1));
            }
            page.m_images = images;
            page.viewController = Make<SelectLevelViewController>("View");
            page.uiController = Make<SelectLevelUIController>("UI");
        });
        Loading.Create("SelectLevel");
        Assert.True(Host.RunUntil(() => Loading.current == null));
        for (int i = 0; i < 6; i++)
        {
            Assert.NotNull(images[i].sprite);
            Assert.Same(BasePageManager.loadedSprite["SelectLevel/cotton/" + (i + 1) + ".png"], images[i].sprite);
        }
        Assert.Equal(1, GameAudio.Instance.currentVO);
    }
}
