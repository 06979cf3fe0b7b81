/*
 * Drives the map screen, where tapping a star chooses one of three subjects. Awake reads a
 * one-time unlock notice from shared data and greys out maps beyond the completed one. Init
 * subscribes to touch-down events. OnClick parses the level number from the touched object's name,
 * checks its MapTouchLock, and runs ClickAnim. ClickAnim blocks input, bounces the star, then
 * calls LoadNextLv. LoadNextLv sets the subject, zooms the container, moves the camera and loads
 * the next scene for the current mode.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public class MapViewController : BaseView {
    public SpriteRenderer bg;

    public Transform container;
    public Transform roadLvs;
    public Sprite mapStatusGray;
    public Sprite mapStatusUnPlayed;
    public Sprite mapStatusPlayed;
    public Transform sign;

    private bool m_HaveUnlockMap = false;
    private int m_CurrentUnlockMap = 0;
    private int m_CurrentLv;
    private int m_NextLv;
    private List<Transform> m_PathNodes = new List<Transform>();

    private bool roadHadConner = true;

    public Transform[] lvContainerPos;

    public Particle2DSystem activeParticle;

    private bool m_signMoving = false;

    public GroundScroll m_groundScroll;

    public ParticleSystem m_tapParticle;

    public Transform[] m_stars;
    public Transform[] m_clicks;

    void Awake()
    {

        // The entry is removed after it is read, so the unlock notice is handled only once.
        if (BasePageManager.sharedData.ContainsKey("UnlockedMap"))
        {
            m_CurrentUnlockMap = (int)BasePageManager.sharedData["UnlockedMap"];
            BasePageManager.sharedData.Remove("UnlockedMap");                       
            m_HaveUnlockMap = true;                    
            Debug.Log("####  Map 解锁  ####"+m_CurrentUnlockMap);
        }
        ReloadState();
    }

    public void Init()
    {
        InitDO();
    }    

    void LoadNextLv()
    {
        // Only levels 1 to 3 set a subject and currentMap; OnClick also accepts 4 and 5, which
        // skip this switch.
        switch (m_NextLv)
        {
            case 1:
                GameState.Instance.SetSubject(GameState.Subject.Hard);
                UnlockManager.currentMap = 1;
                GameAudio.Instance.PlayVO(23);
                break;
            case 2:
                GameState.Instance.SetSubject(GameState.Subject.Soft);
                UnlockManager.currentMap = 2;
                GameAudio.Instance.PlayVO(24);
                break;
            case 3:
                GameState.Instance.SetSubject(GameState.Subject.Cotton);
                UnlockManager.currentMap = 3;
                GameAudio.Instance.PlayVO(25);
                break;
        }

        float scaleTo = 1.3f;

        Transform star = m_stars[m_NextLv - 1];
        // The container is scaled to the zoom value only so the star's world position can be read
        // at that scale, then reset and tweened. The camera therefore arrives where the star will
        // be when the 3s zoom ends.
        container.localScale = Vector3.one * scaleTo;
        Vector3 starPos = new Vector3(star.position.x, star.position.y + 3f, 0);
        container.localScale = Vector3.one;
        container.DOScale(scaleTo, 3f);
        // The lvContainerPos entry acts only as a guard; the camera target is always taken from
        // the star position, 3 units higher.
        if (m_NextLv >= 1 && m_NextLv <= this.lvContainerPos.Length)
        {
            Transform lvContainerLook = this.lvContainerPos[m_NextLv - 1];
            if (lvContainerLook)
            {
                Vector3 v = new Vector3(starPos.x, starPos.y, Camera.main.transform.position.z);
                Camera.main.transform.DOMove(v, 3f);
            }
        }

        // Level mode opens level selection. Free mode resets the custom indexes, forces Level1 and
        // goes straight to the Hair scene. Other modes load nothing.
        switch (GameState.Instance.GetMode())
        {
            case GameState.Mode.Level:
                Loading.Create("SelectLevel", 3f);
                break;
            case GameState.Mode.Free:
                GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
                GameState.Instance.SetLevel(GameState.Level.Level1);
                Loading.Create("Hair", 3f);
                break;
        }
    }

    public void ResetProgress()
    {
        m_CurrentUnlockMap = 1;
        ReloadState();
        base.StartCoroutine(AnimState());
        m_HaveUnlockMap = false;
    }

    private void OnClick(SpriteLayerInputManager.TouchEvent evt)
    {
        // Names shorter than 7 characters leave no digits after the six-character prefix. Length 6
        // gives an empty string, which TryParse rejects below.
        if (evt.pointerOnObject.name.Length < 6)
        {
            return;
        }
        // For a seven-character name ending in "3", touchStr is "3" and level 3 is chosen.
        string touchStr = evt.pointerOnObject.name.Substring(6);
        int touchIndex = -1;

        if (!int.TryParse(touchStr, out touchIndex))
        {
            return;
        }
        
        if (touchIndex < 1
            || touchIndex > 5)
        {
            return;
        }

        m_NextLv = touchIndex;

        MapTouchLock lockHandle = evt.pointerOnObject.GetComponent<MapTouchLock>();
        if (lockHandle)
        {
            // False means the lock is still shown and a popup may have opened instead, so the
            // animation is skipped.
            bool unlock = lockHandle.OnClick();

            if (unlock)
            {
                base.StartCoroutine(ClickAnim(touchIndex));
            }
        }
        else
        {            
            base.StartCoroutine(ClickAnim(touchIndex));
        }
        return;
    }
    IEnumerator ClickAnim(int touchIndex)
    {
        // The block layer stops further taps during the 2s animation. It is removed only after the
        // next scene's loading has been requested.
        BlockLayer.Show("BlockLayer2");

        m_groundScroll.StopAutoScroll();
        //屏蔽入口
        yield return new WaitForSeconds(0.15f); //这个时间自定义

        GameAudio.Instance.PlayCommonButton();

        Transform star = m_stars[touchIndex - 1];
        // The target is almost the star's own position, so DOLocalJump makes it hop twice in place
        // over 2s.
        Vector3 toPos = star.localPosition + new Vector3(0, 0.0002f, 0);
        if (star)
        {
            star.DOKill();
            star.DOLocalJump(toPos, 1, 2, 2f, false);

            m_tapParticle.transform.position = star.position;
            m_tapParticle.Play();
        }

        // Matches the 2s jump so the scene change starts after the bounce finishes.
        yield return new WaitForSeconds(2f);
        LoadNextLv();
        BlockLayer.Remove(0);        
    }

    void ReloadState()
    {
        // Negative progress is treated as 0. Stars above the completed index are tinted grey and
        // their colliders disabled. With 0, entries 1 and 2 are disabled; with 1, only entry 2;
        // with 2 or more, none. Only the first three entries are ever touched.
        int mapUnlocked = UnlockManager.GetMapDone();
        if(mapUnlocked<0)
        {
            mapUnlocked = 0;
        }

        for (int i = mapUnlocked+1; i < 3; i++)
        {
            SpriteRenderer spR = m_stars[i].GetComponent<SpriteRenderer>();
            if(spR)
            {
               spR.color = new Color32(190, 190, 190, 255);
            }

            BoxCollider2D boxC = m_clicks[i].GetComponent<BoxCollider2D>();
            if(boxC)
            {
                boxC.enabled = false;
            }
        }
    }

    IEnumerator AnimState()
    {
        yield return new WaitForSeconds(0);
        if (m_HaveUnlockMap)
        {
            yield return new WaitForSeconds(0.5f);
        }
    }

    void InitDO()
    {
        // Paired with the removal in OnDisable; calling Init twice would register OnClick twice.
        SpriteLayerInputManager.Instance.OnTouchDown += OnClick;
    }

    bool IsFirstState()
    {
        return false;
    }

    public IEnumerator StartAnim()
    {
        GameAudio.Instance.PlayVO(GameAudio.VOType.VO_Map);

        // Entering from home scrolls in from the right, then clears the flag so later entries
        // scroll to the current map instead.
        if (MapManager.isHomeEnter)
        {
            m_groundScroll.SetPostionToRight();
            yield return StartCoroutine(m_groundScroll.ScrollToLeft(3f));
            MapManager.isHomeEnter = false;
        }
        else
        {
            m_groundScroll.SetPostionToLv(UnlockManager.currentMap);

            yield return StartCoroutine(m_groundScroll.ScrollAuto());
        }

        yield return new WaitForSeconds(0.5f);
    }

    public void UnlockLevels()
    {
        // Every click target that carries a MapTouchLock is unlocked and saved.
        for (int i = 0; i < m_clicks.Length; i++)
        {
            var tou = m_clicks[i].GetComponent<MapTouchLock>();
            if (tou)
            {
                tou.Unlock();
            }
        }
    }

    private void OnDisable()
    {
        // Checked because the input manager may already be destroyed during scene teardown.
        if (SpriteLayerInputManager.Instance)
        {
            SpriteLayerInputManager.Instance.OnTouchDown -= OnClick;
        }
    }
}
