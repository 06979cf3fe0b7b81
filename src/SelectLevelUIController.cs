using UnityEngine;

public class SelectLevelUIController : BaseView
{
    public void Init()
    {
    }

    /// <summary>
    /// Level n (1 to 6) of the subject the map set: its target, and a design that starts from the
    /// character's initial look.
    /// </summary>
    public void OnClickItem(int index)
    {
        GameAudio.Instance.PlayCommonButton();
        GameState.Level level = (GameState.Level)((GameState.Instance.GetSubjectIndex() - 1) * 6 + index);
        GameState.Instance.SetLevel(level);
        GameState.Instance.SetTargetIndexs(level);
        GameState.Instance.SetMatchCustomIndexsSameToInitIndexs();
        Loading.Create("Hair", 1f);
    }
}
