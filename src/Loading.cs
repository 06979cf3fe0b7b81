using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// The loading between screens: its drop covers the screen, then it loads the scene, waits for the
/// scene's page to preload and Init (and delay more), then the drop's dismissal removes it and the
/// page hears OnLoadingRemoved.
/// </summary>
public class Loading : MonoBehaviour
{
    // The loading up now, null when none.
    public static Loading current;

    // The drop falls in over this time; the scene below changes once it covers the screen.
    const float DROP_IN_TIME = 1f;

    // The launch loading is up from the game's first frame: there is no screen to cover.
    public bool isLaunchLoading;
    // Seconds the loading stays up once the page is ready.
    public float delay;

    string m_scene;
    LoadingDropController m_drop;
    GamePageManager m_page;

    public static void Create(string scene, float delay = 0)
    {
        Make("Loading", scene, delay);
    }

    // The studio's loading, the one the game starts with.
    public static Loading CreateStudio(string scene, float delay)
    {
        return Make("StudioLoading", scene, delay);
    }

    static Loading Make(string name, string scene, float delay)
    {
        GameObject go = new GameObject(name);
        DontDestroyOnLoad(go);
        Loading loading = go.AddComponent<Loading>();
        loading.m_scene = scene;
        loading.delay = delay;

        // The drop is the covering image; its dismissal comes back to DropWillDismiss.
        GameObject drop = new GameObject("Drop");
        drop.transform.SetParent(go.transform, false);
        loading.m_drop = drop.AddComponent<LoadingDropController>();
        loading.m_drop.m_loading = loading;

        current = loading;
        return loading;
    }

    IEnumerator Start()
    {
        // isLaunchLoading and delay may be set after CreateStudio returns: read only from here on.
        if (!isLaunchLoading)
        {
            yield return new WaitForSeconds(DROP_IN_TIME);
        }
        SceneManager.LoadScene(m_scene);
        // The scene's objects start in the next frame.
        yield return null;

        m_page = FindObjectOfType<GamePageManager>();
        while (m_page && !m_page.isReady)
        {
            yield return null;
        }
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        // The drop's dismissal, an animation event on the device.
        m_drop.OnMirrorWillDisMiss();
    }

    public void DropWillDismiss()
    {
        current = null;
        Destroy(gameObject);
        if (m_page)
        {
            m_page.LoadingRemoved();
        }
    }
}
