/*
 * Opens the Makeup screen on scenes built in code and checks each flow: a picked icon sets the
 * match index and paints its image's colour on the tool's canvas, the zone tools play a guided
 * stroke, Next and Back save the model and load another scene, and Finish captures and grades.
 * ScreenKit builds both screens over ScreenScene's prefabs, enters them through Loading in test
 * step mode, and writes one-colour PNGs under StreamingAssets so each painted pixel can be
 * compared with a known colour. Tests call ScreenKit.Image before opening the screen, and
 * DeleteImages removes the files again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The makeup tools paint the picked styles on their canvases, the zones play their strokes,
/// Next and Back save the model and leave, Finish captures and grades.
/// </summary>
public class MakeupTests : GameTest
{
    [Fact]
    public void BrowToolPaintsThePickedBrowOnItsCanvas()
    {
        // The red channel tags the image, so the painted pixel can be traced back to this file.
        Color32 brow = ScreenKit.Image("Makeup/eyebrow/hard/2.png", 120);
        MakeupUIController ui = ScreenKit.OpenMakeup().uiController;

        // Icons are named "-1" to "2", so clicking icon "1" picks style index 2, which matches the
        // 2.png written above.
        ScreenKit.Click(ui.transform.findChild("BrowIcons->1"));
        RenderTexturePainter canvas = ScreenKit.Canvas("EyeBrowPaintCanvas");
        ScreenKit.Drag(ui.m_browTool, canvas.transform.position);

        Assert.Equal(2, GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Makeup_eyebrow));
        // The canvas pixel under the drop point must equal the image's colour exactly.
        Assert.Equal(brow, (Color32)canvas.canvasTexture.GetPixel(128, 128));
        // only under the brush
        Assert.Equal(0f, canvas.canvasTexture.GetPixel(0, 0).a);
    }

    [Fact]
    public void EachToolPaintsItsPickedStyleOnItsOwnCanvas_AndTheEyeSwapsItsSprite()
    {
        MakeupUIController ui = ScreenKit.OpenMakeup().uiController;
        var tools = new[]
        {
            ("EyelashIcons", ui.m_eyelashTool, "EyeLashPaintCanvas", GameState.MatchType.Makeup_eyelash, "eyelash/hard"),
            ("EyeshadowIcons", ui.m_eyeshadowTool, "EyeShadowPaintCanvas", GameState.MatchType.Makeup_eyeshadow, "eyeshadow/hard"),
            ("BlushIcons", ui.m_blushTool, "BlushPaintCanvas", GameState.MatchType.Makeup_blusher, "blusher"),
            ("FacepaintIcons", ui.m_facepaintTool, "FacePaintCanvas", GameState.MatchType.Makeup_facepaint, "facepaint/hard"),
            ("LipIcons", ui.m_lipTool, "lipPaintCanvas", GameState.MatchType.Makeup_lip, "lip/normal"),
            ("LipColorfulIcons", ui.m_lipColorfulTool, "lipPaintCanvas", GameState.MatchType.Makeup_lipcolorful, "lip/colorful"),
        };
        // Each tool gets a distinct red value: 40, 70, 100, 130, 160, then 190, all within a byte.
        byte tone = 10;
        foreach (var (bar, tool, canvasName, type, folder) in tools)
        {
            Color32 color = ScreenKit.Image("Makeup/" + folder + "/3.png", tone += 30);
            // Icon "2" selects style index 3, which matches the 3.png files.
            ScreenKit.Click(ui.transform.findChild(bar + "->2"));
            RenderTexturePainter canvas = ScreenKit.Canvas(canvasName);
            ScreenKit.Drag(tool, canvas.transform.position);

            Assert.Equal(3, GameState.Instance.GetMatchCustomIndex(type));
            Assert.Equal(color, (Color32)canvas.canvasTexture.GetPixel(128, 128));
        }
        // the two lips exclude each other
        Assert.Equal(-1, GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Makeup_lip));

        Color32 eye = ScreenKit.Image("Makeup/eye/3.png", 250);
        ScreenKit.Click(ui.m_eyeIcons.findChild("2"));
        Assert.Equal(3, GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Makeup_eye));
        // The eye has no tool: clicking its icon swaps the "eye" part's sprite to the picked
        // image.
        Assert.Equal(eye, (Color32)ScreenKit.Part("eye").sprite.texture.GetPixel(0, 0));
    }

    [Fact]
    public void EyeshadowAndLipZonesPlayTheirStrokesThenGiveTheToolBack()
    {
        MakeupUIController ui = ScreenKit.OpenMakeup().uiController;
        Stroke(ui.m_eyeshadowTool, "EyeShadowZone", ui.transform.findChild("MakeupBench->Items->2->FinishTick"));
        Stroke(ui.m_lipTool, "LipZone", ui.transform.findChild("MakeupBench->Items->4->FinishTick"));
    }

    /// <summary>
    /// Drags the tool onto the zone, then records the tool target's position each step until the
    /// stroke ends, meaning the tool is enabled again and no BlockLayer remains. It then checks the
    /// zone's points were passed in order, the target returned home and the bench tick appeared.
    /// </summary>
    static void Stroke(Transform toolTf, string zoneName, Transform tick)
    {
        MakeupTool tool = toolTf.GetComponent<MakeupTool>();
        Transform target = tool.drager.dragTarget;
        Transform zone = MakeupManager.Instance.viewController.transform.findChild(zoneName);
        Vector3 home = target.position;

        ScreenKit.Drag(toolTf, zone.position);
        // While the stroke plays, the tool is disabled, its tick is hidden and a BlockLayer stops
        // other input.
        Assert.False(tool.enabled);
        Assert.False(tick.gameObject.activeSelf);
        Assert.True(Object.FindObjectOfType<BlockLayer>());

        var path = new List<Vector3>();
        Assert.True(Host.RunUntil(() =>
        {
            path.Add(target.position);
            return tool.enabled && !Object.FindObjectOfType<BlockLayer>();
        }, 300));
        // through the zone's four points in order, then home
        int at = 0;
        foreach (Transform point in zone)
        {
            // Each search starts at the previous match, so the points p0 to p3 must appear in the
            // recorded path in that order, each within 0.05 units.
            at = path.FindIndex(at, p => Vector3.Distance(p, point.position) < 0.05f);
            Assert.True(at >= 0, point.name);
        }
        Assert.True(Vector3.Distance(home, target.position) < 0.01f);
        Assert.True(tick.gameObject.activeSelf);
    }

    [Fact]
    public void NextSavesThePaintedModelAndDressupWearsIt()
    {
        Color32 brow = ScreenKit.Image("Makeup/eyebrow/hard/1.png", 60);
        MakeupUIController ui = ScreenKit.OpenMakeup().uiController;
        ScreenKit.Drag(ui.m_browTool, ScreenKit.Canvas("EyeBrowPaintCanvas").transform.position);
        // Dressup is built without test data, so the brow it shows can only come from the model
        // saved by Makeup.
        Host.RegisterScene("Dressup", () => ScreenKit.Dressup(false));

        ui.OnNextBtnClick();
        Assert.True(Host.RunUntil(() => Loading.current == null));

        Assert.Equal("Dressup", SceneManager.GetActiveScene().name);
        var carried = DressupManager.Instance.viewController.transform.findChild("Dressup->EyeBrowPaintCanvas").GetComponent<RenderTexturePainter>();
        Assert.Equal(brow, (Color32)carried.canvasTexture.GetPixel(128, 128));
    }

    [Fact]
    public void BackSavesTheModelAndLoadsHair()
    {
        MakeupUIController ui = ScreenKit.OpenMakeup().uiController;
        Host.RegisterScene("Hair", () => { });
        // Cleared first, so the assertion after loading proves the Back click set it.
        HairManager.isMakeupEnter = false;

        ui.OnPreBtnClick();
        Assert.True(Host.RunUntil(() => Loading.current == null));

        Assert.Equal("Hair", SceneManager.GetActiveScene().name);
        Assert.True(HairManager.isMakeupEnter);
        Assert.True(GameManager.Instance.savedModel);
        // The saved model carries the painted canvases, found here by name.
        Assert.True(GameManager.Instance.savedModel.transform.findChild("EyeBrowPaintCanvas"));
    }

    [Fact]
    public void FinishCapturesTheDesignZoneAndGradesIt()
    {
        MakeupUIController ui = ScreenKit.OpenMakeup().uiController;
        // The capture needs a camera tagged MainCamera.
        ScreenKit.MainCamera();
        ui.OnFinish();

        var grade = Object.FindObjectOfType<GradePopupController>();
        // The grade popup's texture is 300×400, the size of the captured design zone.
        Assert.Equal(300, grade.m_customTexture.width);
        Assert.Equal(400, grade.m_customTexture.height);
        // The captured texture is shown in the custom image within a bounded wait, and the grade
        // is stored for level 1.
        Assert.True(Host.RunUntil(() => grade.m_customImage.texture == grade.m_customTexture, 120));
        Assert.True(PlayerPrefs.HasKey("Level_score_1"));
    }
}

/// <summary>
/// The Makeup and Dressup scenes as the tests build them over ScreenScene's prefabs, and the images the
/// screens read.
/// </summary>
static class ScreenKit
{
    /// <summary>
    /// Paths of every image written, so DeleteImages can remove them all.
    /// </summary>
    static readonly List<string> s_images = new List<string>();

    // A one-colour image under StreamingAssets, where the game's images are read from; it goes when
    // the test ends.
    public static Color32 Image(string path, byte red)
    {
        // Green 80 and blue 160 are the same for every image; only red tells images apart.
        var color = new Color32(red, 80, 160, 255);
        var tex = new Texture2D(4, 4);
        // Fills all 16 pixels of the 4×4 texture, column by column from i % 4 and row by row from
        // i / 4.
        for (int i = 0; i < 16; i++) tex.SetPixel(i % 4, i / 4, color);
        string file = Path.Combine(Application.streamingAssetsPath, path);
        // Creates any missing folders on the path, such as Makeup/eyebrow/hard.
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, tex.EncodeToPNG());
        s_images.Add(file);
        return color;
    }

    public static void DeleteImages()
    {
        // Deletes every file written and clears the list, so a later test starts with none.
        s_images.ForEach(File.Delete);
        s_images.Clear();
    }

    // The scene in its test step: the manager sets the play (character 4, first hard level) and
    // builds the model from the prefabs; the loading brings it up and the model slides in.
    public static MakeupManager OpenMakeup()
    {
        Enter("Makeup", () => Makeup(true));
        return MakeupManager.Instance;
    }

    public static DressupManager OpenDressup()
    {
        Enter("Dressup", () => Dressup(true));
        return DressupManager.Instance;
    }

    /// <summary>
    /// Builds the prefabs, registers the scene's builder and loads it. Test step mode is on only
    /// while loading, then set back to NO_TEST so later loads, such as Next or Back, build without
    /// test data. The last 1.5 s leaves time for the model to slide in.
    /// </summary>
    static void Enter(string scene, Action build)
    {
        Prefabs();
        Host.RegisterScene(scene, build);
        GameConfig.sceneStepTest = GameConfig.SceneStepTest.STEP_TEST;
        Loading.Create(scene);
        Assert.True(Host.RunUntil(() => Loading.current == null));
        GameConfig.sceneStepTest = GameConfig.SceneStepTest.NO_TEST;
        Host.RunSeconds(1.5f);
    }

    // What the hard subject's screens load from Resources, the photo and the grade among them.
    public static void Prefabs()
    {
        // "h" selects the hard subject's model prefabs, matching the "_h" icon bars below.
        ScreenScene.ModelPrefabs("h");
        foreach (string bar in new[] { "BrowIcons_h", "EyelashIcons_h", "EyeshadowIcons_h", "FacepaintIcons_h" })
            Icons(ScreenScene.Prefab(bar, true), null);
        Transform photo = ScreenScene.Prefab("PhotoPopUp", true);
        photo.gameObject.AddComponent<PhotoPopUp>().m_photo = ScreenScene.Add<RawImage>(photo, "Photo");
        var grade = ScreenScene.Prefab("GradePopup", true).gameObject.AddComponent<GradePopupController>();
        grade.preloadSprites.Add("UI/Grade/beijingban.png");
        grade.m_bg = ScreenScene.Add<Image>(grade.transform, "Bg");
        grade.m_targetImage = ScreenScene.Add<Image>(grade.transform, "Target");
        grade.m_customImage = ScreenScene.Add<RawImage>(grade.transform, "Custom");
        // Stars and tips start inactive.
        grade.m_stars = new[] { Off(grade, "Star1"), Off(grade, "Star2"), Off(grade, "Star3") };
        grade.m_tips = new[] { Off(grade, "Good"), Off(grade, "TryAgain") };
    }

    static Transform Off(Component parent, string name)
    {
        // Creates the node and deactivates it.
        Transform t = ScreenScene.Node(parent.transform, name);
        t.gameObject.SetActive(false);
        return t;
    }

    // What the capture looks through.
    public static void MainCamera()
    {
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
    }

    public static MakeupManager Makeup(bool testData)
    {
        var page = ScreenScene.Add<MakeupManager>(null, "MakeupManager");
        page.m_testStep = testData ? MakeupManager.TestStep.TestData : MakeupManager.TestStep.None;
        MakeupViewController view = page.viewController = ScreenScene.Add<MakeupViewController>(page.transform, "View");
        // The background comes back through the out parameter and the star particle as the return
        // value.
        view.m_starBlinkParticle = Page(page, view.transform, out page.m_bg);
        MakeupUIController ui = page.uiController = ScreenScene.Add<MakeupUIController>(page.transform, "UI");
        ui.m_menuList = ScreenScene.Menu(ui.transform);
        ui.m_toolBench = ScreenScene.Add<ToolBench>(ui.transform, "Bench");
        ui.m_bench = ui.m_toolBench.transform;
        // Content is the RectTransform that the second bar fills.
        ui.m_secondBar = ScreenScene.Node(ui.transform, "SecondBar", true);
        ui.secondContent = (RectTransform)ScreenScene.Node(ui.m_secondBar, "Content", true);
        // These ticks are what the zone strokes turn on: item 2 for eyeshadow and item 4 for lip.
        ScreenScene.Node(ui.transform, "MakeupBench/Items/2/FinishTick");
        ScreenScene.Node(ui.transform, "MakeupBench/Items/4/FinishTick");
        // Tools sit in a column at x = −5, one unit apart, with y running from −3 to 3.
        ui.m_browTool = Tool(ui.transform, "BrowTool", -3);
        ui.m_eyelashTool = Tool(ui.transform, "EyelashTool", -2);
        ui.m_eyeshadowTool = Tool(ui.transform, "EyeshadowTool", -1);
        ui.m_blushTool = Tool(ui.transform, "BlushTool", 0);
        ui.m_facepaintTool = Tool(ui.transform, "FacepaintTool", 1);
        ui.m_lipTool = Tool(ui.transform, "LipTool", 2);
        ui.m_lipColorfulTool = Tool(ui.transform, "LipColorfulTool", 3);
        ui.m_eyeIcons = Icons(ScreenScene.Node(ui.transform, "EyeIcons", true), ui.OnEyeClick);
        ui.m_blushIcons = Icons(ScreenScene.Node(ui.transform, "BlushIcons", true), ui.OnBlushClick);
        ui.m_lipIcons = Icons(ScreenScene.Node(ui.transform, "LipIcons", true), ui.OnLipClick);
        ui.m_lipColorfulIcons = Icons(ScreenScene.Node(ui.transform, "LipColorfulIcons", true), ui.OnLipColorfulClick);
        // The eyeshadow zone is at y = 1 and the lip zone at y = −1, both at x = 3, each wired to
        // the view's hover, start and end handlers.
        Zone(ui.m_eyeshadowTool, view.transform, "EyeShadowZone", 1, view.OnHoverEyeshadowZone, view.OnEyeshadowToolStart, view.OnEyeshadowToolEnd);
        Zone(ui.m_lipTool, view.transform, "LipZone", -1, view.OnHoverLipZone, view.OnLipToolStart, view.OnLipToolEnd);
        return page;
    }

    public static DressupManager Dressup(bool testData)
    {
        var page = ScreenScene.Add<DressupManager>(null, "DressupManager");
        page.m_testStep = testData ? DressupManager.TestStep.TestData : DressupManager.TestStep.None;
        DressupViewController view = page.viewController = ScreenScene.Add<DressupViewController>(page.transform, "View");
        view.m_starBlinkParticle = Page(page, view.transform, out page.m_bg);
        DressupUIController ui = page.uiController = ScreenScene.Add<DressupUIController>(page.transform, "UI");
        ui.m_menuList = ScreenScene.Menu(ui.transform);
        ui.m_toolBench = ScreenScene.Add<ToolBench>(ui.transform, "Bench");
        ui.m_bench = ui.m_toolBench.transform;
        ui.m_secondBar = ScreenScene.Node(ui.transform, "SecondBar", true);
        ui.secondContent = (RectTransform)ScreenScene.Node(ui.m_secondBar, "Content", true);
        // One flag for each of the five icon bars below.
        ui.m_itemFinishs = new bool[5];
        ui.m_DressupTopIcons = Icons(ScreenScene.Node(ui.transform, "TopIcons", true), ui.OnTopClick);
        ui.m_DressupHeadwearIcons = Icons(ScreenScene.Node(ui.transform, "HeadwearIcons", true), ui.OnHeadwearClick);
        ui.m_DressupEarringsIcons = Icons(ScreenScene.Node(ui.transform, "EarringsIcons", true), ui.OnEarringsClick);
        ui.m_DressupGlassesIcons = Icons(ScreenScene.Node(ui.transform, "GlassesIcons", true), ui.OnGlassesClick);
        ui.m_DressupNecklaceIcoHeadwear = Icons(ScreenScene.Node(ui.transform, "NecklaceIcons", true), ui.OnNecklaceClick);
        return page;
    }

    // The page's particles and the view's background; gives the view's star particle.
    static ParticleSystem Page(GamePageManager page, Transform view, out Transform bg)
    {
        ScreenScene.Particles(page);
        bg = ScreenScene.Node(view, "Bg");
        return ScreenScene.Add<ParticleSystem>(view, "StarBlink");
    }

    static Transform Tool(Transform ui, string name, float y)
    {
        // Each tool gets Target, Image and FinishTick children.
        var tool = ScreenScene.Tool<MakeupTool>(ui, name, new Vector3(-5, y, 0));
        foreach (string part in new[] { "Target", "Image", "FinishTick" }) ScreenScene.Node(tool.transform, part);
        return tool.transform;
    }

    // The zone a stroke follows: its collider under the tool, four points to pass.
    static void Zone(Transform toolTf, Transform view, string name, float y, UnityAction<CollisionTriggerTool> hover,
        UnityAction<CollisionTriggerTool> start, UnityAction<CollisionTriggerTool> end)
    {
        var zone = ScreenScene.Add<BoxCollider2D>(view, name);
        // Points p0 to p3 go top-left, top-right, bottom-left, bottom-right, 0.3 units from the
        // zone's centre; the stroke has to pass them in that order.
        zone.transform.localPosition = new Vector3(3, y, 0);
        for (int i = 0; i < 4; i++)
            ScreenScene.Node(zone.transform, "p" + i).localPosition = new Vector3(i % 2 == 0 ? -0.3f : 0.3f, i < 2 ? 0.3f : -0.3f, 0);
        var tool = toolTf.GetComponent<MakeupTool>();
        // The zone's collider is the tool's only target.
        tool.colliders = new Collider2D[] { zone };
        tool.onHoverEvent.AddListener(hover);
        tool.onStartEvent.AddListener(start);
        tool.onEndEvent.AddListener(end);
    }

    // A bar of icons "-1" to "2", each calling click with itself as the scene wires it.
    static RectTransform Icons(Transform bar, Action<Transform> click)
    {
        // The icon variable is declared inside the loop, so each listener passes its own icon and
        // not the last one.
        for (int i = -1; i < 3; i++)
        {
            var icon = ScreenScene.Add<ToolIconButton>(bar, i.ToString());
            if (click != null) icon.onClickEvent.AddListener(() => click(icon.transform));
        }
        return (RectTransform)bar;
    }

    public static void Click(Transform icon)
    {
        // After the click, two frames let the handler and what it starts take effect.
        icon.GetComponent<ToolIconButton>().OnPointerClick(new PointerEventData(null));
        Host.RunFrames(2);
    }

    public static void Drag(Transform tool, Vector3 to)
    {
        ScreenScene.Drag(tool.GetComponent<CollisionTriggerTool>(), to);
    }

    public static RenderTexturePainter Canvas(string name)
    {
        // Finds by exact name among all active painters, and returns null if none matches.
        return Array.Find(Object.FindObjectsOfType<RenderTexturePainter>(), p => p.name == name);
    }

    public static SpriteRenderer Part(string name)
    {
        // Finds the first active SpriteRenderer with that name, or null if none matches.
        return Array.Find(Object.FindObjectsOfType<SpriteRenderer>(), p => p.name == name);
    }
}
