/*
 * Turns rate requests, rated-status checks and URL opening into calls on the shared
 * TALTANORInternalAdapter when running on Android or iPhone.
 */
using UnityEngine;

/// <summary>
/// Rate prompt facade over TALTANORInternalAdapter.
/// </summary>
public class RateToolScript
{
	public RateToolScript ()
	{
	}
	public void SetGameObjectNameForRT (string gameObjectName)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORInternalAdapter.getInstance().setGameObjName(gameObjectName);
		}
	}
	public void RateForID (string id, string alterMessage)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORInternalAdapter.getInstance().rateUs();
		}
	}
	public bool HasRated ()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			return TALTANORInternalAdapter.getInstance().isRated();
		}
		// Off device this returns false, while the shown adapter's isRated returns true, so
		// HasRated differs between the editor and a device.
		return false;
	}
	public void OpenUrl(string url)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// url is passed on unchanged; nothing here checks it for null or empty text.
			TALTANORInternalAdapter.getInstance().openUrl(url);
		}
	}

}
