/*
 * Resolves Java objects through Unity's JNI bridge: the current Unity activity, and the static
 * instance field of six Java manager classes named by the string fields. Each accessor builds an
 * AndroidJavaClass on first use, reads the static field and caches the result in a static field,
 * so later calls reuse the same AndroidJavaObject. getObj is the exception and resolves the
 * activity afresh on every call. AndroidJavaClass needs an Android runtime, and no platform check
 * is made here, so callers must guard.
 */
using UnityEngine;

public class AndroidHelper {
	private static AndroidHelper _instance;

	/// <summary>
	/// These are fully qualified Java class names. Each one is read by one accessor below, which
	/// looks up a static field named instance on that class.
	/// </summary>
	private static string _internalClassName = "com.common.android.InternalInterfaceManager";
	private static string _adsManagerClassName = "com.common.android.ads.AdsManager";
	private static string _analyticsManagerClassName = "com.common.android.analyticscenter.AnalyticsManager";
	private static string _permissionManagerClassName = "com.common.android.permission.PermissionHelper";
	private static string _moregameManagerClassName = "com.common.android.moregame.MoreGames";
	private static string _iapManagerClassName = "com.common.android.iap.SSCIAPHelper";


	/// <summary>
	/// Per-instance cache of the current activity. Because the constructor is private and
	/// getInstance hands out one object, this acts as a single shared cache.
	/// </summary>
	private AndroidJavaObject _androidJavaObj = null;
	/// <summary>
	/// Static caches, each null until its accessor runs once; this class never resets them
	/// afterwards.
	/// </summary>
	private static AndroidJavaObject _internalJavaObj = null;
	private static AndroidJavaObject _adsManagerJavaObj = null;
	private static AndroidJavaObject _analyticsManagerJavaObj = null;
	private static AndroidJavaObject _permissonManagerJavaObj = null;
	private static AndroidJavaObject _moregameManagerJavaObj = null;
	private static AndroidJavaObject _iapManagerJavaObj = null;

	private AndroidHelper ()
	{
	}

	public static AndroidHelper getInstance ()
	{
		if (_instance == null) {
			_instance = new AndroidHelper ();
		}
		return _instance;
	}

	public AndroidJavaObject getAndroidJavaObject ()
	{
		// Reads UnityPlayer.currentActivity once and returns the cached object afterwards. If the
		// lookup yields null, the next call tries again, because the cache test is a null check.
		if (_androidJavaObj == null) {
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			_androidJavaObj = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		}
		return _androidJavaObj;
	}

	/// <summary>
	/// Unlike getAndroidJavaObject, this makes a new AndroidJavaClass and a new lookup on each call
	/// and keeps nothing.
	/// </summary>
	public static AndroidJavaObject getObj ()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		return unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
	}

	/// <summary>
	/// Lazily looks up the Java class's static instance field. The other five manager accessors
	/// below follow the same pattern, each with its own class name and cache.
	/// </summary>
	public static AndroidJavaObject getInternalAndroidObject ()
	{
		if (_internalJavaObj == null) {
			AndroidJavaClass javaClass  = new AndroidJavaClass (_internalClassName);
			_internalJavaObj = javaClass.GetStatic<AndroidJavaObject> ("instance");
		}
		return _internalJavaObj;
	}

	public static AndroidJavaObject getAdsManagerAndroidObject ()
	{
		if (_adsManagerJavaObj == null) {
			AndroidJavaClass javaClass  = new AndroidJavaClass (_adsManagerClassName);
			_adsManagerJavaObj = javaClass.GetStatic<AndroidJavaObject> ("instance");
		}
		return _adsManagerJavaObj;
	}

	public static AndroidJavaObject getAnalyticsManagerAndroidObject ()
	{
		if (_analyticsManagerJavaObj == null) {
			AndroidJavaClass javaClass  = new AndroidJavaClass (_analyticsManagerClassName);
			_analyticsManagerJavaObj = javaClass.GetStatic<AndroidJavaObject> ("instance");
		}
		return _analyticsManagerJavaObj;
	}

	public static AndroidJavaObject getPermissionManagerAndroidObject ()
	{
		if (_permissonManagerJavaObj == null) {
			AndroidJavaClass javaClass  = new AndroidJavaClass (_permissionManagerClassName);
			_permissonManagerJavaObj = javaClass.GetStatic<AndroidJavaObject> ("instance");
		}
		return _permissonManagerJavaObj;
	}

	public static AndroidJavaObject getMoregamesManagerAndroidObject ()
	{
		if (_moregameManagerJavaObj == null) {
			AndroidJavaClass javaClass  = new AndroidJavaClass (_moregameManagerClassName);
			_moregameManagerJavaObj = javaClass.GetStatic<AndroidJavaObject> ("instance");
		}
		return _moregameManagerJavaObj;
	}

	public static AndroidJavaObject getIapManagerAndroidObject ()
	{
		if (_iapManagerJavaObj == null) {
			AndroidJavaClass javaClass  = new AndroidJavaClass (_iapManagerClassName);
			_iapManagerJavaObj = javaClass.GetStatic<AndroidJavaObject> ("instance");
		}
		return _iapManagerJavaObj;
	}
}
