using UnityEngine;

/// <summary>
/// Asks for a rating; once rate is clicked the game never asks again (RateUsClicked).
/// The later button is wired to Close.
/// </summary>
public class RateUsPopUp : BasePopUp
{
    public void OnClickRate()
    {
        GameAudio.Instance.PlayCommonButton();
        PlayerPrefs.SetInt("RateUsClicked", 1);
        PluginManager.Instance.RateUs();
        Close();
    }
}
