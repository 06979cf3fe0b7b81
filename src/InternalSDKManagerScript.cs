/*
 * Collects device utilities for game code behind one object: dialogs, toasts, network and tablet
 * checks, storage paths, album saving, mail, rating and the more-games screen. Every method
 * re-checks Application.platform. On Android or iPhone it calls the shared TALTANORInternalAdapter
 * instance; otherwise it does nothing or returns a fixed default. No fields are kept, so any
 * number of these objects behave alike, and the adapter singleton is created on the first
 * forwarded call. In some methods the off-device default differs from the adapter's own return, as
 * noted below.
 */
using UnityEngine;

public class InternalSDKManagerScript {
	public InternalSDKManagerScript ()
	{
	}

	public void setGameObjectNameForInternal (string gameObjectName)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORInternalAdapter.getInstance().setGameObjName(gameObjectName);
		}
	}

	public void popAlertDialog (string message) 
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORInternalAdapter.getInstance ().popAlertDialog(message);
		}
	}

	public bool checkNetworkAvailable ()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			return TALTANORInternalAdapter.getInstance ().checkNetworkAvailable ();
		}
		else {
			// Off device this reports no network, while the shown adapter returns true, so the
			// same build answers differently in the editor and on a phone.
			return false;
		}
	}

	public bool isTablet ()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			return TALTANORInternalAdapter.getInstance ().isTablet ();
		}
		else {
			return false;
		}
	}
	public void showMoreGames() {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORInternalAdapter.getInstance().showMoreGames();
		}
	}
	
	public void doNewsBlast ()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORInternalAdapter.getInstance().doNewsBlast ();
		}
	}

	public void refreshDCIM (string sFileDir)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORInternalAdapter.getInstance().refreshDCIM(sFileDir);
		}
	}

	public string getSDCardPath ()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			return TALTANORInternalAdapter.getInstance().getSdcardPath();
		}
		else {
			// string.Empty off device, and the shown adapter returns "" as well. Callers should
			// check for an empty path before joining it with file names.
			return string.Empty;
		}
	}

	public void makeToast (string message)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORInternalAdapter.getInstance().makeToast(message);
		}
	}

	public int listAssetFiles (string path)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			return TALTANORInternalAdapter.getInstance().listAssetFiles(path);
		}
		// Zero both off device and from the shown adapter, for any path.
		return 0;
	}

	public void saveToAlbum(byte[] imageBytes, int dataLength, string dir)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// Passes dir first and the byte array second, matching the adapter's parameter order.
			// The adapter's string return value is discarded here, so callers get no result back.
			TALTANORInternalAdapter.getInstance().saveImageToAlbum(dir, imageBytes);
		}
	}

	public float densityScale ()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			return TALTANORInternalAdapter.getInstance().densityScale();
		}
		// Off device this returns 0.0f, whereas the shown adapter returns 1.0f. Any size scaled by
		// it off device becomes 0, e.g. 48 * 0.0f = 0.
		return 0.0f;
	}

	public void rateUs (){
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORInternalAdapter.getInstance().rateUs();
		}
	}

	public void sendEmail (string subject, string body)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// subject and body go through unchanged to the adapter's sendEmail(subject, message).
			TALTANORInternalAdapter.getInstance().sendEmail(subject, body);
		}
	}

	public void sendEmailAndFilePic (string subject, string message, string fileName)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORInternalAdapter.getInstance().sendEmailAndFilePic(subject, message, fileName);
		}

	}

	public void endSession () {
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// Ends the session on the internal adapter. AnalyticsSDKScript.EndSession goes to a
			// different adapter, so the two calls are independent.
			TALTANORInternalAdapter.getInstance().endSession();
		}
	}
}
