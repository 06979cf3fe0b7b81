using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The image cache shared by pages, popups and views, and the preload of the images a page lists.
/// </summary>
public class BasePageManager : MonoBehaviour
{
    public static Dictionary<string, Sprite> loadedSprite = new Dictionary<string, Sprite>();
    public static Dictionary<string, Texture2D> loadedTexture2D = new Dictionary<string, Texture2D>();
    // One-shot hand-offs from one page to the next, e.g. "UnlockedMap".
    public static Dictionary<string, object> sharedData = new Dictionary<string, object>();
    // Paths kept in the cache when the page that loaded them is destroyed.
    public static List<string> loadSpriteMarkNoDestory = new List<string>();

    [Header("Preload")]
    public List<string> preloadSprites = new List<string>();
    public List<string> preloadTextures = new List<string>();

    // Paths this object put into the cache; they leave it with the object.
    List<string> m_loadedPaths = new List<string>();

    protected void AppendLoadSprite(string path)
    {
        preloadSprites.Add(path);
    }

    protected IEnumerator PreloadImages()
    {
        m_loadedPaths = new List<string>();
        return LoadImages(preloadSprites, preloadTextures, m_loadedPaths);
    }

    /// <summary>
    /// Loads the paths not cached yet into loadedSprite and loadedTexture2D; the new ones are added
    /// to loaded.
    /// </summary>
    public static IEnumerator LoadImages(List<string> sprites, List<string> textures, List<string> loaded)
    {
        // All requests start at once, then each is waited for.
        Dictionary<string, WWW> spriteLoads = new Dictionary<string, WWW>();
        Dictionary<string, WWW> textureLoads = new Dictionary<string, WWW>();
        foreach (string path in sprites)
        {
            if (!loadedSprite.ContainsKey(path) && !spriteLoads.ContainsKey(path))
                spriteLoads[path] = new WWW(ImageUrl(path));
        }
        foreach (string path in textures)
        {
            if (!loadedTexture2D.ContainsKey(path) && !textureLoads.ContainsKey(path))
                textureLoads[path] = new WWW(ImageUrl(path));
        }

        foreach (KeyValuePair<string, WWW> load in spriteLoads)
        {
            yield return load.Value;
            if (!loadedSprite.ContainsKey(load.Key))
            {
                loadedSprite[load.Key] = CreateSprite(load.Value.texture);
                loaded.Add(load.Key);
            }
        }
        foreach (KeyValuePair<string, WWW> load in textureLoads)
        {
            yield return load.Value;
            if (!loadedTexture2D.ContainsKey(load.Key))
            {
                loadedTexture2D[load.Key] = load.Value.texture;
                loaded.Add(load.Key);
            }
        }
    }

    public static IEnumerator LoadImage(string path, Action<Texture2D> done)
    {
        WWW www = new WWW(ImageUrl(path));
        yield return www;
        done(www.texture);
    }

    public static Sprite CreateSprite(Texture2D tex)
    {
        return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }

    // Images live under StreamingAssets.
    static string ImageUrl(string path)
    {
        string url = Application.streamingAssetsPath + "/" + path;
        if (!url.Contains("://"))
        {
            url = "file://" + url;
        }
        return url;
    }

    public static void ReleaseImages(List<string> loaded)
    {
        foreach (string path in loaded)
        {
            if (!loadSpriteMarkNoDestory.Contains(path))
            {
                loadedSprite.Remove(path);
                loadedTexture2D.Remove(path);
            }
        }
        loaded.Clear();
    }

    protected virtual void OnDestroy()
    {
        ReleaseImages(m_loadedPaths);
    }
}
