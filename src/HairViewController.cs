/*
 * Runs the hair-styling screen for a dress-up model. Init binds scene objects and gives the hair
 * colliders to four drag tools: scissor, straightener, curler and dye. Each tool's hover callback
 * animates the tool, records the new style, type or color in GameState, and loads a matching hair
 * sprite. Sprite paths are built from the recorded subject, style, type and color. The colorful
 * index picks a "color" asset tinted white; any other index picks a "white" asset tinted through
 * ConfigGameColor. Each tool animation shows BlockLayer first and removes it when it finishes.
 * Save clones the model so InitDressupModel can restore it on a later entry.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HairViewController : BaseView
{
    #region UIBinding

    /// <summary>
    /// Background sprite behind the model. InitHair sets its sprite, and _DelaySave clones it into
    /// GameManager.savedSubjectBg.
    /// </summary>
    private Transform m_subjectBg;
    /// <summary>
    /// Root "Dressup" object. Init parks it at local x = -8, StartGameAnim slides it in, and
    /// _DelaySave clones the whole tree.
    /// </summary>
    private Transform m_dressupModel;
    private Transform m_model;
    private Transform m_body;
    private SpriteRenderer m_topSR;

    /// <summary>
    /// Side hair renderers that the scissor, straightener, curler and dye tools replace. After each
    /// swap the new texture is also written to the matching decoration material's _MaskTex.
    /// </summary>
    private SpriteRenderer m_leftHairSR;
    private SpriteRenderer m_rightHairSR;
    /// <summary>
    /// Scissor paths read from the iTweenPath on each hair renderer. Their nodes become the DOPath
    /// waypoints in OnHairStyleToolCutAnim.
    /// </summary>
    private iTweenPath m_scissor_leftPath;
    private iTweenPath m_scissor_rightPath;

    /// <summary>
    /// Bang renderer. It is disabled when icon "0" is picked and re-enabled when a new bang sprite
    /// finishes loading.
    /// </summary>
    private SpriteRenderer m_frontHairSR;
    /// <summary>
    /// Bang collider. Its active state doubles as the "a bang is chosen" flag: OnDecorationClick
    /// hides the front decoration while it is inactive, and InitHair starts it inactive.
    /// </summary>
    private Transform m_frontCollider;

    [Header("装饰")]
    private Transform m_decoration;
    /// <summary>
    /// Decoration materials assigned in the inspector. Each receives the current hair or bang
    /// texture as _MaskTex whenever that sprite changes.
    /// </summary>
    public Material m_decoration_left_mat;
    public Material m_decoration_right_mat;
    public Material m_front_decoration_right_mat;
    private SpriteRenderer m_decoration_left;
    private SpriteRenderer m_decoration_right;
    private Transform m_frontDecoration;
    private SpriteRenderer m_decoration_front;
    #endregion

    //发色
    private Color m_defaultHairColor = new Color32(255, 201, 26, 255);

    //当前的发式
    //当前的发型索引，从1开始，每组发型的编号是连续的，后面的发色是配合这个编号用的，
    //这个值取值范围是【1-18】
    private int m_leftHairStyleIndex = 1;
    private int m_rightHairStyleIndex = 1;

    //当前的发色
    private int m_leftHairColorIndex;
    private int m_rightHairColorIndex;

    private int m_frontHairColorIndex;
    private int m_frontHairStyleIndex;

    private int m_changeHairColorColliderIndex;
    /// <summary>
    /// Star effect that ShowHairFinishParticle moves onto a finished hair piece and plays.
    /// </summary>
    public ParticleSystem m_starBlinkParticle;
    public Transform m_straightenToolAnim;
    /// <summary>
    /// Anchor parents for the tool animations. Each has "left" and "right" children (the color
    /// anchor also has "front"), and each child holds "p1" and "p2" markers the tool moves between.
    /// </summary>
    public Transform m_straightenToolAnimPos;
    public Transform m_curlerToolAnimPos;
    public Transform m_colorToolAnimPos;

    private FingerTipController m_finger;
    /// <summary>
    /// Order matters here. A saved model is reparented under this transform before BindingObjs
    /// searches that transform for "Dressup", which is the name _DelaySave gives the clone.
    /// InitHair runs only on a fresh entry; a restored clone already carries its sprites and
    /// colors.
    /// </summary>
    public void Init()
    {
        if (HairManager.isMakeupEnter)
        {
            InitDressupModel();
        }
        BindingObjs();
        // Parks the model off to the left at x = -8, so StartGameAnim can tween it to x = 0.
        TransformKit.SetLocalPosX(m_dressupModel, -8);

        if (!HairManager.isMakeupEnter)
        {
            InitHair();
        }
    }

    /// <summary>
    /// Resolves every cached reference by "-&gt;"-separated child paths through
    /// TransformKit.findChild. It then gives each drag tool the colliders it may hover and the
    /// arrow tips to show, so it must run before any tool callback below.
    /// </summary>
    private void BindingObjs()
    {
        m_body = TransformKit.findChild(transform, "Dressup->Makeup->HairModel->Content->ModelSkin->body");

        m_subjectBg = TransformKit.findChild(transform, "Bg->Subject_bg");
        m_dressupModel = TransformKit.findChild(transform, "Dressup");
        m_model = TransformKit.findChild(m_dressupModel, "Makeup->HairModel");
        m_topSR = TransformKit.findChild(m_model, "Content->ModelSkin->dressup->Top").GetComponent<SpriteRenderer>();

        m_leftHairSR = TransformKit.findChild(m_model, "Content->Hairs->Hair->Left").GetComponent<SpriteRenderer>();
        m_rightHairSR = TransformKit.findChild(m_model, "Content->Hairs->Hair->Right").GetComponent<SpriteRenderer>();
        m_scissor_leftPath = m_leftHairSR.GetComponent<iTweenPath>();
        m_scissor_rightPath = m_rightHairSR.GetComponent<iTweenPath>();

        m_frontHairSR = TransformKit.findChild(m_model, "Content->Hairs->HairFront->Front").GetComponent<SpriteRenderer>();
        m_frontCollider = TransformKit.findChild(m_model, "Content->Hairs->HairFront->frontCollider");

        m_decoration = TransformKit.findChild(m_model, "Content->Hairs->Decoration");
        m_frontDecoration = TransformKit.findChild(m_model, "Content->Hairs->FrontDecoration");
        m_decoration_left = TransformKit.findChild(m_decoration, "Mask_l->left").GetComponent<SpriteRenderer>();
        m_decoration_right = TransformKit.findChild(m_decoration, "Mask_r->right").GetComponent<SpriteRenderer>();
        m_decoration_front = TransformKit.findChild(m_model, "Content->Hairs->FrontDecoration->Mask->front").GetComponent<SpriteRenderer>();

        #region 碰撞器
        // The scissor, straightener and curler tools share the left and right side colliders. Only
        // the dye tool also gets the bang collider, which is why OnHairColorToolHover alone checks
        // for "frontCollider". Each draggingTips array is built in the same order as its colliders
        // array.
        Transform collidersParent = TransformKit.findChild(m_model, "Content->Hairs->Hair->collider");
        Collider2D leftCollider = TransformKit.findChild(collidersParent, "leftCollider").GetComponent<Collider2D>();
        Collider2D rightCollider = TransformKit.findChild(collidersParent, "rightCollider").GetComponent<Collider2D>();
        Collider2D frontCollider = m_frontCollider.GetComponent<Collider2D>();

        Transform leftDragTip = TransformKit.findChild(m_model, "Content->Hairs->Hair->Left->Arrow");
        Transform rightDragTip = TransformKit.findChild(m_model, "Content->Hairs->Hair->Right->Arrow");
        Transform frontDragTip = TransformKit.findChild(m_frontCollider, "Arrow");

        CollisionTriggerTool scissorTool = HairManager.Instance.uiController.m_scissorTool.GetComponent<CollisionTriggerTool>();
        scissorTool.colliders = new Collider2D[] { leftCollider, rightCollider };
        scissorTool.draggingTips = new Transform[] { leftDragTip, rightDragTip };

        CollisionTriggerTool straightenTool = HairManager.Instance.uiController.m_straightenTool.GetComponent<CollisionTriggerTool>();
        straightenTool.colliders = new Collider2D[] { leftCollider, rightCollider };
        straightenTool.draggingTips = new Transform[] { leftDragTip, rightDragTip };

        CollisionTriggerTool curlerTool = HairManager.Instance.uiController.m_curlerTool.GetComponent<CollisionTriggerTool>();
        curlerTool.colliders = new Collider2D[] { leftCollider, rightCollider };
        curlerTool.draggingTips = new Transform[] { leftDragTip, rightDragTip };

        CollisionTriggerTool colorTool = HairManager.Instance.uiController.m_colorTool.GetComponent<CollisionTriggerTool>();
        colorTool.colliders = new Collider2D[] { leftCollider, rightCollider, frontCollider };
        colorTool.draggingTips = new Transform[] { leftDragTip, rightDragTip, frontDragTip };
        #endregion
    }

    /// <summary>
    /// Restores the clones made by _DelaySave. They were deactivated and parked at x = 3000, so
    /// scale and local position are reset before reactivating them under this view and under "Bg".
    /// </summary>
    private void InitDressupModel()
    {
        if (GameManager.Instance.savedModel != null)
        {
            var model = GameManager.Instance.savedModel;
            model.transform.parent = transform;
            model.transform.localScale = Vector3.one;
            model.transform.localPosition = Vector3.zero;
            model.SetActive(true);
        }

        if (GameManager.Instance.savedSubjectBg != null)
        {
            var subjectBg = GameManager.Instance.savedSubjectBg;
            subjectBg.transform.parent = TransformKit.findChild(transform, "Bg");
            subjectBg.transform.localScale = Vector3.one;
            subjectBg.transform.localPosition = Vector3.zero;
            subjectBg.SetActive(true);
        }
    }

    /// <summary>
    /// Fresh-entry setup. Sprites come from BasePageManager.loadedSprite, keyed by HairManager's
    /// preload paths. The bang stays off because its collider is deactivated, and both decoration
    /// materials get the starting hair textures as masks.
    /// </summary>
    private void InitHair()
    {
        m_leftHairSR.sprite = BasePageManager.loadedSprite[HairManager.Instance.m_preloadPath_hair_left];
        m_rightHairSR.sprite = BasePageManager.loadedSprite[HairManager.Instance.m_preloadPath_hair_right];
        // One starting color index, read under Hair_left_color, tints both the left and the right
        // side.
        int correctColor = GameState.Instance.GetMatchInitIndex(GameState.MatchType.Hair_left_color);
        m_leftHairSR.color = ConfigGameColor.Instance.GetHairColor(correctColor);
        m_rightHairSR.color = ConfigGameColor.Instance.GetHairColor(correctColor);
        m_frontCollider.gameObject.SetActive(false);
        m_decoration_left_mat.SetTexture("_MaskTex", m_leftHairSR.sprite.texture);
        m_decoration_right_mat.SetTexture("_MaskTex", m_rightHairSR.sprite.texture);
        m_topSR.sprite = BasePageManager.loadedSprite[HairManager.Instance.m_preloadPath_top];
        m_subjectBg.GetComponent<SpriteRenderer>().sprite = BasePageManager.loadedSprite[HairManager.Instance.m_preloadPath_subjectBg];

        m_body.GetComponent<SpriteRenderer>().sprite = BasePageManager.loadedSprite[HairManager.Instance.m_preloadPath_model];
    }

    /// <summary>
    /// Public entry for the slide-in. It starts a coroutine, so the view's GameObject must be
    /// active when this is called.
    /// </summary>
    public void StartEnterAnim()
    {
        StartCoroutine(StartGameAnim());
    }

    /// <summary>
    /// Waits 0.4 s, plays the slide-in sound, then tweens the model from the x = -8 set in Init to
    /// 0 over one second with InQuad easing.
    /// </summary>
    private IEnumerator StartGameAnim()
    {
        yield return new WaitForSeconds(0.4f);

        GameAudio.Instance.PlaySlideIn(0);
        yield return m_dressupModel.transform.DOLocalMoveX(0, 1).SetEase(Ease.InQuad).WaitForCompletion();
    }

    /// <summary>
    /// Places the shared small particle effect at pos and plays it.
    /// </summary>
    private void ShowToolFinishParticle(Vector3 pos)
    {
        HairManager.Instance.quanpingsmallParticle.transform.position = pos;
        HairManager.Instance.quanpingsmallParticle.Play();
    }
    private void ShowToolFinishScreenParticle()
    {
        HairManager.Instance.quanpingParticle.Play();
    }
    /// <summary>
    /// Shared finish feedback for every hair change: the star burst at the changed piece plus the
    /// tool-complete sound.
    /// </summary>
    private void ShowHairFinishParticle(Vector3 pos)
    {
        m_starBlinkParticle.transform.position = pos;
        m_starBlinkParticle.Play();
        GameAudio.Instance.PlayToolComplete();
    }
    /// <summary>
    /// Only toggles raycastTarget on the tool's UI Image, which decides whether the icon can
    /// receive pointer input.
    /// </summary>
    void SetActiveTool(Transform tf, bool active = true, bool animate = false)
    {
        tf.GetComponent<Image>().raycastTarget = active;
    }

    #region 发型工具
    void ShowFinishParticle()
    {
    }

    //开始进入染色工作台
    void StartSpaStep()
    {
    }



    /// <summary>
    /// Scissor hover callback. A collider named "leftCollider" means the left side, and any other
    /// collider is treated as the right. Dragging is switched off until the style popup closes.
    /// </summary>
    public void OnHairStyleToolHover(CollisionTriggerTool tool)
    {
        Transform col = tool.currentCollider.GetComponent<Transform>();
        if (col)
        {
            if (col.name == "leftCollider")
            {
                OnHairStyleToolPopup(true, tool, col);
            }
            else
            {
                OnHairStyleToolPopup(false, tool, col);
            }
        }
        tool.SetDragEnable(false);
    }

    /// <summary>
    /// Opens the style popup anchored at the hovered collider. When it closes, the listener either
    /// cancels or starts the cut animation.
    /// </summary>
    void OnHairStyleToolPopup(bool left, CollisionTriggerTool tool, Transform colliderTF)
    {
        {
            //打开发型选择弹窗
            HairStylePopupController popCtrl = BasePopUp.Show<HairStylePopupController>("HairStylePopup", colliderTF);
            popCtrl.m_left = left;
            popCtrl.onCloseEvent.AddListener
            (
                () =>
                {
                    //选择不为空
                    if (popCtrl.m_selectIndex < 1 || popCtrl.m_selectIndex > 18)
                    {
                        // Any selection outside 1–18 counts as no choice: the tool gets dragging
                        // back and returns to its start. Removing the handler before adding it
                        // keeps at most one subscription however often this runs.
                        tool.SetDragEnable(true);
                        tool.drager.BackPosition();
                        tool.drager.OnTweenOverAction -= OnHairStyleToolTweenBack;
                        tool.drager.OnTweenOverAction += OnHairStyleToolTweenBack;
                        return;
                    }
                    StartCoroutine(OnHairStyleToolCutAnim(tool, popCtrl.m_left, popCtrl.m_selectIndex));
                }
            );
        }
    }

    /// <summary>
    /// Cut flow: block input, store style, type and subject for the chosen side, optionally play
    /// the scissor path, then swap in the new sprite. BlockLayer is removed only inside the load
    /// callback.
    /// </summary>
    IEnumerator OnHairStyleToolCutAnim(CollisionTriggerTool tool, bool left, int selectIndex)
    {
        // A zero-second wait still yields, so the rest of the coroutine runs on a later frame,
        // after the popup's close event returns.
        yield return new WaitForSeconds(0);
        BlockLayer.Show("BlockLayer2");

        // Splits the 1–18 popup index into six styles of three types each. For example, index 8
        // gives style (7 / 3) + 1 = 3 and type 7 % 3 + 1 = 2, and index 18 gives style 6, type 3.
        int style = (selectIndex - 1) / 3 + 1;
        int type = (selectIndex - 1) % 3 + 1;

        // The current subject is stored per side. Each side's asset folder therefore follows the
        // subject active when that side was cut, and the straighten, curl and dye steps read it
        // back from GameState.
        int subjectIndex = GameState.Instance.GetSubjectIndex();
        if (left)
        {
            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_left_style, style);
            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_left_type, type);
            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_left_subject, subjectIndex);
        }
        else
        {
            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_right_style, style);
            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_right_type, type);
            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_right_subject, subjectIndex);
        }

        Transform toolTF = tool.drager.dragTarget.transform;
        Animator toolAnimator = toolTF.GetComponent<Animator>();

        // In the NonAnim test mode the tool does not move at all, and the sprite swap below runs
        // at once.
        if (HairManager.Instance.m_testEffect != HairManager.TestEffect.NonAnim)
        {
            iTweenPath path = left ? m_scissor_leftPath : m_scissor_rightPath;
            // Copies the iTweenPath nodes into a plain array so DOTween's DOPath can follow them.
            Vector3[] waypoints = new Vector3[path.nodeCount];
            for (int i = 0; i < path.nodeCount; i++)
            {
                waypoints[i] = path.nodes[i];
            }
            // The tool first eases to the first waypoint over 1 s (InBack). It then runs the "Cut"
            // animator state and a looping scissors sound while following the full Catmull-Rom
            // path over 3.8 s. The sound is stopped by its id, and "Cut" is cleared after a 0.4 s
            // pause.
            yield return toolTF.DOMove(waypoints[0], 1f).SetEase(Ease.InBack).WaitForCompletion();

            toolAnimator.SetBool("Cut", true);
            string soundId = AudioManager.Instance.PlayMusic("Sound/scissors", 1, true);
            yield return toolTF.DOPath(waypoints, 3.8f, PathType.CatmullRom, PathMode.Full3D, 10, Color.red).SetEase(Ease.Linear).WaitForCompletion();
            if (!string.IsNullOrEmpty(soundId))
            {
                AudioManager.Instance.StopMusicByGUID(soundId);
                soundId = null;
            }
            yield return new WaitForSeconds(0.4f);
            toolAnimator.SetBool("Cut", false);
        }

        //修剪耳前发
        SpriteRenderer hairSR = left ? m_leftHairSR : m_rightHairSR;
        // Side-specific parts of the asset name: the left side uses folder "left" with suffix "x",
        // and the right side uses "right" with "y".
        string folder = left ? "left" : "right";
        string suffixVertical = left ? "x" : "y";
        string filePath = null;
        String typeStr = type.ToString();
        Material decorationMaskMat = left ? m_decoration_left_mat : m_decoration_right_mat;

        //发侧的左右限制
        int existLeftSubject = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_subject);
        int existRightSubject = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_subject);
        string subjectFile_left = GameState.Instance.GetSubjectStrByIndex(existLeftSubject);
        string subjectFile_right = GameState.Instance.GetSubjectStrByIndex(existRightSubject);

        string subjectChar_left = GameState.Instance.GetSubjectCharByIndex(existLeftSubject);
        string subjectChar_right = GameState.Instance.GetSubjectCharByIndex(existRightSubject);
        string subjectName = left ? subjectFile_left : subjectFile_right;
        string subjectChar = left ? subjectChar_left : subjectChar_right;

        //优先设置这个属性！做颜色判断使用
        Color renderColor = m_defaultHairColor;

        //获取当前发色
        int existColor = left ? GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_color) : GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_color);

        // Colorful hair uses the pre-colored asset under "color" with a white tint. Any other
        // color uses the "white" asset tinted by the color index. For example, left side, style 3,
        // type 2 in subject folder S with prefix C gives "Hair/Hair/S/color/left/C3x_2.png".
        if (GameState.colorfulIndex == existColor)
        {
            filePath = StringKit.CombineString("Hair/Hair/", subjectName, "/color/", folder, "/", subjectChar, style.ToString(), suffixVertical, "_", typeStr, ".png");
            renderColor = Color.white;
        }
        else
        {
            filePath = StringKit.CombineString("Hair/Hair/", subjectName, "/white/", folder, "/", subjectChar, style.ToString(), suffixVertical, "_", typeStr, ".png");
            renderColor = ConfigGameColor.Instance.GetHairColor(existColor);
        }

        // After the sprite is swapped, the callback's texture becomes the decoration mask. The
        // tint is applied, the tool is released and sent back, and input is unblocked.
        StartCoroutine(LoadSpriteAndReplaceFadeIn(filePath, hairSR, (obj) =>
        {
            decorationMaskMat.SetTexture("_MaskTex", obj);

            tool.SetDragEnable(true);
            tool.drager.BackPosition();
            tool.drager.OnTweenOverAction -= OnHairStyleToolTweenBack;
            tool.drager.OnTweenOverAction += OnHairStyleToolTweenBack;

            hairSR.GetComponent<SpriteRenderer>().color = renderColor;
            ShowHairFinishParticle(hairSR.transform.position);
            BlockLayer.Remove();
        }));
    }

    /// <summary>
    /// On drop, a handler is attached for the tool's return tween. The handler only removes itself,
    /// so it fires at most once per attach.
    /// </summary>
    public void OnHairStyleToolEnd(CollisionTriggerTool tool)
    {
        tool.drager.OnTweenOverAction -= OnHairStyleToolTweenBack;
        tool.drager.OnTweenOverAction += OnHairStyleToolTweenBack;
    }

    void OnHairStyleToolTweenBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnHairStyleToolTweenBack;
    }

    #endregion

    /// <summary>
    /// Plays voice-over clip 3 when the straightener is picked up.
    /// </summary>
    public void OnStraightenToolStart()
    {
        GameAudio.Instance.PlayVO(3);
    }
    /// <summary>
    /// Straightening lowers the side's type by one and clamps it at 1. For example, 3 becomes 2,
    /// and 1 stays 1. The old type is passed on because the animation chooses its asset from it.
    /// </summary>
    public void OnStraightenToolHover(CollisionTriggerTool tool)
    {
        Transform col = tool.currentCollider.GetComponent<Transform>();
        if (col)
        {
            bool left = false;
            int oldType = -1;
            if (col.name == "leftCollider")
            {
                left = true;
                oldType = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_type);
                int type = oldType;
                --type;
                if (type < 1)
                {
                    type = 1;
                }
                GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_left_type, type);
            }
            else
            {
                oldType = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_type);
                int type = oldType;
                --type;
                if (type < 1)
                {
                    type = 1;
                }
                GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_right_type, type);
            }
            StartCoroutine(OnStraightenToolAnim(tool, left, oldType));
        }
        tool.SetDragEnable(false);
    }

    IEnumerator OnStraightenToolAnim(CollisionTriggerTool tool, bool left, int oldType)
    {
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(0);
        tool.drager.dragTarget.gameObject.SetActive(false);
        m_straightenToolAnim.gameObject.SetActive(true);
        Transform pos = null;
        if (left)
        {
            pos = m_straightenToolAnimPos.FindChild("left");
        }
        else
        {
            pos = m_straightenToolAnimPos.FindChild("right");
        }

        Transform pos1 = pos.FindChild("p1");
        Transform pos2 = pos.FindChild("p2");
        m_straightenToolAnim.position = pos1.position;

        String soundId = AudioManager.Instance.PlayMusic("Sound/curl", 1, true);
        yield return m_straightenToolAnim.DOMove(pos1.position, 1f).WaitForCompletion();
        yield return m_straightenToolAnim.DOMove(pos2.position, 1f).WaitForCompletion();

        SpriteRenderer hairSR = left ? m_leftHairSR : m_rightHairSR;

        // Uses the side's stored style with a fixed type suffix rather than the type just written
        // to GameState.
        int renderStyle = left ? GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_style) : GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_style);

        string folder = left ? "left" : "right";
        string suffixVertical = left ? "x" : "y";
        string filePath = null;
        Material decorationMaskMat = left ? m_decoration_left_mat : m_decoration_right_mat;

        // 发侧的左右限制
        int existLeftSubject = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_subject);
        int existRightSubject = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_subject);
        string subjectFile_left = GameState.Instance.GetSubjectStrByIndex(existLeftSubject);
        string subjectFile_right = GameState.Instance.GetSubjectStrByIndex(existRightSubject);

        string subjectChar_left = GameState.Instance.GetSubjectCharByIndex(existLeftSubject);
        string subjectChar_right = GameState.Instance.GetSubjectCharByIndex(existRightSubject);
        string subjectName = left ? subjectFile_left : subjectFile_right;
        string subjectChar = left ? subjectChar_left : subjectChar_right;

        //优先设置这个属性！做颜色判断使用
        Color renderColor = m_defaultHairColor;

        //获取当前发色
        int existColor = left ? GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_color) : GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_color);

        // The default asset is type "_1", in the colorful or white folder chosen as in the cut
        // step.
        if (GameState.colorfulIndex == existColor)
        {
            filePath = StringKit.CombineString("Hair/Hair/", subjectName, "/color/", folder, "/", subjectChar, renderStyle.ToString(), suffixVertical, "_1.png");
            renderColor = Color.white;
        }
        else
        {
            filePath = StringKit.CombineString("Hair/Hair/", subjectName, "/white/", folder, "/", subjectChar, renderStyle.ToString(), suffixVertical, "_1.png");
            renderColor = ConfigGameColor.Instance.GetHairColor(existColor);
        }

        // The asset suffix follows the lowered type. Old type 3 loads "_2", while old 2 or 1 loads
        // "_1", matching the clamped value stored in OnStraightenToolHover.
        if (oldType == 3)
        {
            string path = null;
            if (GameState.colorfulIndex == existColor)
            {
                path = StringKit.CombineString("Hair/Hair/", subjectName, "/color/", folder, "/", subjectChar, renderStyle.ToString(), suffixVertical, "_2.png");
            }
            else
            {
                path = StringKit.CombineString("Hair/Hair/", subjectName, "/white/", folder, "/", subjectChar, renderStyle.ToString(), suffixVertical, "_2.png");
            }
            // Both branches do the same after loading: update the mask and tint, then run the
            // second sweep, which ends the animation.
            StartCoroutine(LoadSpriteAndReplaceFadeIn(path, hairSR, (obj) =>
            {
                decorationMaskMat.SetTexture("_MaskTex", obj);
                hairSR.GetComponent<SpriteRenderer>().color = renderColor;
                StartCoroutine(OnStraightenToolAnimFinishDo(pos1, pos2, soundId, hairSR, tool));
            }));
        }
        else
        {
            StartCoroutine(LoadSpriteAndReplaceFadeIn(filePath, hairSR, (obj) =>
            {
                decorationMaskMat.SetTexture("_MaskTex", obj);
                hairSR.GetComponent<SpriteRenderer>().color = renderColor;
                StartCoroutine(OnStraightenToolAnimFinishDo(pos1, pos2, soundId, hairSR, tool));
            }));
        }
    }

    IEnumerator OnStraightenToolAnimFinishDo(Transform pos1, Transform pos2, String soundId, SpriteRenderer hairSR, CollisionTriggerTool tool)
    {
        yield return m_straightenToolAnim.DOMove(pos1.position, 1f).WaitForCompletion();
        yield return m_straightenToolAnim.DOMove(pos2.position, 1f).WaitForCompletion();

        if (!string.IsNullOrEmpty(soundId))
        {
            AudioManager.Instance.StopMusicByGUID(soundId);
            soundId = null;
        }

        tool.SetDragEnable(true);
        tool.drager.BackPosition();
        tool.drager.OnTweenOverAction -= OnStraightenToolTweenBack;
        tool.drager.OnTweenOverAction += OnStraightenToolTweenBack;
        m_straightenToolAnim.gameObject.SetActive(false);
        tool.drager.dragTarget.gameObject.SetActive(true);

        ShowHairFinishParticle(hairSR.transform.position);
        BlockLayer.Remove();
    }

    /// <summary>
    /// Same one-shot return-tween subscription as the scissor tool, using the straightener's own
    /// handler.
    /// </summary>
    public void OnStraightenToolEnd(CollisionTriggerTool tool)
    {
        tool.drager.OnTweenOverAction -= OnStraightenToolTweenBack;
        tool.drager.OnTweenOverAction += OnStraightenToolTweenBack;
    }

    void OnStraightenToolTweenBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnStraightenToolTweenBack;
    }

    /// <summary>
    /// Plays voice-over clip 4 when the curler is picked up.
    /// </summary>
    public void OnCurlerToolStart()
    {
        GameAudio.Instance.PlayVO(4);
    }

    /// <summary>
    /// Curling raises the side's type by one and clamps it at 3. For example, 1 becomes 2, and 3
    /// stays 3. The old type is passed on to pick the asset.
    /// </summary>
    public void OnCurlerToolHover(CollisionTriggerTool tool)
    {
        Transform col = tool.currentCollider.GetComponent<Transform>();
        if (col)
        {
            bool left = false;
            int oldType = -1;
            if (col.name == "leftCollider")
            {
                left = true;
                oldType = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_type);
                int type = oldType;
                ++type;
                if (type > 3)
                {
                    type = 3;
                }
                GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_left_type, type);
            }
            else
            {
                oldType = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_type);
                int type = oldType;
                ++type;
                if (type > 3)
                {
                    type = 3;
                }
                GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_right_type, type);
            }
            StartCoroutine(OnCurlerToolAnim(tool, left, oldType));
        }
        tool.SetDragEnable(false);
    }

    /// <summary>
    /// Unlike the straightener, the curler moves its own dragged icon between the anchor markers.
    /// The curl sound starts before the motion and is stopped in OnCurlerToolAnimFinishDo.
    /// </summary>
    IEnumerator OnCurlerToolAnim(CollisionTriggerTool tool, bool left, int oldType)
    {
        // Input is blocked here and released in OnCurlerToolAnimFinishDo.
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(0);
        string soundId = AudioManager.Instance.PlayMusic("Sound/curl", 1, true);
        Transform pos = null;
        if (left)
        {
            pos = m_curlerToolAnimPos.FindChild("left");
        }
        else
        {
            pos = m_curlerToolAnimPos.FindChild("right");
        }

        Transform pos1 = pos.FindChild("p1");
        Transform pos2 = pos.FindChild("p2");

        Transform toolTF = tool.drager.dragTarget;
        yield return toolTF.DOMove(pos1.position, 1f).WaitForCompletion();
        yield return toolTF.DOMove(pos2.position, 1f).WaitForCompletion();

        SpriteRenderer hairSR = left ? m_leftHairSR : m_rightHairSR;
        int renderStyle = left ? GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_style) : GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_style);
        string folder = left ? "left" : "right";
        string suffixVertical = left ? "x" : "y";
        string filePath = null;
        Material decorationMaskMat = left ? m_decoration_left_mat : m_decoration_right_mat;

        // 发侧的左右限制
        int existLeftSubject = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_subject);
        int existRightSubject = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_subject);
        string subjectFile_left = GameState.Instance.GetSubjectStrByIndex(existLeftSubject);
        string subjectFile_right = GameState.Instance.GetSubjectStrByIndex(existRightSubject);

        string subjectChar_left = GameState.Instance.GetSubjectCharByIndex(existLeftSubject);
        string subjectChar_right = GameState.Instance.GetSubjectCharByIndex(existRightSubject);
        string subjectName = left ? subjectFile_left : subjectFile_right;
        string subjectChar = left ? subjectChar_left : subjectChar_right;

        //优先设置这个属性！做颜色判断使用
        Color renderColor = m_defaultHairColor;

        //获取当前发色
        int existColor = left ? GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_color) : GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_color);

        // The default asset is the curliest type, "_3".
        if (GameState.colorfulIndex == existColor)
        {
            filePath = StringKit.CombineString("Hair/Hair/", subjectName, "/color/", folder, "/", subjectChar, renderStyle.ToString(), suffixVertical, "_3.png");
            renderColor = Color.white;
        }
        else
        {
            filePath = StringKit.CombineString("Hair/Hair/", subjectName, "/white/", folder, "/", subjectChar, renderStyle.ToString(), suffixVertical, "_3.png");
            renderColor = ConfigGameColor.Instance.GetHairColor(existColor);
        }

        // The asset suffix follows the raised type. Old type 1 loads "_2", while old 2 or 3 loads
        // "_3".
        if (oldType == 1)
        {
            string path = null;
            if (GameState.colorfulIndex == existColor)
            {
                path = StringKit.CombineString("Hair/Hair/", subjectName, "/color/", folder, "/", subjectChar, renderStyle.ToString(), suffixVertical, "_2.png");
            }
            else
            {
                path = StringKit.CombineString("Hair/Hair/", subjectName, "/white/", folder, "/", subjectChar, renderStyle.ToString(), suffixVertical, "_2.png");
            }

            StartCoroutine(LoadSpriteAndReplaceFadeIn(path, hairSR, (obj) =>
            {
                decorationMaskMat.SetTexture("_MaskTex", obj);
                hairSR.GetComponent<SpriteRenderer>().color = renderColor;
                StartCoroutine(OnCurlerToolAnimFinishDo(pos1, pos2, soundId, hairSR, tool));
            }));
        }
        else
        {
            StartCoroutine(LoadSpriteAndReplaceFadeIn(filePath, hairSR, (obj) =>
            {
                decorationMaskMat.SetTexture("_MaskTex", obj);
                hairSR.GetComponent<SpriteRenderer>().color = renderColor;
                StartCoroutine(OnCurlerToolAnimFinishDo(pos1, pos2, soundId, hairSR, tool));
            }));
        }
    }

    /// <summary>
    /// Second sweep of the dragged icon. It then stops the looping sound, re-enables dragging,
    /// sends the tool back, plays the finish effect and removes the input block.
    /// </summary>
    IEnumerator OnCurlerToolAnimFinishDo(Transform pos1, Transform pos2, String soundId, SpriteRenderer hairSR, CollisionTriggerTool tool)
    {
        Transform toolTF = tool.drager.dragTarget;

        yield return toolTF.DOMove(pos1.position, 1f).WaitForCompletion();
        yield return toolTF.DOMove(pos2.position, 1f).WaitForCompletion();

        if (!string.IsNullOrEmpty(soundId))
        {
            AudioManager.Instance.StopMusicByGUID(soundId);
            soundId = null;
        }

        tool.SetDragEnable(true);
        tool.drager.BackPosition();
        tool.drager.OnTweenOverAction -= OnStraightenToolTweenBack;
        tool.drager.OnTweenOverAction += OnStraightenToolTweenBack;

        ShowHairFinishParticle(hairSR.transform.position);
        BlockLayer.Remove();
    }

    /// <summary>
    /// One-shot return-tween subscription for the curler, mirroring the other tools.
    /// </summary>
    public void OnCurlerToolEnd(CollisionTriggerTool tool)
    {
        tool.drager.OnTweenOverAction -= OnCurlerToolTweenBack;
        tool.drager.OnTweenOverAction += OnCurlerToolTweenBack;
    }

    void OnCurlerToolTweenBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnCurlerToolTweenBack;
    }

    /// <summary>
    /// Bang tool tap: plays the pickup sound, asks the UI controller to show the bang icons, then
    /// plays voice-over clip 5.
    /// </summary>
    public void OnHairFrontToolClick()
    {
        GameAudio.Instance.PlayToolPickup();
        HairManager.Instance.uiController.OnHairFrontIconsShow();
        GameAudio.Instance.PlayVO(5);
    }

    /// <summary>
    /// The icon's GameObject name is the bang number, and int.Parse throws FormatException on a
    /// non-numeric name. Choosing "0" removes the bang, its dye collider and its decoration, and
    /// stores -1 as the front style.
    /// </summary>
    public void OnHairFrontIconClick(Transform tf)
    {
        int spriteIndex = int.Parse(tf.name);

        if (spriteIndex == 0)
        {
            m_frontHairSR.enabled = false;
            m_frontCollider.gameObject.SetActive(false);
            m_frontDecoration.gameObject.SetActive(false);

            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_front_style, -1);
            return;
        }

        m_frontCollider.gameObject.SetActive(true);
        m_frontDecoration.gameObject.SetActive(true);

        GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_front_style, spriteIndex);


        #region 刘海颜色判断
        // Same color rule as the side hair. For example, icon "4" with a non-colorful color c
        // loads "Hair/HairFront/white/4.png", tinted with GetHairColor(c).
        string filePath = null;
        // 刘海色的选择
        Color renderColor = m_defaultHairColor;
        int existColor = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_front_color);
        // 刘海的渲染
        if (GameState.colorfulIndex == existColor)
        {
            filePath = StringKit.CombineString("Hair/HairFront/color/", spriteIndex.ToString(), ".png");
            renderColor = Color.white;
        }
        else
        {
            filePath = StringKit.CombineString("Hair/HairFront/white/", spriteIndex.ToString(), ".png");

            renderColor = ConfigGameColor.Instance.GetHairColor(existColor);
        }
        #endregion

        // Loads without the fade used for side hair. The renderer is re-enabled only once the new
        // sprite exists, which avoids showing a disabled or stale bang in the meantime.
        StartCoroutine(LoadSpriteAndReplace(filePath, m_frontHairSR, (obj) =>
        {
            m_frontHairSR.enabled = true;
            m_front_decoration_right_mat.SetTexture("_MaskTex", obj);
            m_frontHairSR.GetComponent<SpriteRenderer>().color = renderColor;
            ShowHairFinishParticle(m_frontHairSR.transform.position);
        }));
    }
    #region 染色

    /// <summary>
    /// Dye hover callback. The collider name maps to a target code: 1 for the left side, 2 for the
    /// right, 3 for the bang. Any other name opens no popup, but dragging is still switched off.
    /// </summary>
    public void OnHairColorToolHover(CollisionTriggerTool tool)
    {
        Transform col = tool.currentCollider.GetComponent<Transform>();

        if (col)
        {
            if (col.name == "leftCollider")
            {
                OnHairColorToolPopup(1, tool, col);
            }
            else if (col.name == "rightCollider")
            {
                OnHairColorToolPopup(2, tool, col);
            }
            else if (col.name == "frontCollider")
            {
                OnHairColorToolPopup(3, tool, col);
            }
        }
        tool.SetDragEnable(false);
    }

    /// <summary>
    /// Accepts color selections 0–35. On a cancel the tool is only re-enabled and sent back; unlike
    /// the style popup, no return-tween handler is attached.
    /// </summary>
    void OnHairColorToolPopup(int index, CollisionTriggerTool tool, Transform colliderTF)
    {
        //打开发色选择弹窗
        HairColorPopupController popCtrl = BasePopUp.Show<HairColorPopupController>("HairColorPopup", colliderTF);
        popCtrl.m_popIndex = index;
        popCtrl.onCloseEvent.AddListener
        (
            () =>
            {
                //选择不为空
                if (popCtrl.m_selectIndex < 0 || popCtrl.m_selectIndex > 35)
                {
                    tool.SetDragEnable(true);
                    tool.drager.BackPosition();
                    return;
                }
                StartCoroutine(OnHairColorToolAnim(tool, popCtrl.m_popIndex, popCtrl.m_selectIndex));
            }
        );
    }

    /// <summary>
    /// Dye flow: pick the renderer, state key, anchor and mask material for the target code, sweep
    /// the tool, update color state, reload the sprite if needed, sweep again, then release the
    /// tool and input.
    /// </summary>
    IEnumerator OnHairColorToolAnim(CollisionTriggerTool tool, int popIndex, int colorIndex)
    {
        yield return new WaitForSeconds(0);
        BlockLayer.Show("BlockLayer2");

        SpriteRenderer hairSR = null;
        GameState.MatchType matchType = GameState.MatchType.Hair_left_color;
        Transform pos = null;
        Material decorationMaskMat = null;
        if (popIndex == 1)
        {
            hairSR = m_leftHairSR;
            matchType = GameState.MatchType.Hair_left_color;
            pos = m_colorToolAnimPos.FindChild("left");
            decorationMaskMat = m_decoration_left_mat;
        }
        else if (popIndex == 2)
        {
            hairSR = m_rightHairSR;
            matchType = GameState.MatchType.Hair_right_color;
            pos = m_colorToolAnimPos.FindChild("right");
            decorationMaskMat = m_decoration_right_mat;
        }
        else if (popIndex == 3)
        {
            hairSR = m_frontHairSR;
            matchType = GameState.MatchType.Hair_front_color;
            pos = m_colorToolAnimPos.FindChild("front");
            decorationMaskMat = m_front_decoration_right_mat;
        }

        Transform pos1 = pos.FindChild("p1");
        Transform pos2 = pos.FindChild("p2");
        Transform toolTF = tool.drager.dragTarget;
        yield return toolTF.DOMove(pos1.position, 1f).WaitForCompletion();
        yield return toolTF.DOMove(pos2.position, 1f).WaitForCompletion();

        if (hairSR)
        {

            // 发侧的左右限制
            int existLeftSubject = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_subject);
            int existRightSubject = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_subject);
            string subjectFile_left = GameState.Instance.GetSubjectStrByIndex(existLeftSubject);
            string subjectFile_right = GameState.Instance.GetSubjectStrByIndex(existRightSubject);

            string subjectChar_left = GameState.Instance.GetSubjectCharByIndex(existLeftSubject);
            string subjectChar_right = GameState.Instance.GetSubjectCharByIndex(existRightSubject);

            //获取当前发色
            int existColor = GameState.Instance.GetMatchCustomIndex(matchType);
            // A selection of 0 is stored as GameState.colorfulIndex, so the rest of the method
            // treats it as the colorful option.
            if (colorIndex == 0)
            {
                colorIndex = GameState.colorfulIndex;
            }
            // 设置发色
            GameState.Instance.SetMatchCustomIndex(matchType, colorIndex);

            // The sprite changes only when switching into or out of colorful, because that
            // switches between the "color" and "white" asset folders. For example, going from
            // color 5 to color 7 keeps the sprite and changes only the tint, while going from
            // colorful to 7 reloads the white asset.
            bool colorChanged = false;

            //当前色无变换变化
            if (existColor == GameState.colorfulIndex && colorIndex != GameState.colorfulIndex)
            {
                colorChanged = true;
            }

            //多彩色无变化
            if (existColor != GameState.colorfulIndex && colorIndex == GameState.colorfulIndex)
            {
                colorChanged = true;
            }

            // 如果有变化,刷新界面
            if (m_leftHairSR == hairSR)
            {
                if (colorChanged)
                {
                    string folder = "left";
                    string suffixVertical = "x";
                    string filePath = null;
                    string renderStyle;
                    {
                        int style = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_style);
                        renderStyle = style.ToString();
                    }
                    string typeStr;
                    {
                        int type = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_left_type);
                        typeStr = type.ToString();
                    }
                    string subjectName = subjectFile_left;
                    string subjectChar = subjectChar_left;
                    if (GameState.colorfulIndex == colorIndex)
                    {
                        filePath = StringKit.CombineString("Hair/Hair/", subjectName, "/color/", folder, "/", subjectChar, renderStyle, suffixVertical, "_", typeStr, ".png");
                    }
                    else
                    {
                        filePath = StringKit.CombineString("Hair/Hair/", subjectName, "/white/", folder, "/", subjectChar, renderStyle, suffixVertical, "_", typeStr, ".png");
                    }
                    StartCoroutine(LoadSpriteAndReplaceFadeIn(filePath, m_leftHairSR, (obj) =>
                    {
                        decorationMaskMat.SetTexture("_MaskTex", obj);
                    }));
                }
            }

            // Same reload for the right side, using folder "right", suffix "y" and the right-side
            // stored values.
            if (m_rightHairSR == hairSR)
            {
                if (colorChanged)
                {
                    string folder = "right";
                    string suffixVertical = "y";
                    string filePath = null;
                    string renderStyle;
                    {
                        int style = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_style);
                        renderStyle = style.ToString();
                    }
                    string typeStr;
                    {
                        int type = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_right_type);
                        typeStr = type.ToString();
                    }
                    string subjectName = subjectFile_right;
                    string subjectChar = subjectChar_right;
                    if (GameState.colorfulIndex == colorIndex)
                    {
                        filePath = StringKit.CombineString("Hair/Hair/", subjectName, "/color/", folder, "/", subjectChar, renderStyle, suffixVertical, "_", typeStr, ".png");
                    }
                    else
                    {
                        filePath = StringKit.CombineString("Hair/Hair/", subjectName, "/white/", folder, "/", subjectChar, renderStyle, suffixVertical, "_", typeStr, ".png");
                    }

                    StartCoroutine(LoadSpriteAndReplaceFadeIn(filePath, m_rightHairSR, (obj) =>
                    {
                        decorationMaskMat.SetTexture("_MaskTex", obj);
                    }));
                }
            }

            // Bang reload. The bang path depends only on the stored front style and the color
            // folder.
            if (m_frontHairSR == hairSR)
            {
                if (colorChanged)
                {
                    string filePath = null;
                    string renderStyle = GameState.Instance.GetMatchCustomIndex(GameState.MatchType.Hair_front_style).ToString();

                    if (GameState.colorfulIndex == colorIndex)
                    {
                        filePath = StringKit.CombineString("Hair/HairFront/color/", renderStyle, ".png");
                    }
                    else
                    {
                        filePath = StringKit.CombineString("Hair/HairFront/white/", renderStyle, ".png");
                    }

                    StartCoroutine(LoadSpriteAndReplaceFadeIn(filePath, m_frontHairSR, (obj) =>
                    {
                        decorationMaskMat.SetTexture("_MaskTex", obj);
                    }));
                }
            }

            // The tint is applied right away, while any reload above is still loading in its own
            // coroutine.
            if (GameState.colorfulIndex == colorIndex)
            {
                hairSR.color = Color.white;
            }
            else
            {
                hairSR.color = ConfigGameColor.Instance.GetHairColor(colorIndex);
            }

            // 特殊判断刘海的状态记录
            if (m_frontHairSR == hairSR)
            {
                GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_front_color, colorIndex);
            }
        }

        // Second sweep, then finish effect, tool release and unblocking. None of this waits for
        // the reload coroutine.
        yield return toolTF.DOMove(pos1.position, 1f).WaitForCompletion();
        yield return toolTF.DOMove(pos2.position, 1f).WaitForCompletion();

        ShowHairFinishParticle(hairSR.transform.position);
        tool.SetDragEnable(true);
        tool.drager.BackPosition();
        BlockLayer.Remove();
    }

    /// <summary>
    /// One-shot return-tween subscription for the dye tool.
    /// </summary>
    public void OnHairColorToolEnd(CollisionTriggerTool tool)
    {
        tool.drager.OnTweenOverAction -= OnHairColorToolTweenBack;
        tool.drager.OnTweenOverAction += OnHairColorToolTweenBack;
    }

    void OnHairColorToolTweenBack(UGUIDrag drager)
    {
        drager.OnTweenOverAction -= OnHairColorToolTweenBack;
    }

    #endregion


    /// <summary>
    /// Index 0 hides both decoration layers and stores -1. Any other index shows them, keeps the
    /// front layer hidden when no bang is active, and loads subject-specific images. For example,
    /// index 2 in subject S loads "Hair/Decoration/S/left/2.png" and "Hair/BangDecoration/S/2.png".
    /// </summary>
    public void OnDecorationClick(int index)
    {
        if (index == 0)
        {
            m_decoration.gameObject.SetActive(false);
            m_frontDecoration.gameObject.SetActive(false);
            GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_decoration, -1);
            return;
        }

        m_decoration.gameObject.SetActive(true);
        m_frontDecoration.gameObject.SetActive(true);

        if (m_frontCollider.gameObject.activeSelf == false)
        {
            m_frontDecoration.gameObject.SetActive(false);
        }

        GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Hair_decoration, index);
        string filePath = StringKit.CombineString("Hair/Decoration/", GameState.Instance.GetSubjectStr(), "/left/", index.ToString(), ".png");
        // Only the left image is loaded. The right renderer reuses the same sprite once the load
        // completes, and the finish effect is shown at the model.
        StartCoroutine(LoadSpriteAndReplace(filePath, m_decoration_left, (obj) =>
        {
            m_decoration_right.sprite = m_decoration_left.sprite;
            ShowHairFinishParticle(m_model.position);
        }));

        string frontFilePath = StringKit.CombineString("Hair/BangDecoration/", GameState.Instance.GetSubjectStr(), "/", index.ToString(), ".png");
        StartCoroutine(LoadSpriteAndReplace(frontFilePath, m_decoration_front, (obj) =>
        {
        }));
    }

    /// <summary>
    /// Defers the snapshot by 0.5 s through _DelaySave.
    /// </summary>
    public void Save()
    {
        StartCoroutine(_DelaySave());
    }

    /// <summary>
    /// Clones the model and background as root objects, which DontDestroyOnLoad requires so they
    /// survive a scene change. The clones are renamed to match the names the lookups expect,
    /// deactivated, and parked at x = 3000 until InitDressupModel restores them.
    /// </summary>
    IEnumerator _DelaySave()
    {
        yield return new WaitForSeconds(0.5f);

        GameManager.Instance.savedModel = Instantiate(m_dressupModel.gameObject);
        GameManager.Instance.savedModel.name = "Dressup";
        GameManager.Instance.savedModel.SetActive(false);
        GameManager.Instance.savedModel.transform.localPosition = new Vector3(3000, 0, 0);
        DontDestroyOnLoad(GameManager.Instance.savedModel);

        GameManager.Instance.savedSubjectBg = Instantiate(m_subjectBg.gameObject);
        GameManager.Instance.savedSubjectBg.name = "Subject_bg";
        GameManager.Instance.savedSubjectBg.SetActive(false);
        GameManager.Instance.savedSubjectBg.transform.localPosition = new Vector3(3000, 0, 0);
        DontDestroyOnLoad(GameManager.Instance.savedSubjectBg);
    }

    /// <summary>
    /// Size of the save-image area: the absolute x and y distances between the local positions of
    /// markers p1 and p2, each scaled by 100. For example, p1 (-2, 3) and p2 (2, -1) give (400,
    /// 400).
    /// </summary>
    protected
    override Vector2 GetSaveImageZoneSize()
    {
        Transform saveZone = TransformKit.findChild(transform, "HairModel->SaveImageZone");
        Transform p1 = TransformKit.findChild(saveZone, "p1");
        Transform p2 = TransformKit.findChild(saveZone, "p2");
        Vector3 lp1 = p1.localPosition;
        Vector3 lp2 = p2.localPosition;
        return new Vector2(Mathf.Abs(lp2.x - lp1.x) * 100, Mathf.Abs(lp1.y - lp2.y) * 100);
    }

    /// <summary>
    /// The save-image container is this view's "HairModel" child.
    /// </summary>
    protected
    override Transform GetSaveImageContainer()
    {
        return TransformKit.findChild(this.transform, "HairModel");
    }
}
