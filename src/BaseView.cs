/*
 * Loads the view's listed sprites and textures into the shared BasePageManager cache, then raises
 * OnPreloaded. The paths it newly cached are recorded in m_loadedPaths and leave the cache in
 * OnDestroy, unless they are marked to stay. Later images load one at a time and replace a
 * renderer's sprite, with an optional fade-in. CaptureDesign reads a screen rectangle centred on a
 * container into a texture, between two capture broadcasts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using BoomLagoon.Kit;

/// <summary>
/// A page's view: preloads its images on StartPreLoad and raises OnPreloaded; loads and swaps
/// images later on; captures the design.
/// </summary>
public class BaseView : MonoBehaviour
{
    public event Action OnPreloaded;

    [Header("Preload")]
    public List<string> preloadSprites = new List<string>();
    public List<string> preloadTextures = new List<string>();

    /// <summary>
    /// Only paths this view newly added to the cache, not ones already cached by another page or
    /// view.
    /// </summary>
    List<string> m_loadedPaths = new List<string>();

    public void StartPreLoad()
    {
        StartCoroutine(PreLoad());
    }

    IEnumerator PreLoad()
    {
        m_loadedPaths = new List<string>();
        yield return StartCoroutine(BasePageManager.LoadImages(preloadSprites, preloadTextures, m_loadedPaths));
        if (OnPreloaded != null)
        {
            OnPreloaded();
        }
    }

    protected IEnumerator LoadSpriteAndReplace(string path, SpriteRenderer target, Action<Texture2D> done)
    {
        Texture2D tex = null;
        yield return StartCoroutine(BasePageManager.LoadImage(path, (obj) => { tex = obj; }));
        target.sprite = BasePageManager.CreateSprite(tex);
        if (done != null)
        {
            done(tex);
        }
    }

    // Swaps the sprite, then fades the renderer in over 0.3 s.
    protected IEnumerator LoadSpriteAndReplaceFadeIn(string path, SpriteRenderer target, Action<Texture2D> done)
    {
        yield return StartCoroutine(LoadSpriteAndReplace(path, target, done));
        Color color = target.color;
        float time = 0;
        while (time < 0.3f)
        {
            color.a = time / 0.3f;
            target.color = color;
            yield return null;
            time += Time.deltaTime;
        }
        // The loop ends with alpha still below 1 (at 0.15 s it is 0.5), so full opacity is set
        // here.
        color.a = 1;
        target.color = color;
    }

    protected IEnumerator LoadTexture(string path, Action<Texture2D> done)
    {
        return BasePageManager.LoadImage(path, done);
    }

    /// <summary>
    /// The design zone as a texture; listeners of the capture events get it out of the way (the eye
    /// blink pauses).
    /// </summary>
    public Texture2D CaptureDesign()
    {
        Messenger.Broadcast("event_capture_start");

        Vector2 size = GetSaveImageZoneSize();
        Transform container = GetSaveImageContainer();
        Vector3 center = Camera.main.WorldToScreenPoint(container.position);
        // The zone is centred on the container's screen point: with the default full-screen size
        // 1920x1080 and the container at (960, 540), the rect is (0, 0, 1920, 1080).
        Rect zone = new Rect(center.x - size.x / 2, center.y - size.y / 2, size.x, size.y);

        // RGB24 drops alpha, and the size is cut to whole pixels.
        Texture2D texture = new Texture2D((int)size.x, (int)size.y, TextureFormat.RGB24, false);
        texture.ReadPixels(zone, 0, 0);
        texture.Apply();

        Messenger.Broadcast("event_capture_end");
        return texture;
    }

    protected virtual Vector2 GetSaveImageZoneSize()
    {
        return new Vector2(Screen.width, Screen.height);
    }

    protected virtual Transform GetSaveImageContainer()
    {
        return transform;
    }

    void OnDestroy()
    {
        BasePageManager.ReleaseImages(m_loadedPaths);
    }
}
