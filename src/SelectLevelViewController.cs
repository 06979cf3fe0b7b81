/*
 * The select-level page's view, whose Init leaves it as built.
 */
using UnityEngine;

public class SelectLevelViewController : BaseView
{
    public void Init()
    {
    }
}
