using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Collections;
using DG.Tweening;

/// <summary>
/// A popup made from a Resources prefab under the canvas: preloads its images, then OnStart and
/// OnShow; Close raises onCloseEvent and removes it.
/// </summary>
public class BasePopUp : BasePageManager
{
    public UnityEvent onCloseEvent = new UnityEvent();

    Transform m_from;

    public static T Show<T>(string prefabName) where T : BasePopUp
    {
        return Show<T>(prefabName, null);
    }

    public static T Show<T>(string prefabName, Transform from) where T : BasePopUp
    {
        Canvas canvas = FindObjectOfType<Canvas>();
        return Create<T>(prefabName, canvas ? canvas.transform : null, from);
    }

    // Under the game's own canvas, the one tagged "Canvas".
    public static T ShowGameCanvas<T>(string prefabName, Transform from) where T : BasePopUp
    {
        GameObject canvas = GameObject.FindGameObjectWithTag("Canvas");
        return Create<T>(prefabName, canvas ? canvas.transform : null, from);
    }

    static T Create<T>(string prefabName, Transform parent, Transform from) where T : BasePopUp
    {
        T popup = Instantiate(Resources.Load<T>(prefabName));
        popup.transform.SetParent(parent, false);
        popup.transform.localPosition = Vector3.zero;
        popup.transform.localScale = Vector3.one;
        popup.m_from = from;
        return popup;
    }

    // The caller sets up the popup it was given before this runs.
    IEnumerator Start()
    {
        yield return StartCoroutine(PreloadImages());
        OnStart();
        // What was bought before the popup opened holds here too.
        if (UnlockManager.instance.IsPurchased(IapPopup.IapShopType.Full_Decora))
            OnUnlockContents();
        OnShow();
    }

    protected virtual void OnStart()
    {
    }

    // Scales in, from the button that opened it when there is one.
    protected virtual void OnShow()
    {
        if (m_from)
        {
            Vector3 to = transform.position;
            transform.position = m_from.position;
            transform.DOMove(to, 0.3f);
        }
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
    }

    protected virtual void OnUnlockContents()
    {
    }

    public virtual void Close()
    {
        onCloseEvent.Invoke();
        Destroy(gameObject);
    }

    protected IEnumerator LoadSpriteAndReplace(string path, Image target, Action<Texture2D> done)
    {
        Texture2D tex = null;
        yield return StartCoroutine(LoadImage(path, (obj) => { tex = obj; }));
        target.sprite = CreateSprite(tex);
        if (done != null)
        {
            done(tex);
        }
    }

    // A recorded purchase reaches the open popups.
    public static void TellUnlockContents()
    {
        foreach (BasePopUp popup in FindObjectsOfType<BasePopUp>())
        {
            popup.OnUnlockContents();
        }
    }
}
