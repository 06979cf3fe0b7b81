/*
 * Character selection handlers. OnClickItem checks the tapped item's MapTouchLock, records the
 * chosen character and its initial match indexes, plays a voice line, and loads the Map with flags
 * that make the map scroll in from the right. UnlockLevels unlocks every Full_Level lock under the
 * Charaters node, including inactive ones. The view controller only provides an empty Init.
 */
using UnityEngine;
using DG.Tweening;

public class SelectCharaterUIController : BaseView
{
    public void Init()
    {
    }

    public void OnClickItem(int index)
    {
        // A locked character opens her shop or video popup instead.
        Transform item = TransformKit.findChild(transform, "Charaters->" + index);
        // If no child matches the "Charaters->index" path, no lock check happens and the selection
        // goes ahead.
        MapTouchLock locker = item ? item.GetComponent<MapTouchLock>() : null;
        if (locker && !locker.OnClick())
        {
            return;
        }
        GameAudio.Instance.PlayCommonButton();

        // Indices 1 to 4 map to the four characters; any other index still reaches the map load
        // below with the character unchanged.
        switch (index)
        {
            case 1:
                GameState.Instance.SetCharater(GameState.Charater.Charater1);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater1);
                GameAudio.Instance.PlayVO(18);
                break;
            case 2:
                GameState.Instance.SetCharater(GameState.Charater.Charater2);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater2);
                GameAudio.Instance.PlayVO(19);
                break;
            case 3:
                GameState.Instance.SetCharater(GameState.Charater.Charater3);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater3);
                GameAudio.Instance.PlayVO(20);
                break;
            case 4:
                GameState.Instance.SetCharater(GameState.Charater.Charater4);
                GameState.Instance.SetMatchInitIndexs(GameState.Charater.Charater4);
                GameAudio.Instance.PlayVO(21);
                break;
        }
        // isHomeEnter makes the map's StartAnim scroll from the right edge, and StartAnim clears
        // it again.
        MapManager.isHomeEnter = true;
        MapManager.isModeOrCharaterEnter = true;
        Loading.Create("Map", 1f);
    }

	public void UnlockLevels()
	{
		var parent = TransformKit.findChild (transform, "Charaters");
		// Passing true includes inactive characters, so hidden items are unlocked too.
		MapTouchLock[] locker = parent.GetComponentsInChildren<MapTouchLock> (true);
		for (int i = 0; i < locker.Length; i++) 
		{
			// Locks of other shop types stay locked.
			if (locker [i].iapShopType == IapPopup.IapShopType.Full_Level) 
			{
				locker [i].Unlock ();
			}
		}

	}
}

public class SelectCharaterViewController : BaseView
{
    public void Init()
    {
    }
}
