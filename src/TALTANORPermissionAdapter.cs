/*
 * Shared target of RuntimePermissionScript. setGameObjectName and requestRuntimePermissions have
 * empty bodies, so a request code and permission value passed in produce no effect or reply.
 */
using UnityEngine;

public class TALTANORPermissionAdapter { 
	private static string _methodRequestRuntimePermission = "requestRuntimePermissionsForUnity3D";
	private static string _methodSetGameObjectName = "setGameObjectName";
	private static TALTANORPermissionAdapter _instance;

	public TALTANORPermissionAdapter () {
	}


	/**
	 * Static methods
	 */

	public static TALTANORPermissionAdapter getInstance () {
		// Lazily creates the shared instance. A public constructor also exists, so getInstance is
		// not the only source of objects.
		if (_instance == null) {
			_instance = new TALTANORPermissionAdapter ();
		}

		return _instance;
	}

	public void setGameObjectName(string name) {
	}

	public void requestRuntimePermissions(int requestCode, long permission) {
	}
}
