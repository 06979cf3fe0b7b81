/*
 * Shared IAP target for IAPScript. Purchase, restore, query and name setting all have empty
 * bodies, so no purchase result comes back from here.
 */
using UnityEngine;

public class TALTANORIapAdapter {
	private static string _methodSetGameObjName = "setGameObjName";
	private static string _methodQueryNative = "onQuery_Native";
	private static string _methodPurchaseNative = "onPurchase_Native";
	private static TALTANORIapAdapter _instance;

	public TALTANORIapAdapter (){
	}

	/**
	 * Static methods
	 */

	public static TALTANORIapAdapter getInstance () {
		// Lazily creates the shared instance. The constructor is public, so new
		// TALTANORIapAdapter() yields a separate object outside this cache.
		if (_instance == null) {
			_instance = new TALTANORIapAdapter ();
		}

		return _instance;
	}

	public void setGameObjectName(string name) {
	}

	public void restore() {
	}

	public void query() {
	}

	public void purchase(string sku, string skuType) {
	}
}
