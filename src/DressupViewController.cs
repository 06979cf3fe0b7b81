/*
 * Runs the dress-up screen. Init puts back any model and subject background kept by an earlier
 * Save, binds child transforms and sprite renderers by path, and parks the dressup root at x = -8
 * so StartEnterAnim can slide it in. Each item click turns the button's name into an index and
 * records it in GameState. It then either hides that slot's renderer or loads a sprite into it and
 * plays a star effect. Save clones the dressup root and the subject background into GameManager,
 * where they survive scene loads and are put back by the next Init. The two overrides give
 * BaseView the capture area and its container.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using BoomLagoon.Kit;

/// <summary>
/// 换装界面控制
/// </summary>
public class DressupViewController : BaseView {

    /// <summary>
    /// 试穿体的相关UI
    /// </summary>
    private Transform m_subjectBg;
    private Transform m_dressupModel;
    public Transform m_model;
    public Transform m_dressup;

    private SpriteRenderer m_top;
    private SpriteRenderer m_headwear;
    private SpriteRenderer m_earrings;
    private SpriteRenderer m_glasses;
    private SpriteRenderer m_necklace;

    public ParticleSystem m_starBlinkParticle;  // 发星粒子

    private FingerTipController m_finger;

    private int m_topIdx = -1;
    private int m_bottomIdx = -1;
    private int m_headwearIdx = -1;
    private int m_decorationIdx = -1;

    void Awake()
    {
    }

    public void Init()
    {
        // Runs before BindingObjs, so the path lookups below also see the reattached saved
        // objects.
        InitDressupModel();
        BindingObjs();
        // The slide-in in StartGameAnim tweens from this x = -8 to 0.
        TransformKit.SetLocalPosX(m_dressupModel, -8);
    }

    // 绑定需要加载的对象
    private void BindingObjs()
    {
        m_subjectBg = TransformKit.findChild(transform, "Bg->Subject_bg");
        m_dressupModel = TransformKit.findChild(transform, "Dressup");
        m_dressup = TransformKit.findChild(m_dressupModel, "DressupEx");
        m_model = TransformKit.findChild(m_dressup, "Model");

        // If this path is missing, the method returns here and leaves all five renderer fields
        // unset.
        Transform sceneRoot = TransformKit.findChild(transform, "Dressup->Makeup");   // popScene
        if (null == sceneRoot)  return;
        // The top renderer is found under the Makeup hierarchy, while the other four slots are
        // direct lookups under DressupEx.
        m_top = TransformKit.findChild(sceneRoot, "HairModel->Content->ModelSkin->dressup->Top").GetComponent<SpriteRenderer>();
        m_headwear = TransformKit.findChild(m_dressup, "headwear").GetComponent<SpriteRenderer>();
        m_earrings = TransformKit.findChild(m_dressup, "earrings").GetComponent<SpriteRenderer>();
        m_glasses = TransformKit.findChild(m_dressup, "glasses").GetComponent<SpriteRenderer>();
        m_necklace = TransformKit.findChild(m_dressup, "necklace").GetComponent<SpriteRenderer>();
    }

    // 初始化换装资源
    private void InitDressupModel()
    {
        if (GameManager.Instance.savedModel != null)
        {
            GameObject model = GameManager.Instance.savedModel;
            // Setting parent this way keeps the world position. Scale and local position are then
            // reset to sit at this view's origin, which undoes the x = 3000 offset applied when it
            // was saved.
            model.transform.parent = this.transform;
            model.transform.localScale = Vector3.one;
            model.transform.localPosition = Vector3.zero;
            model.SetActive(true);
        }

        if (GameManager.Instance.savedSubjectBg != null)
        {
            GameObject subject_bg = GameManager.Instance.savedSubjectBg;
            subject_bg.transform.parent = TransformKit.findChild(this.transform, "Bg");
            subject_bg.transform.localScale = Vector3.one;
            subject_bg.transform.localPosition = Vector3.zero;
            subject_bg.SetActive(true);
        }
    }

    // 入场动画
    public void StartEnterAnim()
    {
        StartCoroutine(StartGameAnim());
    }

    IEnumerator StartGameAnim()
    {
        // Timeline: 0.4 s pause, slide sound, 1 s InQuad move to x = 0, then the shop opens about
        // 1.4 s after the start.
        yield return new WaitForSeconds(0.4f);
        // 滑动效果
        GameAudio.Instance.PlaySlideIn();
        yield return m_dressupModel.DOLocalMoveX(0, 1.0f).SetEase(Ease.InQuad).WaitForCompletion();
        // 打开工具界面
        DressupManager.Instance.ShowSceneShop();
    }

    /// <summary>
    /// 工具全屏时的中心喷发星星粒子效果
    /// </summary>
    private void ShowToolFinishParticle(Vector3 pos)
    {
        DressupManager.Instance.quanpingsmallParticle.transform.position = pos;
        DressupManager.Instance.quanpingsmallParticle.Play();
    }

    /// <summary>
    /// 工具全屏特效
    /// </summary>
    private void ShowToolFinishScreenParticle()
    {
        DressupManager.Instance.quanpingParticle.Play();
    }

    /// <summary>
    /// 物品穿戴完成时的星星闪烁粒子效果
    /// </summary>
    /// <param name="pos"></param>
    private void ShowItemFinishParticle(Vector3 pos)
    {
        m_starBlinkParticle.transform.position = pos;
        m_starBlinkParticle.Play();
        GameAudio.Instance.PlayToolComplete();
    }

    /// <summary>
    /// 选择的item index
    /// </summary>
    public void OnTopClick(Transform tf)
    {
        // The button name must parse as an integer, or int.Parse throws FormatException. The +1
        // shift means a button named "2" loads "Dressup/top/3.png". Index 0 only comes from a
        // button named "-1".
        int index = int.Parse(tf.name) + 1;
        GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Dressup_top, index);
        string str = null;
        // Index 0 picks a fixed top image for each character. For a character not listed in the
        // switch, str stays null.
        if(index == 0)
        {
            switch (GameState.Instance.GetCharater())
            {
                case GameState.Charater.Charater1:
                    str = StringKit.CombineString("Dressup/top/4.png");
                    break;
                case GameState.Charater.Charater2:
                    str = StringKit.CombineString("Dressup/top/1.png");
                    break;
                case GameState.Charater.Charater3:
                    str = StringKit.CombineString("Dressup/top/6.png");
                    break;
                case GameState.Charater.Charater4:
                    str = StringKit.CombineString("Dressup/top/10.png");
                    break;
            }
        }
        else
        {
            str = StringKit.CombineString("Dressup/top/", index.ToString(), ".png");
        }
        // The particle and completion sound play from the callback, so they only fire once
        // LoadSpriteAndReplace invokes it.
        StartCoroutine(LoadSpriteAndReplace(str, m_top, delegate (Texture2D obj) {
            ShowItemFinishParticle(m_top.transform.position);
        }));
    }

    public void OnHeadwearClick(Transform tf)
    {
        int index = int.Parse(tf.name) + 1;
        GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Dressup_headwear, index);
        // Index 0 empties the slot by disabling the renderer. The load callback turns it back on,
        // because an earlier "none" choice may have disabled it.
        if (index == 0)
        {
            m_headwear.enabled = false;
        }
        else
        {
            string str = StringKit.CombineString("Dressup/headwear/", index.ToString(), ".png");
            StartCoroutine(LoadSpriteAndReplace(str, m_headwear, delegate (Texture2D obj) {
                m_headwear.enabled = true;
                ShowItemFinishParticle(m_headwear.transform.position);
            }));
        }
    }

    public void OnEarringsClick(Transform tf)
    {
        int index = int.Parse(tf.name) + 1;
        GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Dressup_earrings, index);
        if (index == 0)
        {
            m_earrings.enabled = false;
        }
        else
        {
            string str = StringKit.CombineString("Dressup/earrings/", index.ToString(), ".png");
            StartCoroutine(LoadSpriteAndReplace(str, m_earrings, delegate (Texture2D obj) {
                m_earrings.enabled = true;
                ShowItemFinishParticle(m_earrings.transform.position);
            }));
        }
    }

    public void OnGlassesClick(Transform tf)
    {
        int index = int.Parse(tf.name) + 1;
        GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Dressup_glasses, index);
        if (index == 0)
        {
            m_glasses.enabled = false;
        }
        else
        {
            string str = StringKit.CombineString("Dressup/glasses/", index.ToString(), ".png");
            StartCoroutine(LoadSpriteAndReplace(str, m_glasses, delegate (Texture2D obj) {
                m_glasses.enabled = true;
                ShowItemFinishParticle(m_glasses.transform.position);
            }));
        }
    }

    public void OnNecklaceClick(Transform tf)
    {
        int index = int.Parse(tf.name) + 1;
        GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Dressup_necklace, index);
        if (index == 0)
        {
            m_necklace.enabled = false;
        }
        else
        {
            string str = StringKit.CombineString("Dressup/necklace/", index.ToString(), ".png");
            StartCoroutine(LoadSpriteAndReplace(str, m_necklace, delegate (Texture2D obj) {
                m_necklace.enabled = true;
                ShowItemFinishParticle(m_necklace.transform.position);
            }));
        }
    }

    /// <summary>
    /// 保存到相册相关
    /// </summary>
    public void Save()
    {
        StartCoroutine(_DelaySave());
    }

    // 为了去掉换装界面
    private IEnumerator _DelaySave()
    {
        // The 0.5 s wait runs before cloning, so the clone is taken from the scene as it stands
        // half a second after Save is called.
        yield return new WaitForSeconds(0.5f);
        // Instantiate with no parent makes a root object, which DontDestroyOnLoad requires. The
        // clone is renamed so it no longer carries the "(Clone)" suffix.
        GameManager.Instance.savedModel = Instantiate(m_dressupModel.gameObject);
        GameManager.Instance.savedModel.name = "Dressup";
        GameManager.Instance.savedModel.SetActive(false);
        // Kept inactive and far off at x = 3000 until InitDressupModel reparents it and zeroes its
        // position.
        GameManager.Instance.savedModel.transform.localPosition = new Vector3(3000, 0, 0);
        DontDestroyOnLoad(GameManager.Instance.savedModel);
        // Passing true also reaches painters under inactive children, so every painter in the
        // saved copy has auto-init turned off.
        var comps = GameManager.Instance.savedModel.GetComponentsInChildren<RenderTexturePainter>(true);
        foreach (var v in comps)
        {
            v.isAutoInit = false;
        }

        GameManager.Instance.savedSubjectBg = Instantiate(m_subjectBg.gameObject);
        GameManager.Instance.savedSubjectBg.name = "Subject_bg";
        GameManager.Instance.savedSubjectBg.SetActive(false);
        GameManager.Instance.savedSubjectBg.transform.localPosition = new Vector3(3000, 0, 0);
        DontDestroyOnLoad(GameManager.Instance.savedSubjectBg);
    }

    protected override Vector2 GetSaveImageZoneSize()
    {
        Transform saveImageZone = TransformKit.findChild(transform, "Dressup->SaveImageZone");
        var p1 = TransformKit.findChild(saveImageZone, "p1");
        var p2 = TransformKit.findChild(saveImageZone, "p2");
        Vector3 pos1 = p1.localPosition;
        Vector3 pos2 = p2.localPosition;
        // Width and height are the absolute local distances between markers p1 and p2, multiplied
        // by 100. For example, p1 at (-3, 4) and p2 at (3, -4) give (600, 800).
        return new Vector2(Mathf.Abs(pos2.x - pos1.x) * 100, Mathf.Abs(pos1.y - pos2.y) * 100);
    }

    protected override Transform GetSaveImageContainer()
    {
        return TransformKit.findChild(transform , "Dressup");
    }
}
