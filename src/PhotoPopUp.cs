using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the capture of the design on screen; save puts it into the photo album.
/// </summary>
public class PhotoPopUp : BasePopUp
{
    public RawImage m_photo;
    Texture2D m_texture;

    protected override void OnStart()
    {
        base.OnStart();

        m_texture = CurrentView().CaptureDesign();
        m_photo.texture = m_texture;
    }

    // The design view of the live screen: Dressup, Makeup or Hair.
    static BaseView CurrentView()
    {
        if (DressupManager.Instance)
        {
            return DressupManager.Instance.viewController;
        }
        if (MakeupManager.Instance)
        {
            return MakeupManager.Instance.viewController;
        }
        return HairManager.Instance.viewController;
    }

    public void OnClickSave()
    {
        GameAudio.Instance.PlayCommonButton();
        PluginManager.Instance.SaveToAlbum(m_texture);
    }
}
