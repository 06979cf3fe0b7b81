using UnityEngine;

/// <summary>
/// Shares TALTANORInternalAdapter with RateToolScript and InternalSDKManagerScript, so setting a
/// game object name here also affects those.
/// </summary>
public class NewsBlastScript
{
	public NewsBlastScript ()
	{
	}

	public void SetGameObjectNameForNB (string gameObjectName)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORInternalAdapter.getInstance().setGameObjName(gameObjectName);
		}
	}

	/// <summary>
	/// isDebugMode is not forwarded.
	/// </summary>
	public void StartNews (bool isDebugMode = false)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORInternalAdapter.getInstance().doNewsBlast ();
		}
	}

	public void CancelShowNewsBlast ()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORInternalAdapter.getInstance().cancelShowNewsBlast ();
		}
	}
}
