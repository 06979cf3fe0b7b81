/*
 * Builds the Hair scene by hand, loads it through Loading and drives the four hair tools with Drag
 * as a pointer would. OpenHair sets GameState's subject, character, initial and custom indices,
 * level and target before the load, registers the popups the tools open, and keeps
 * HairManager.Instance and the tools' CollisionTriggerTool components in fields. Every test calls
 * it first. Results are read back from GameState's custom indices and from the hair sprites'
 * texture names, reached through "->" paths under the view. The last test follows the model handed
 * on to Makeup through GameManager.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static ScreenScene;

/// <summary>
/// The hair screen: the scene is built as the Hair scene holds it, its tools wired as the
/// scene wires them, and the tools dragged as a player drags them.
/// </summary>
public class HairTests : GameTest
{
    /// <summary>
    /// Filled by OpenHair and read by every test and helper.
    /// </summary>
    HairManager m;
    CollisionTriggerTool scissors, straightener, curler, colorTool;

    // Hard subject, character 1: both sides style 2, type 2, colour 1.
    void OpenHair()
    {
        GameState s = GameState.Instance;
        s.SetSubject(GameState.Subject.Hard);
        s.SetCharater(GameState.Charater.Charater1);
        s.SetMatchInitIndexs(GameState.Charater.Charater1);
        // The custom indices start as character 1's own, so the design begins with her hair
        // unchanged.
        s.SetMatchCustomIndexsSameToInitIndexs();
        s.SetLevel(GameState.Level.Level1);
        s.SetTargetIndexs(GameState.Level.Level1);
        // A static flag, so it is set explicitly before each load.
        HairManager.isMakeupEnter = false;

        ModelPrefabs("h");
        Prefab("HairDecorationIcons_h", true);
        Transform p = Prefab("HairStylePopup", true);
        HairStylePopupController style = p.gameObject.AddComponent<HairStylePopupController>();
        style.m_scrollContent = (RectTransform)Node(p, "Content", true);
        style.m_scrollItems = (RectTransform)Node(p, "Content/Items", true);
        // 18 style items, each with a MapTouchLock and a child Image. Cut(false, 18) uses the last
        // one.
        style.m_images = new UnityEngine.UI.Image[18];
        for (int i = 0; i < 18; i++)
        {
            Add<MapTouchLock>(style.m_scrollItems, "item" + i);
            style.m_images[i] = Add<UnityEngine.UI.Image>(style.m_scrollItems, "item" + i + "/Image");
        }
        p = Prefab("HairColorPopup", true);
        HairColorPopupController color = p.gameObject.AddComponent<HairColorPopupController>();
        color.m_scrollContent = (RectTransform)Node(p, "Content", true);
        color.m_scrollItems = (RectTransform)Node(p, "Content/Items", true);

        Host.RegisterScene("Hair", BuildHairScene);
        // Zero delay: the loading goes as soon as the page is ready.
        Loading.Create("Hair", 0);
        Assert.True(Host.RunUntil(() => Loading.current == null));
        // the model slides in
        Host.RunSeconds(1.5f);
        m = HairManager.Instance;
        scissors = m.uiController.m_scissorTool.GetComponent<CollisionTriggerTool>();
        straightener = m.uiController.m_straightenTool.GetComponent<CollisionTriggerTool>();
        curler = m.uiController.m_curlerTool.GetComponent<CollisionTriggerTool>();
        colorTool = m.uiController.m_colorTool.GetComponent<CollisionTriggerTool>();
    }

    // The Hair scene; its prefabs are ModelPrefabs' and "HairDecorationIcons_" of the subject.
    internal static void BuildHairScene()
    {
        // The UI root, tagged "Canvas"; the UI controller is built under it.
        Transform canvas = Node(null, "Canvas", true);
        canvas.gameObject.tag = "Canvas";
        canvas.gameObject.AddComponent<Canvas>();
        HairManager m = Add<HairManager>(null, "HairManager");
        Particles(m);
        HairViewController v = m.viewController = Add<HairViewController>(m.transform, "View");
        m.m_bg = Node(v.transform, "Bg");
        v.m_decoration_left_mat = new Material((Shader)null);
        v.m_decoration_right_mat = new Material((Shader)null);
        v.m_front_decoration_right_mat = new Material((Shader)null);
        v.m_starBlinkParticle = Add<ParticleSystem>(v.transform, "StarBlink");
        v.m_straightenToolAnim = Node(v.transform, "StraightenerAnim");
        v.m_straightenToolAnimPos = Node(v.transform, "StraightenerPos");
        v.m_curlerToolAnimPos = Node(v.transform, "CurlerPos");
        v.m_colorToolAnimPos = Node(v.transform, "ColorPos");
        // Each of the three tool-animation anchors gets left, right and front paths of two points.
        // p1 is at y 1 and p2 at y -1; x is -1 for left and 1 for right and front.
        foreach (Transform pos in new[] { v.m_straightenToolAnimPos, v.m_curlerToolAnimPos, v.m_colorToolAnimPos })
        {
            foreach (string side in new[] { "left", "right", "front" })
            {
                Node(pos, side + "/p1").position = new Vector3(side == "left" ? -1 : 1, 1, 0);
                Node(pos, side + "/p2").position = new Vector3(side == "left" ? -1 : 1, -1, 0);
            }
        }

        HairUIController ui = m.uiController = Add<HairUIController>(canvas, "UI");
        ui.m_menuList = Menu(ui.transform);
        ui.m_bench = Node(ui.transform, "Bench", true);
        ui.m_toolBench = ui.m_bench.gameObject.AddComponent<ToolBench>();
        ui.m_secondBar = Node(ui.transform, "SecondBar", true);
        ui.secondContent = (RectTransform)Node(ui.m_secondBar, "Content", true);
        ui.m_hairFrontIcons = (RectTransform)Node(ui.transform, "FrontIcons", true);
        ui.m_hairFrontColorfulIcons = (RectTransform)Node(ui.transform, "FrontColorfulIcons", true);
        // One finish flag for each of five items.
        ui.m_itemFinishs = new bool[5];
        m.m_pageBenchBg = Node(ui.transform, "PageBenchBg", true);
        m.m_sidebarBg = Node(ui.transform, "SidebarBg", true);

        // The tools on the bench, wired to the view as the scene wires them.
        var scissors = Tool<CollisionTriggerTool>(ui.m_bench, "Scissors", new Vector3(-3, -4, 0));
        scissors.gameObject.AddComponent<Animator>();
        scissors.onHoverEvent.AddListener(v.OnHairStyleToolHover);
        scissors.onEndEvent.AddListener(v.OnHairStyleToolEnd);
        var straightener = Tool<CollisionTriggerTool>(ui.m_bench, "Straightener", new Vector3(-1, -4, 0));
        straightener.onStartEvent.AddListener(t => v.OnStraightenToolStart());
        straightener.onHoverEvent.AddListener(v.OnStraightenToolHover);
        straightener.onEndEvent.AddListener(v.OnStraightenToolEnd);
        var curler = Tool<CollisionTriggerTool>(ui.m_bench, "Curler", new Vector3(1, -4, 0));
        curler.onStartEvent.AddListener(t => v.OnCurlerToolStart());
        curler.onHoverEvent.AddListener(v.OnCurlerToolHover);
        curler.onEndEvent.AddListener(v.OnCurlerToolEnd);
        var colorTool = Tool<CollisionTriggerTool>(ui.m_bench, "Color", new Vector3(3, -4, 0));
        colorTool.onHoverEvent.AddListener(v.OnHairColorToolHover);
        colorTool.onEndEvent.AddListener(v.OnHairColorToolEnd);
        ui.m_scissorTool = scissors.transform;
        ui.m_straightenTool = straightener.transform;
        ui.m_curlerTool = curler.transform;
        ui.m_colorTool = colorTool.transform;
    }

    Transform Model(string path)
    {
        // findChild walks the "->" separated path under the view, down to the model content nested
        // in Dressup, Makeup and HairModel.
        return TransformKit.findChild(m.viewController.transform, "Dressup->Makeup->HairModel->Content->" + path);
    }

    SpriteRenderer Hair(bool left)
    {
        return Model(left ? "Hairs->Hair->Left" : "Hairs->Hair->Right").GetComponent<SpriteRenderer>();
    }

    // Drags the tool onto a side's collider and lets its work run to the end.
    void UseOn(CollisionTriggerTool tool, string collider, float seconds = 6)
    {
        // Drops the tool at the collider's world position, then waits 6 s by default for the
        // tool's work to finish.
        Drag(tool, Model("Hairs->" + collider).position);
        Host.RunSeconds(seconds);
    }

    // The scissors onto a side, then the style popup's item.
    void Cut(bool left, int item)
    {
        Drag(scissors, Model(left ? "Hairs->leftCollider" : "Hairs->rightCollider").position);
        // Five frames let the style popup open before its item is clicked; 7 s let the cut finish.
        Host.RunFrames(5);
        HairStylePopupController.Instance.OnItemClick(item);
        Host.RunSeconds(7);
    }

    int Custom(GameState.MatchType type)
    {
        return GameState.Instance.GetMatchCustomIndex(type);
    }

    [Fact]
    public void ScissorsAndStylePopupCutTheLeftSide()
    {
        OpenHair();
        Vector3 bench = scissors.transform.position;

        Drag(scissors, Model("Hairs->leftCollider").position);
        Host.RunFrames(5);
        HairStylePopupController popup = HairStylePopupController.Instance;
        // The popup opens for the left side. The scissors stay on the collider with their drag
        // disabled while the popup waits.
        Assert.True(popup && popup.m_left);
        Assert.Equal("leftCollider", scissors.currentCollider.name);
        Assert.False(scissors.drager.enabled);

        popup.OnItemClick(8);
        Host.RunSeconds(7);

        // Item 8 gives style 3, type 2, subject 1. Only the left sprite changes, to h3x_2: in
        // these names the digit after h is the style, x marks left and y right, and the last digit
        // is the type.
        Assert.Equal(3, Custom(GameState.MatchType.Hair_left_style));
        Assert.Equal(2, Custom(GameState.MatchType.Hair_left_type));
        Assert.Equal(1, Custom(GameState.MatchType.Hair_left_subject));
        Assert.Equal("h3x_2", Hair(true).sprite.texture.name);
        Assert.Equal("h2y_2", Hair(false).sprite.texture.name);
        // The cut keeps colour 1.
        Assert.Equal(ConfigGameColor.Instance.GetHairColor(1), Hair(true).color);
        // the scissors are back on the bench, free again, with no block layer left
        Assert.True(scissors.drager.enabled);
        Assert.Equal(bench, scissors.transform.position);
        Assert.Null(Object.FindObjectOfType<BlockLayer>());
        Assert.False(Model("Hairs->Hair->Left->Arrow").gameObject.activeSelf);

        // the last item: the last style and type
        Cut(false, 18);
        Assert.Equal("h6y_3", Hair(false).sprite.texture.name);
    }

    [Fact]
    public void ScissorsLetGoBesideTheHairGoBackToTheBench()
    {
        OpenHair();
        Vector3 bench = scissors.transform.position;
        // A point off both colliders.
        Drag(scissors, new Vector3(0, -2, 0));
        Host.RunSeconds(0.5f);
        Assert.Equal(bench, scissors.transform.position);
        Assert.Null(scissors.currentCollider);

        // grabbed again on its way home, it follows the pointer, and let go it still ends on the bench
        Drag(scissors, new Vector3(0, -2, 0));
        // 0.1 s into its return, the tool is grabbed again.
        Host.RunSeconds(0.1f);
        scissors.drager.OnBeginDrag(At(scissors.transform.position));
        scissors.drager.OnDrag(At(new Vector3(0, -2, 0)));
        Host.RunSeconds(0.1f);
        Assert.Equal(new Vector3(0, -2, 0), scissors.transform.position);
        scissors.drager.OnEndDrag(At(new Vector3(0, -2, 0)));
        Host.RunSeconds(0.5f);
        Assert.Equal(bench, scissors.transform.position);
    }

    [Fact]
    public void StraightenerAndCurlerStepTheTypeWithinOneToThree()
    {
        OpenHair();
        // starts at type 2; straighten down to 1 and no lower, curl up to 3 and no higher
        var steps = new[] { (straightener, 1), (straightener, 1), (curler, 2), (curler, 3), (curler, 3), (straightener, 2) };
        foreach (var (tool, type) in steps)
        {
            Drag(tool, Model("Hairs->leftCollider").position);
            Host.RunSeconds(1);
            // One second in, a block layer is up.
            Assert.True(Object.FindObjectOfType<BlockLayer>());   // no input while it works
            Host.RunSeconds(5);
            Assert.Equal(type, Custom(GameState.MatchType.Hair_left_type));
            Assert.Equal("h2x_" + type, Hair(true).sprite.texture.name);
            Assert.True(tool.gameObject.activeSelf && tool.drager.enabled);
        }
        // The right side keeps its starting type 2.
        Assert.Equal(2, Custom(GameState.MatchType.Hair_right_type));
        Assert.Null(Object.FindObjectOfType<BlockLayer>());
    }

    [Fact]
    public void MulticolourSwitchesToThePaintedSprites()
    {
        // Writes painted and white images for h2y_2, the right side's current style and type,
        // under the hard subject's hair folder.
        string dir = Path.Combine(Application.streamingAssetsPath, "Hair/Hair/hard");
        string painted = PngFile(dir + "/color/right/h2y_2.png", Color.red);
        string white = PngFile(dir + "/white/right/h2y_2.png", Color.white);
        try
        {
            OpenHair();
            UseOn(colorTool, "rightCollider", 0.1f);
            // The item named "0" picks multicolour. The right index becomes colorfulIndex, the
            // sprite comes from the colour folder (red), and the tint turns white.
            HairColorPopupController.Instance.OnItemClick(new GameObject("0").transform);
            Host.RunSeconds(6);
            Assert.Equal(GameState.colorfulIndex, Custom(GameState.MatchType.Hair_right_color));
            Assert.Equal(Color.red, Hair(false).sprite.texture.GetPixel(0, 0));
            Assert.Equal(Color.white, Hair(false).color);

            UseOn(colorTool, "rightCollider", 0.1f);
            // Item "5" brings back the white sprite, tinted with hair colour 5. The left side
            // keeps colour 1.
            HairColorPopupController.Instance.OnItemClick(new GameObject("5").transform);
            Host.RunSeconds(6);
            Assert.Equal(5, Custom(GameState.MatchType.Hair_right_color));
            Assert.Equal(Color.white, Hair(false).sprite.texture.GetPixel(0, 0));
            Assert.Equal(ConfigGameColor.Instance.GetHairColor(5), Hair(false).color);
            Assert.Equal(1, Custom(GameState.MatchType.Hair_left_color));
        }
        finally
        {
            // The written images are deleted even when an assertion fails, so they do not stay in
            // the streaming assets.
            File.Delete(painted);
            File.Delete(white);
        }
    }

    static string PngFile(string path, Color c)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        Texture2D t = new Texture2D(2, 2);
        // All four pixels share one colour, so GetPixel(0, 0) reads that colour back.
        t.SetPixels(new[] { c, c, c, c });
        t.Apply();
        File.WriteAllBytes(path, t.EncodeToPNG());
        return path;
    }

    [Fact]
    public void NextSavesTheModelAndMakeupGetsIt()
    {
        OpenHair();
        Cut(true, 8);
        m.uiController.OnNextBtnClick();
        // Waits for both the Makeup scene and the end of its loading.
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Makeup" && Loading.current == null));

        GameObject saved = GameManager.Instance.savedModel;
        // The saved model is the inactive Dressup object, carrying the left cut h3x_2.
        Assert.True(saved != null && saved.name == "Dressup" && !saved.activeSelf);
        SpriteRenderer left = TransformKit.findChild(saved.transform, "Hairs->Hair->Left").GetComponent<SpriteRenderer>();
        Assert.Equal("h3x_2", left.sprite.texture.name);
        Assert.True(GameManager.Instance.savedSubjectBg != null);
        Assert.Equal(3, Custom(GameState.MatchType.Hair_left_style));
    }
}
