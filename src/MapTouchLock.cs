/*
 * Adds an optional IAP or video lock to a tappable map or character object, based on the unlock
 * status saved under the object's id. While locked, a child SpriteRenderer icon is shown. OnClick
 * returns false as long as that icon exists and opens the matching popup; callers go ahead with
 * their own action only when it returns true. Unlock saves the status and removes the icon.
 * OnUnlock, the callback handed to the video popup, also plays a sound, a particle and a scale
 * bounce.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[DisallowMultipleComponent]
public class MapTouchLock : MonoBehaviour
{
    public enum LockType
    {
        None = 0,
        Iap = 1,
        Video = 2
    }

    Transform target;
    public string id;
    public LockType lockType = LockType.None;
    public Sprite iapUnlockSprite;
    public Sprite adUnlockSprite;
    public Material unlockMat;
    public Vector2 lockImgPos;
    protected SpriteRenderer m_lockImg;
    public SpriteRenderer lockImg
    {
        get
        {
            return m_lockImg;
        }
        set
        {
            m_lockImg = value;
        }
    }

    [Header("Unlock Settting")]
    public IapPopup.IapShopType iapShopType = IapPopup.IapShopType.Full_Level;
    public float lockImgScale = 1;
    bool m_touchEnable = true;
    void Start()
    {
        // Without an explicit id, the key comes from the object name; an object named "Star2"
        // would be saved as "tool_Star2".
        if(string.IsNullOrEmpty(id))
        {
            id = "tool_" + this.gameObject.name;
        }

        if (target == null)
            target = this.transform;

        if (lockType != LockType.None && !UnlockManager.instance.GetMapSceneUnlockStatus(id))
        {
            SetLocked();
        }
    }

    public void ReloadLockState()
    {
        // Clears any icon first. SetLocked only builds an icon when none exists, so an icon left
        // from before would otherwise survive a change to the saved status.
        SetUnlocked();
        // 从data获取解锁状态
        if (lockType != LockType.None && !UnlockManager.instance.GetMapSceneUnlockStatus(id))
        {
            SetLocked();
        }
    }

    public bool OnClick()
    {
        // The icon's presence is the lock state. With no icon, or with LockType.None, the click
        // passes through and the method returns true.
        if (m_lockImg != null && lockType != LockType.None)
        {
            AudioManager.Instance.PlaySoundEffect("sound/button");
            if (lockType == LockType.Video
                && m_lockImg.sprite == adUnlockSprite)
            {
                ShowVideoAlert();
            }
            else if (lockType == LockType.Iap
                && m_lockImg.sprite == iapUnlockSprite)
            {
                ShowIapPopup();
            }

            // Any locked click is swallowed, even when the sprite matches neither branch and no
            // popup opens.
            return false;
        }

        return true;
    }

    public bool IsAdsUnlockType()
    {
        // Only checks that an icon exists and an ad sprite is assigned; lockType is not consulted.
        if (m_lockImg && adUnlockSprite != null)
        {
            return true;
        }

        return false;
    }

    void ShowVideoAlert()
    {
        Transform iapPopup = MonoBehaviour.Instantiate<Transform>(Resources.Load<Transform>("IapPopup"));
        iapPopup.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform);
        iapPopup.localScale = Vector3.one;
        iapPopup.localPosition = Vector3.zero;
        var popup = iapPopup.GetComponent<IapPopup>();
        popup.shopType = this.iapShopType;
        // Gives the popup this lock's id and OnUnlock, so the save and animation run only if that
        // callback is invoked.
        popup.SetVideoUnlockCallback(this.id, OnUnlock);
    }

    void ShowIapPopup()
    {
        Transform iapPopup = MonoBehaviour.Instantiate<Transform>(Resources.Load<Transform>("IapPopup"));
        iapPopup.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform);
        iapPopup.localScale = Vector3.one;
        iapPopup.localPosition = Vector3.zero;
    }

    void OnUnlock()
    {
        Unlock();

        AudioManager.Instance.PlaySoundEffect("UI/KeyUnlock");
        Transform effect = MonoBehaviour.Instantiate<Transform>(Resources.Load<Transform>("IconParticle"));
        effect.transform.SetParent(this.transform);
        effect.transform.localScale = Vector3.one;
        effect.transform.localPosition = Vector3.zero;
        MonoBehaviour.Destroy(effect.gameObject, 3.0f);

        //播放图标的动画效果
        DG.Tweening.Sequence seq = DG.Tweening.DOTween.Sequence();
        // Both targets read localScale.x while the sequence is being built, before any tween runs.
        // A scale of 1 therefore grows to 1.2 over 0.2s and returns to 1 over another 0.2s.
        seq.Append(this.transform.DOScale(this.transform.localScale.x + 0.2f, 0.2f));
        seq.Append(this.transform.DOScale(this.transform.localScale.x, 0.2f));
        seq.Play();
    }

    public void Unlock()
    {
        UnlockManager.instance.SaveMapSceneUnlocked(id);
        SetUnlocked();
    }

    // 设置为解锁状态
    public void SetUnlocked()
    {
        if (adUnlockSprite != null && m_lockImg)
        {
            // The reference is cleared right away so OnClick and SetLocked treat the object as
            // unlocked from this point on.
            GameObject.Destroy(m_lockImg.gameObject);
            m_lockImg = null;
        }
        m_touchEnable = true;
    }
    // 设置为非解锁状态
    public void SetLocked()
    {
        // The icon is built only when an ad sprite is assigned, and it always uses that sprite
        // whatever the lock type.
        if (adUnlockSprite != null && m_lockImg == null)
        {
            GameObject lockIcon = new GameObject("lockImg");
            m_lockImg = lockIcon.AddComponent<SpriteRenderer>();
            m_lockImg.sprite = adUnlockSprite;
            m_lockImg.sortingOrder = 120;
            m_lockImg.transform.SetParent(transform);
            // The offset is scaled together with the icon; lockImgPos (0.5, 1) with lockImgScale 2
            // places the icon at (1, 2).
            m_lockImg.transform.localPosition = lockImgPos * lockImgScale;
            m_lockImg.transform.localScale = Vector3.one * lockImgScale;
        }
        m_touchEnable = false;
    }
}
