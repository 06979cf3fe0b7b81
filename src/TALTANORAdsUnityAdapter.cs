/*
 * Lazily created singleton that AdsManagerScript calls on Android and iPhone. Its ad methods have
 * empty bodies or return fixed values: showAd gives false and getBannerSize gives a zero vector,
 * whatever the arguments.
 */
using UnityEngine;
using System;

public class TALTANORAdsUnityAdapter {
	private static TALTANORAdsUnityAdapter _instance;
	private string _gameObjName;
	private string _methodShowAd = "showAd";
	private string _methodRemoveAd = "removeAd";
	private string _methodPosition = "setBannerPosition";
	private string _methodSetGameObjName = "setGameObjName";
	private string _methodGetBannerWidth = "getAdBannerWidth";
	private string _methodGetBannerHeight = "getAdBannerHeight";

	private TALTANORAdsUnityAdapter ()
	{
	}

	public static TALTANORAdsUnityAdapter getInstance ()
	{
		// Creates the instance on the first call and returns the same one afterwards. The private
		// constructor keeps other code from making a second one.
		if (_instance == null) {
			_instance = new TALTANORAdsUnityAdapter ();
		}
		return _instance;
	}

	public bool showAd (int adType)
	{
		return false;
	}

	public void removeAd (int adType)
	{
	}

	public void setPosition (int adType, int bannerPosition)
	{
	}

	public void setGameObjName (String name) 
	{
	}

	public Vector2 getBannerSize (int adType)
	{
		return new Vector2 (0, 0);
	}
}
