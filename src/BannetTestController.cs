using UnityEngine;

/// <summary>
/// The banner's placeholder: it stands where the ad banner shows and is hidden once ads are removed.
/// </summary>
public class BannetTestController : MonoBehaviour
{
    static BannetTestController s_instance;

    public static BannetTestController Instance
    {
        get
        {
            if (!s_instance)
            {
                GameObject go = new GameObject("BannetTestController");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<BannetTestController>();
            }
            return s_instance;
        }
    }

    void Awake()
    {
        s_instance = this;
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }
}
