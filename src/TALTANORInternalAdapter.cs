/*
 * Singleton behind InternalSDKManagerScript, RateToolScript and NewsBlastScript. Most of its
 * methods have empty bodies or return fixed values: checkNetworkAvailable and isRated give true,
 * isTablet false, densityScale 1.0f, listAssetFiles 0, getSdcardPath an empty string and
 * saveImageToAlbum null. getTexture2D is the one method that does real work: it captures the
 * screen into a new texture.
 */
using UnityEngine;

public class TALTANORInternalAdapter {
	private static string _methodDoNewsBlast = "doNewsBlast";
	private static string _methodSetGameObjName = "setGameObjectName";
	private static string _methodRateUs = "rateUs";
	private static string _methodDissmissRateUs = "dissmissRateUs";
	private static string _methodIsRated = "isRate";
	private static string _methodOpenWithUrl = "openUrl";
	private static string _methodRefreshDCIM = "refreshDCIM";
	private static string _methodGetSdPath = "getSdCardPath";
	private static string _methodPopAlertDialog = "popAlertDialog";
	private static string _methodSendEmail = "sendMailByIntent";
	private static string _methodSendEmailAndPic = "sendEmailAndFilePic";
	private static string _methodShowMoreGames = "showMoreGame";
	private static string _methodMakeToast = "makeToast";
	private static string _methodCheckNetworkAvailable = "checkNetworkAvailable";
	private static string _methodIsTablet = "isTablet";
	private static string _methodDensityScale = "densityScale";
	private static string _methodEndSession = "endSession";
	private static string _methodListAssetFiles = "listAssetFiles";

	private static TALTANORInternalAdapter _instance;
	private string _gameObjName;

	private TALTANORInternalAdapter ()
	{
	}

	public static TALTANORInternalAdapter getInstance ()
	{
		// The first call creates the instance and later calls share it; the private constructor
		// allows no other path.
		if (_instance == null) {
			_instance = new TALTANORInternalAdapter ();
		}
		return _instance;
	}

	public void setGameObjName (string name)
	{
	}

	public void doNewsBlast ()
	{
	}

	public void cancelShowNewsBlast ()
	{
	}

	public void rateUs ()
	{
	}

	public void dissmissRateUs ()
	{
	}

	public bool isRated ()
	{
		return true;
	}

	public void openUrl (string url)
	{
	}

	public string getSdcardPath ()
	{
		return "";
	}

	public string saveImageToAlbum (string dir, byte[] data)
	{
		// Returns null whatever dir and data contain.
		return null;
	}

	public void sendEmail (string subject, string message)
	{
	}

	public void sendEmailAndFilePic (string subject, string message, string imageFilePath)
	{
	}

	public void showMoreGames ()
	{
	}

	public void refreshDCIM(string filePath) {
	}

	public void makeToast (string message)
	{
	}

	public bool checkNetworkAvailable ()
	{
		return true;
	}

	public bool isTablet ()
	{
		return false;
	}

	public float densityScale ()
	{
		return 1.0f;
	}

	public int listAssetFiles (string path)
	{
		return 0;
	}

	public void endSession ()
	{
	}

	public void popAlertDialog(string message) {
	}

	public Texture2D getTexture2D ()
	{
		// Sizes the texture to the full screen in pixels. For example, a 1920x1080 screen gives an
		// RGB24 texture holding 1920*1080*3 = 6,220,800 bytes of pixel data.
		int width = Screen.width;
		int height = Screen.height;
		Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
		// Copies from the render target that is active at call time, so the image is only complete
		// once the frame has finished rendering, for example after WaitForEndOfFrame.
		texture.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
		// Apply uploads the read pixels to the GPU copy. Each call returns a new texture that the
		// caller owns and should destroy when done.
		texture.Apply();
		return texture;
	}
}
