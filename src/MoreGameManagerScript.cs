/*
 * Exposes the more-games screen to game code: asset path getters, a refresh call and a show call.
 * Each is handed to the shared TALTANORMoreGamesAdapter instance when Application.platform is
 * Android or iPhone. Off device the string getters return string.Empty and getIconsPath returns
 * null, so callers must cope with both an empty path and a missing list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoreGameManagerScript
{
	public MoreGameManagerScript ()
	{
	}

	public void setGameObjectNameForMGM (string gameObjectName)
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORMoreGamesAdapter.getInstance ().setGameObjectName (gameObjectName);
		}
	}

	public List<string> getIconsPath()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			return TALTANORMoreGamesAdapter.getInstance().getIconsPath();
		}
		// Off device this returns null rather than an empty list, so iterating the result without
		// a null check throws NullReferenceException. The shown adapter also returns null.
		return null;
	}

	public string getButtonImagePath()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			return TALTANORMoreGamesAdapter.getInstance().getButtonImagePath();
		}
		// The image path getters all return string.Empty off device and "" from the shown adapter,
		// so both cases look the same to callers.
		return string.Empty;
	}

	public string getDefaultAppIconPath()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			return TALTANORMoreGamesAdapter.getInstance().getDefaultAppIconPath();
		}
		return string.Empty;
	}

	public string getFirstAppIconPath()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			return TALTANORMoreGamesAdapter.getInstance().getFirstAppIconPath();
		}
		return string.Empty;
	}

	public string getSmallButtonImagePath()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			return TALTANORMoreGamesAdapter.getInstance().getSmallButtonImagePath();
		}
		return string.Empty;
	}

	public void refresh()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORMoreGamesAdapter.getInstance().refresh();
		}
	}

	/// <summary>
	/// The default animation value 2 matches the adapter's own default, and the int is passed
	/// through without any range check.
	/// </summary>
	public void show(int animation = 2)
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORMoreGamesAdapter.getInstance().show(animation);
		}
	}
}
