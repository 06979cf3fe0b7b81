using UnityEngine;

/// <summary>
/// Entering a module (a screen): the analytics screen event, and the banner shown or hidden.
/// </summary>
public class ModuleManager
{
    static ModuleManager s_instance;

    public static ModuleManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new ModuleManager();
            }
            return s_instance;
        }
    }

    public void EnterModule(string name, bool showBanner = false)
    {
        Debug.Log("Enter module: " + name);
        PluginManager.Instance.SendScreenEvent(name);
        if (showBanner)
        {
            PluginManager.Instance.ShowBanner();
        }
        else
        {
            PluginManager.Instance.HideBanner();
        }
    }
}
