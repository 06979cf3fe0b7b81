/*
 * Routes session start and end, events, screen views and the debug flag from game code to the
 * shared TALTANORAnalyticsAdapter instance. Each call re-checks Application.platform, so one
 * object can be used unchanged in the editor, where the setters do nothing. Nothing is cached in
 * this class.
 */
using UnityEngine;

/// <summary>
/// Analytics facade; calls reach TALTANORAnalyticsAdapter only on Android or iPhone.
/// </summary>
public class AnalyticsSDKScript {
	public AnalyticsSDKScript () 
	{
	}

	/// <summary>
	/// types is an int handed over unchanged; this class does not check its range.
	/// </summary>
	public void StartSession (int types)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORAnalyticsAdapter.getInstance().startSession(types);
		}
	}

	public void StartAllSessions () 
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORAnalyticsAdapter.getInstance().startAllSession();
		}
	}

	public void EndSession() 
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORAnalyticsAdapter.getInstance().endSession();
		}
	}

	public void SendEvent (string action, string label)
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORAnalyticsAdapter.getInstance ().sendEvent (action, label);
		}
	}

	/// <summary>
	/// Four-argument overload: value is a long passed through unchanged, and neither overload
	/// checks for null or empty strings.
	/// </summary>
	public void SendEvent (string category, string action, string label, long value) 
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORAnalyticsAdapter.getInstance ().sendEvent (category, action, label, value);
		}
	}

	public void SendScreenEvent (string screenName) 
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORAnalyticsAdapter.getInstance().sendScreen(screenName);
		}
	}

	/// <summary>
	/// bIsDebug is passed on as is. Off device it is dropped, so a later GetDebugMode still returns
	/// true.
	/// </summary>
	public void SetDebugMode (bool bIsDebug)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORAnalyticsAdapter.getInstance().setDebugMode(bIsDebug);
		}	
	}

	public bool GetDebugMode ()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			return TALTANORAnalyticsAdapter.getInstance().getDebugMode();
		}
		else {
			// Off device the answer is true, which matches the shown adapter's own return value.
			// With the adapter as shown, GetDebugMode therefore reads true on every platform.
			return true;
		}
	}
}
