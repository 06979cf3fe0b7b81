using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// An icon on a tool's bar. A click raises onClickEvent; while the icon is locked a click opens the
/// shop instead, and only Unlock (after a purchase) lets it through.
/// </summary>
public class ToolIconButton : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent onClickEvent = new UnityEvent();
    public bool isLocked;
    // Shown while the icon is locked.
    public Transform m_lock;

    void Start()
    {
        // Contents bought before this screen opened stay unlocked.
        if (isLocked && UnlockManager.instance.IsPurchased(IapPopup.IapShopType.Full_Decora))
        {
            Unlock(false);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isLocked)
        {
            IapPopup shop = BasePopUp.ShowGameCanvas<IapPopup>("IapPopup", transform);
            shop.shopType = IapPopup.IapShopType.Full_Decora;
            return;
        }
        onClickEvent.Invoke();
    }

    public void Unlock(bool anim)
    {
        isLocked = false;
        if (m_lock)
        {
            m_lock.gameObject.SetActive(false);
        }
        if (anim)
        {
            // A short pulse: up by 0.2 and back over 0.4 s.
            float scale = transform.localScale.x;
            Sequence seq = DOTween.Sequence();
            seq.Append(transform.DOScale(scale + 0.2f, 0.2f));
            seq.Append(transform.DOScale(scale, 0.2f));
            seq.Play();
        }
    }
}
