/*
 * Singleton target of AnalyticsSDKScript. The session, event, screen and debug setters have empty
 * bodies, so they accept any arguments, including null strings, without effect. getDebugMode
 * returns true regardless of any earlier setDebugMode call.
 */
using UnityEngine;
using System;

public class TALTANORAnalyticsAdapter {
	private static string _methodStartSession = "startSession";
	private static string _methodStartAllSession = "startAllSessions";
	private static string _methodEndSession = "endSession";
	private static string _methodSendEvent = "sendEvent";
	private static string _methodSendScreen = "sendScreenEvent";
	private static string _methodSetDebugMode = "setDebugMode";
	private static string _methodGetDebugMode = "getDebugMode";
	private static string _methodSetGameObjName = "setGameObjName";
	private static TALTANORAnalyticsAdapter _instance;
	private string _gameObjName;

	private TALTANORAnalyticsAdapter ()
	{
	}

	public static TALTANORAnalyticsAdapter getInstance ()
	{
		// Because the constructor is private, this method is the only way to get an instance, and
		// its first call creates it.
		if (_instance == null) {
			_instance = new TALTANORAnalyticsAdapter ();
		}
		return _instance;
	}

	public void startSession (int type)
	{
	}

	public void startAllSession ()
	{
	}

	public void endSession ()
	{
	}

	public void sendEvent (string action, string label)
	{
	}

	public void sendEvent (string category, string action, string label, long value)
	{
	}

	public void sendScreen (string screenName)
	{
	}

	public void setDebugMode (bool debug)
	{
	}

	public bool getDebugMode ()
	{
		return true;
	}

	public void setGameObjName(String name) 
	{
	}
}
