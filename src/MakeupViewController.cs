/*
 * Puts the dressed model and subject background kept by GameManager back into this view, finds the
 * model's paint canvases and hands each one to its MakeupTool on MakeupManager's uiController.
 * Init must run before the other methods, because they use the fields it binds. StartEnterAnim
 * slides the model in from where Init left it. The eyeshadow and lip hover handlers lock the
 * dragged tool, tween it over four points under the hit collider, then send it back and lift the
 * block layer. Save clones the model and background, hides them and keeps them across scene loads
 * so that a later InitDressupModel can use them again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MakeupViewController : BaseView
{
    private Transform m_subjectBg;
    private Transform m_dressupModel;
    private Transform m_makeup;
    private RenderTexturePainter m_browPaintCanvas;
    private SpriteRenderer m_eye;
    private RenderTexturePainter m_eyelashPaintCanvas;
    private RenderTexturePainter m_eyeShadowPaintCanvas;
    private RenderTexturePainter m_blushPaintCanvas;
    private RenderTexturePainter m_facePaintCanvas;
    private RenderTexturePainter m_lipPaintCanvas;

    public ParticleSystem m_starBlinkParticle;

    private FingerTipController m_finger;

    void Awake()
    {

    }

    public  void Init()
    {
        // The saved model is reparented before binding. _DelaySave names the clone "Dressup", so
        // the findChild("Dressup") lookup in BindingObjs finds it.
        InitDressupModel();
        BindingObjs();
        // Starts the model at local x -8. StartGameAnim later moves it to 0.
        m_dressupModel.SetLocalPosX(-8);
    }

    void BindingObjs()
    {
        m_subjectBg = transform.findChild(@"Bg->Subject_bg");
        m_dressupModel = transform.findChild(@"Dressup");
        m_makeup = m_dressupModel.findChild(@"Makeup");

        // The brow, eye and eyelash canvases are bound only when HairModel exists. If it is
        // missing, those three fields stay unset.
        var faceParent = m_makeup.findChild("HairModel");
        if (faceParent)
        {
            m_browPaintCanvas = faceParent.findChild("Content->ModelSkin->makeup->EyeBrowPaintCanvas").GetComponent<RenderTexturePainter>();
            MakeupManager.Instance.uiController.m_browTool.GetComponent<MakeupTool>().painterCanvas = m_browPaintCanvas;

            m_eye = faceParent.findChild("Content->ModelSkin->eye->eye").GetComponent<SpriteRenderer>();

            m_eyelashPaintCanvas = faceParent.findChild("Content->ModelSkin->makeup->EyeLashPaintCanvas").GetComponent<RenderTexturePainter>();
            MakeupManager.Instance.uiController.m_eyelashTool.GetComponent<MakeupTool>().painterCanvas = m_eyelashPaintCanvas;
        }

        m_eyeShadowPaintCanvas = m_makeup.findChild("MakeupEx->EyeShadowPaintCanvas").GetComponent<RenderTexturePainter>();
        MakeupManager.Instance.uiController.m_eyeshadowTool.GetComponent<MakeupTool>().painterCanvas = m_eyeShadowPaintCanvas;

        m_blushPaintCanvas = m_makeup.findChild("MakeupEx->BlushPaintCanvas").GetComponent<RenderTexturePainter>();
        MakeupManager.Instance.uiController.m_blushTool.GetComponent<MakeupTool>().painterCanvas = m_blushPaintCanvas;

        m_facePaintCanvas = m_makeup.findChild("MakeupEx->FacePaintCanvas").GetComponent<RenderTexturePainter>();
        MakeupManager.Instance.uiController.m_facepaintTool.GetComponent<MakeupTool>().painterCanvas = m_facePaintCanvas;

        m_lipPaintCanvas = m_makeup.findChild("MakeupEx->lipPaintCanvas").GetComponent<RenderTexturePainter>();
        MakeupManager.Instance.uiController.m_lipTool.GetComponent<MakeupTool>().painterCanvas = m_lipPaintCanvas;
        // The plain and colorful lip tools paint on the same canvas.
        MakeupManager.Instance.uiController.m_lipColorfulTool.GetComponent<MakeupTool>().painterCanvas = m_lipPaintCanvas;

    }


    void InitDressupModel()
    {
        if(GameManager.Instance.savedModel!=null)
        {
            GameObject model = GameManager.Instance.savedModel;
            // Scale and position are reset because _DelaySave parked the clone inactive at x 3000.
            model.transform.parent = this.transform;
            model.transform.localScale = Vector3.one;
            model.transform.localPosition = Vector3.zero;
            model.SetActive(true);
        }
        if(GameManager.Instance.savedSubjectBg!=null)
        {
            GameObject subjectBg = GameManager.Instance.savedSubjectBg;
            subjectBg.transform.parent = transform.findChild(@"Bg");
            subjectBg.transform.localScale = Vector3.one;
            subjectBg.transform.localPosition = Vector3.zero;
            subjectBg.SetActive(true);
            
        }
        
    }
    
    public void StartEnterAnim()
    {
        StartCoroutine(StartGameAnim());
    }

    IEnumerator StartGameAnim()
    {
        // The sequence runs a 0.4 s pause, then the slide sound, then a 1 s InQuad move to x 0.
        yield return new WaitForSeconds(0.4f);
        GameAudio.Instance.PlaySlideIn();
        yield return m_dressupModel.DOLocalMoveX(0, 1).SetEase(Ease.InQuad).WaitForCompletion();
    }

    private void ShowToolFinishParticle(Vector3 pos)
    {
        MakeupManager.Instance.quanpingsmallParticle.transform.position = pos;
        MakeupManager.Instance.quanpingsmallParticle.Play();
    }


    private void ShowToolFinishScreenParticle()
    {
        MakeupManager.Instance.quanpingParticle.Play();
    }

    private void ShowMakeupFinishParticle(Vector3 pos)
    {
        m_starBlinkParticle.transform.position = pos;
        m_starBlinkParticle.Play();
        GameAudio.Instance.PlayToolComplete();
    }


    private void SetActiveTool(Transform tf, bool active = true, bool animate = false)
    {
        // Only the Image raycast flag changes; the animate flag is never used.
        tf.GetComponent<Image>().raycastTarget = active;
    }


    private void ShowFinishParticle()
    {
        MakeupManager.Instance.quanpingParticle.Play();
        GameAudio.Instance.PlayToolComplete();
    }

    public void OnBrowClick(GameObject go)
    {
    }

    public void OnEyeClick(GameObject go)
    {
        // Button names are zero-based numbers. A button named "2" records index 3 and loads
        // "Makeup/eye/3.png". A name that is not a number makes int.Parse throw.
        int index = int.Parse(go.name)+1;
        GameState.Instance.SetMatchCustomIndex(GameState.MatchType.Makeup_eye, index);
        string path = "Makeup/eye/" + index + ".png";
        StartCoroutine(LoadSpriteAndReplace(path, m_eye, (obj) =>
        {

        }));
    }

    public void OnBlushClick(GameObject go)
    {
    }

    public void OnFacePainClick(GameObject go)
    {
    }

    public void ClearFacePaint()
    {
        m_facePaintCanvas.ClearCanvas();
    }

    public void OnHoverEyeshadowZone(CollisionTriggerTool tool)
    {


        // Looks up the bench item 2 tick and hides it while the tool runs its automatic pass.
        Transform itemTf = MakeupManager.Instance.uiController.transform.findChild("MakeupBench->Items->2");
        Transform finish = itemTf.findChild("FinishTick");

        // Turning off both the component and dragging stops player input until the sequence
        // completes.
        tool.enabled = false;
        tool.SetDragEnable(false);
        if (finish)
        {
            finish.gameObject.SetActive(false);
        }


        // Four 0.4 s moves, 1.6 s in all, visit the first four children of the collider in order.
        // The collider therefore needs at least four children.
        Sequence seq = DOTween.Sequence();
        Transform colloider = tool.currentCollider.transform;
        seq.Append(tool.drager.dragTarget.DOMove(colloider.GetChild(0).position, 0.4f, false));
        seq.Append(tool.drager.dragTarget.DOMove(colloider.GetChild(1).position, 0.4f, false));
        seq.Append(tool.drager.dragTarget.DOMove(colloider.GetChild(2).position, 0.4f, false));
        seq.Append(tool.drager.dragTarget.DOMove(colloider.GetChild(3).position, 0.4f, false));
        seq.Play();
        // The block layer stays up past this sequence. OnEyeShadowToolBack removes it only after
        // the tool's return tween ends.
        BlockLayer.Show("BlockLayer2");
        seq.OnComplete(() =>
        {
            // Removing before adding means repeated hovers leave a single subscription, so
            // BlockLayer.Remove runs once per return.
            tool.drager.OnTweenOverAction -= OnEyeShadowToolBack;
            tool.drager.OnTweenOverAction += OnEyeShadowToolBack;
            tool.drager.BackPosition();
            tool.SetDragEnable(true);
            tool.enabled = true;
            if (finish)
            {
                finish.gameObject.SetActive(true);
            }
        });
    }

    private void OnEyeShadowToolBack(UGUIDrag drager)
    {
        // Unsubscribes itself so that later returns of the same tool, such as after a manual drag,
        // do not call BlockLayer.Remove again.
        drager.OnTweenOverAction -= OnEyeShadowToolBack;
        BlockLayer.Remove();
    }

    public void OnEyeshadowToolStart(CollisionTriggerTool tool)
    {
        // Looks for the tick under the tool itself, not under the bench item. OnEyeshadowToolEnd
        // shows the same tick again.
        Transform finish = tool.transform.findChild("FinishTick");
        if (finish)
        {
            finish.gameObject.SetActive(false);
        }
    }

    public void OnEyeshadowToolEnd(CollisionTriggerTool tool)
    {
        Transform finish = tool.transform.findChild("FinishTick");
        if (finish)
        {
            finish.gameObject.SetActive(true);
        }
    }

    public void OnHoverLipZone(CollisionTriggerTool tool)
    {
        // Same flow as the eyeshadow hover, but for bench item 4, with OnLipToolBack lifting the
        // block layer.
        Transform itemTf = MakeupManager.Instance.uiController.transform.findChild("MakeupBench->Items->4");
        Transform finish = itemTf.findChild("FinishTick");

        tool.enabled =false;
        tool.SetDragEnable(false);
        if (finish)
        {
            finish.gameObject.SetActive(false);
        }


        Sequence seq = DOTween.Sequence();
        Transform colloider = tool.currentCollider.transform;
        seq.Append(tool.drager.dragTarget.DOMove(colloider.GetChild(0).position, 0.4f, false));
        seq.Append(tool.drager.dragTarget.DOMove(colloider.GetChild(1).position, 0.4f, false));
        seq.Append(tool.drager.dragTarget.DOMove(colloider.GetChild(2).position, 0.4f, false));
        seq.Append(tool.drager.dragTarget.DOMove(colloider.GetChild(3).position, 0.4f, false));
        seq.Play();
        BlockLayer.Show("BlockLayer2");
        seq.OnComplete(() =>
        {
            // Removing before adding keeps one OnLipToolBack subscription per drag.
            tool.drager.OnTweenOverAction -= OnLipToolBack;
            tool.drager.OnTweenOverAction += OnLipToolBack;
            tool.drager.BackPosition();
            tool.SetDragEnable(true);
            tool.enabled = true;
            if (finish)
            {
                finish.gameObject.SetActive(true);
            }
        });
    }

    private void OnLipToolBack(UGUIDrag drager)
    {
        // Unsubscribes itself so that only this return removes the block layer.
        drager.OnTweenOverAction -= OnLipToolBack;
        BlockLayer.Remove();
    }

    public void OnLipToolStart(CollisionTriggerTool tool)
    {
        Transform finish = tool.transform.findChild("FinishTick");
        if (finish)
        {
            finish.gameObject.SetActive(false);
        }
    }

    public void OnLipToolEnd(CollisionTriggerTool tool)
    {
        Transform finish = tool.transform.findChild("FinishTick");
        if (finish)
        {
            finish.gameObject.SetActive(true);
        }
    }

    public void Save()
    {
        // The clone is taken 0.5 s after the call, not immediately.
        StartCoroutine(_DelaySave());
    }

    IEnumerator _DelaySave()
    {
        yield return new WaitForSeconds(0.5f);
        // A parentless clone is a root object, which DontDestroyOnLoad needs. Hiding it and
        // parking it at x 3000 keeps it out of view until InitDressupModel reparents it.
        GameManager.Instance.savedModel = Instantiate(m_dressupModel.gameObject);
        GameManager.Instance.savedModel.name = "Dressup";
        GameManager.Instance.savedModel.SetActive(false);
        GameManager.Instance.savedModel.transform.localPosition = new Vector3(3000f, 0f, 0f);
        DontDestroyOnLoad(GameManager.Instance.savedModel);

        // Passing true also returns painters on inactive children, so every painter in the clone
        // gets isAutoInit cleared.
        RenderTexturePainter[] painters = GameManager.Instance.savedModel.GetComponentsInChildren<RenderTexturePainter>(true);
        for (int i = 0; i < painters.Length; i++)
        {
            RenderTexturePainter p = painters[i];
            p.isAutoInit = false;

        }

        // The background is kept the same way, and InitDressupModel puts it back under "Bg".
        GameManager.Instance.savedSubjectBg = Instantiate(m_subjectBg.gameObject);
        GameManager.Instance.savedSubjectBg.name = "Subject_bg";
        GameManager.Instance.savedSubjectBg.SetActive(false);
        GameManager.Instance.savedSubjectBg.transform.localPosition = new Vector3(3000f, 0f, 0f);
        DontDestroyOnLoad(GameManager.Instance.savedSubjectBg);
    }



    protected override Vector2 GetSaveImageZoneSize()
    {
        Transform trans = transform.findChild(@"Makeup->SaveImageZone");
        Transform p1 = trans.findChild(@"p1");
        Transform p2 = trans.findChild(@"p2");
        Vector3 sp = p1.localPosition;
        Vector3 ep = p2.localPosition;

        // The size is the gap between the local positions of markers p1 and p2, times 100. For
        // example, p1 at (-2, 3) and p2 at (2, -1) give 400 by 400.
        float width = Mathf.Abs(ep.x - sp.x) * 100f;
        float height = Mathf.Abs(sp.y - ep.y) * 100f;

        return new Vector2(width, height);
    }

    protected override Transform GetSaveImageContainer()
    {
        return transform.findChild(@"Makeup");
    }


}
