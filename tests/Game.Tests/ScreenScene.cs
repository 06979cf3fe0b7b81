using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// What the hair, makeup and dress-up scenes and prefabs hold, made in code for the tests: paths of
/// named objects, the prefabs the managers load, the menu, and a player's drag of a tool.
/// </summary>
public static class ScreenScene
{
    // Finds or makes each "/"-separated name below the last one; returns the last. ui: RectTransforms.
    public static Transform Node(Transform root, string path, bool ui = false)
    {
        foreach (string name in path.Split('/'))
        {
            Transform t = root ? root.Find(name) : null;
            if (t == null)
            {
                t = (ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name)).transform;
                t.SetParent(root, false);
            }
            root = t;
        }
        return root;
    }

    public static T Add<T>(Transform root, string path) where T : Component
    {
        return Node(root, path).gameObject.AddComponent<T>();
    }

    // A Resources asset; what is built under it afterwards stays out of the scene.
    public static Transform Prefab(string name, bool ui = false)
    {
        Transform t = Node(null, name, ui);
        Host.AddAsset(name, t.gameObject);
        return t;
    }

    public static PointerEventData At(Vector3 p)
    {
        return new PointerEventData(null) { position = p };
    }

    // A player's drag of the tool from where it is to `to`, in steps, a frame each.
    public static void Drag(CollisionTriggerTool tool, Vector3 to, int steps = 6)
    {
        UGUIDrag d = tool.drager;
        Vector3 from = d.dragTarget.position;
        d.OnBeginDrag(At(from));
        for (int i = 1; i <= steps; i++)
        {
            d.OnDrag(At(Vector3.Lerp(from, to, (float)i / steps)));
            Host.Frame();
        }
        d.OnEndDrag(At(to));
    }

    // A bench tool: an Image the player grabs, the tool T and its drag.
    public static T Tool<T>(Transform parent, string name, Vector3 pos) where T : CollisionTriggerTool
    {
        GameObject go = Node(parent, name).gameObject;
        go.AddComponent<Image>();
        go.transform.position = pos;
        T tool = go.AddComponent<T>();
        tool.drager = go.AddComponent<UGUIDrag>();
        return tool;
    }

    // The in-game menu with all its buttons; the audio one is a Toggle.
    public static MenuListController Menu(Transform parent)
    {
        Transform m = Node(parent, "MenuList", true);
        MenuListController menu = m.gameObject.AddComponent<MenuListController>();
        foreach (var f in typeof(MenuListController).GetFields())
        {
            if (f.FieldType == typeof(Image))
            {
                f.SetValue(menu, Add<Image>(m, f.Name));
            }
        }
        menu.m_btnAudio.gameObject.AddComponent<Toggle>();
        return menu;
    }

    public static void Particles(GamePageManager page)
    {
        page.levelfinishParticle = Add<ParticleSystem>(page.transform, "levelfinish");
        page.quanpingParticle = Add<ParticleSystem>(page.transform, "quanping");
        page.quanpingsmallParticle = Add<ParticleSystem>(page.transform, "quanpingsmall");
        page.togetherParticle = Add<ParticleSystem>(page.transform, "together");
    }

    static void Collider(Transform root, string path, Vector3 localPos)
    {
        BoxCollider2D c = Add<BoxCollider2D>(root, path);
        c.transform.localPosition = localPos;
        Node(c.transform, "Arrow").gameObject.SetActive(false);
    }

    /// <summary>
    /// The prefabs the hair, makeup and dress-up managers load for a subject: the model "Dressup"
    /// (hair sides at x -1 and 1, bangs at y 1), the four skins, the subject backgrounds, the block layer
    /// and the shop.
    /// </summary>
    public static void ModelPrefabs(string subjectChar)
    {
        Transform d = Prefab("Dressup");
        Transform hairs = Node(d, "Makeup/HairModel/Content/Hairs");
        for (int i = 0; i < 2; i++)
        {
            float x = i == 0 ? -1 : 1;
            Transform side = Node(hairs, "Hair/" + (i == 0 ? "Left" : "Right"));
            side.gameObject.AddComponent<SpriteRenderer>();
            side.gameObject.AddComponent<iTweenPath>().nodes.AddRange(new[] { new Vector3(x, 1, 0), new Vector3(x * 1.3f, 0, 0), new Vector3(x, -1, 0) });
            Node(side, "Arrow").gameObject.SetActive(false);
            Collider(hairs, "Hair/collider/" + (i == 0 ? "leftCollider" : "rightCollider"), new Vector3(x, 0, 0));
        }
        Add<SpriteRenderer>(hairs, "HairFront/Front");
        Collider(hairs, "HairFront/frontCollider", new Vector3(0, 1, 0));
        Add<SpriteRenderer>(hairs, "Decoration/Mask_l/left");
        Add<SpriteRenderer>(hairs, "Decoration/Mask_r/right");
        Add<SpriteRenderer>(hairs, "FrontDecoration/Mask/front");
        foreach (string zone in new[] { "Makeup/HairModel/SaveImageZone", "Makeup/SaveImageZone", "SaveImageZone" })
        {
            Node(d, zone + "/p1").localPosition = new Vector3(-1.5f, 2, 0);
            Node(d, zone + "/p2").localPosition = new Vector3(1.5f, -2, 0);
        }
        foreach (string canvas in new[] { "EyeShadowPaintCanvas", "BlushPaintCanvas", "FacePaintCanvas", "lipPaintCanvas" })
        {
            Add<RenderTexturePainter>(d, "Makeup/MakeupEx/" + canvas);
        }
        Node(d, "DressupEx/Model");
        foreach (string item in new[] { "headwear", "earrings", "glasses", "necklace" })
        {
            Add<SpriteRenderer>(d, "DressupEx/" + item);
        }

        for (int c = 1; c <= 4; c++)
        {
            Transform skin = Prefab("ModelSkin_" + c);
            Add<SpriteRenderer>(skin, "body");
            Add<SpriteRenderer>(skin, "dressup/Top");
            Add<SpriteRenderer>(skin, "eye/eye");
            Add<RenderTexturePainter>(skin, "makeup/EyeBrowPaintCanvas");
            Add<RenderTexturePainter>(skin, "makeup/EyeLashPaintCanvas");
        }
        Prefab("Subject_bg_" + subjectChar).gameObject.AddComponent<SpriteRenderer>();
        Prefab("SubjectPageBenchBg_" + subjectChar, true);
        Prefab("SubjectSidebarBg_" + subjectChar, true);
        Prefab("SubjectPopupBg_" + subjectChar, true);
        Prefab("BlockLayer2").gameObject.AddComponent<BlockLayer>();
        Prefab("IapPopup", true).gameObject.AddComponent<IapPopup>();
    }
}
