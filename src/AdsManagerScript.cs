/*
 * Gives game code one ads object that passes ad type and position ints and a game object name to
 * the shared TALTANORAdsUnityAdapter instance. Each method checks Application.platform at call
 * time, so in the Unity editor the getters fall back to false or a zero vector. No state is kept
 * here. The adapter singleton is fetched on every call, so separate AdsManagerScript objects all
 * reach the same adapter.
 */
using UnityEngine;

/// <summary>
/// Thin facade over TALTANORAdsUnityAdapter; every call is forwarded only on Android or iPhone and
/// is a no-op or default elsewhere.
/// </summary>
public class AdsManagerScript
{
	public AdsManagerScript()
	{
	}
	/// <summary>
	/// On device the name is passed through unchanged; off device it is dropped and not stored
	/// anywhere.
	/// </summary>
	public void SetGameObjectName( string gameObjectName )
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			TALTANORAdsUnityAdapter.getInstance ().setGameObjName (gameObjectName);
		}
	}

	public bool ShowAd( int adType )
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) 
		{
			// Returns the adapter's answer on device. Off device it returns false without any
			// call, so false covers both cases.
			return TALTANORAdsUnityAdapter.getInstance ().showAd (adType);
		} 
		else
		{ 
			return false;
		}
	}

	public void RemoveAd (int adType)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORAdsUnityAdapter.getInstance().removeAd(adType);
		}
	}

	public void SetPosition( int adType, int positionType )
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORAdsUnityAdapter.getInstance().setPosition(adType, positionType);
		}
	}

	public Vector2 GetBannerSize ()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// Asks the adapter with the fixed argument 2720; the shown adapter returns (0,0) for
			// any argument.
			return TALTANORAdsUnityAdapter.getInstance().getBannerSize(2720);
		}
		else {
			return new Vector2(0,0);
		}
	}

	public void UnityIsReady() {
	}
}
