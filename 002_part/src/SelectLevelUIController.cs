using UnityEngine;

public class SelectLevelUIController : BaseView
{
    public void Init()
    {
    }
}
