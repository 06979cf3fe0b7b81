/*
 * Shared target of MoreGameManagerScript. Its path getters return empty strings and getIconsPath
 * returns null. refresh, show and setGameObjectName have empty bodies, so calling them has no
 * effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class TALTANORMoreGamesAdapter
{
	private static string _methodSetGameObjectName = "setGameObjName";
	private static string _methodGetButtonImagePath = "getButtonImagePath";
	private static string _methodGetDefaultAppIconPath = "getDefaultAppIconPath";
	private static string _methodGetFirstAppIconPath = "getFirstAppIconPath";
	private static string _methodGetSmallButtonImagePath = "getSmallButtonImagePath";
	private static string _methodShow = "show";
	private static string _methodGetIconsPath = "getIconsPathForUntiy3D";
	private static string _methodRefresh = "init";
	private static TALTANORMoreGamesAdapter _instance;

	public TALTANORMoreGamesAdapter ()
	{
	}

	public static TALTANORMoreGamesAdapter getInstance ()
	{
		// Creates the instance on first call. The constructor is public, so separately constructed
		// objects bypass this shared instance.
		if (_instance == null) {
			_instance = new TALTANORMoreGamesAdapter ();
		}

		return _instance;
	}

	public void setGameObjectName (string name)
	{
	}

	public List<string> getIconsPath ()
	{
		// Returns null, not an empty list.
		return null;
	}

	public string getButtonImagePath ()
	{
		return "";
	}

	public string getDefaultAppIconPath ()
	{
		return "";
	}

	public string getFirstAppIconPath ()
	{
		return "";
	}

	public string getSmallButtonImagePath ()
	{
		return "";
	}

	public void refresh ()
	{
	}

	/// <summary>
	/// animation defaults to 2, the same default that MoreGameManagerScript.show uses.
	/// </summary>
	public void show (int animation = 2)
	{
	}
}
