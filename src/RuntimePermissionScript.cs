/*
 * Passes a game object name and runtime permission requests, made of an int request code and a
 * long permission value, to the shared TALTANORPermissionAdapter on Android or iPhone.
 */
using UnityEngine;

public class RuntimePermissionScript { 
	private static RuntimePermissionScript instance;
	private string _gameObjectName;

	public RuntimePermissionScript () {
	}

	/// <summary>
	/// getInstance creates one shared object lazily, but the public constructor still allows
	/// separate instances, each with its own _gameObjectName.
	/// </summary>
	public static RuntimePermissionScript getInstance () {
		if (instance == null) {
			instance = new RuntimePermissionScript ();
		}

		return instance;
	}

	public void setGameObjectName(string name) {
		// The name is stored before the platform check, so it is kept on every platform even when
		// nothing is forwarded.
		_gameObjectName = name;

		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORPermissionAdapter.getInstance().setGameObjectName(name);
		}
	}

	public void requestRuntimePermissions(int requestCode, long permission) {
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORPermissionAdapter.getInstance().requestRuntimePermissions(requestCode, permission);			
		}
	}
}
