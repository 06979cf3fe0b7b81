using UnityEngine;

/// <summary>
/// The SelectMode page: free play or level play, then the character select.
/// </summary>
public class SelectModeManager : GamePageManager
{
    public static SelectModeManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void OnClickFree()
    {
        SelectMode(GameState.Mode.Free);
    }

    public void OnClickLevel()
    {
        SelectMode(GameState.Mode.Level);
    }

    void SelectMode(GameState.Mode mode)
    {
        GameAudio.Instance.PlayCommonButton();
        GameState.Instance.SetMode(mode);
        Loading.Create("SelectCharater", 1f);
    }
}
