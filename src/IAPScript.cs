/*
 * Turns purchase, restore and query requests from game code into calls on the shared
 * TALTANORIapAdapter instance, after checking Application.platform each time. Its only logic of
 * its own is the SkuType-to-string mapping in PurchaseById.
 */
using UnityEngine;

/// <summary>
/// IAP facade; purchases and restores go through TALTANORIapAdapter only on Android or iPhone.
/// </summary>
public class IAPScript {
	public IAPScript ()
	{
	}

	public void SetGameObjectNameForIAP (string gameObjectName)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORIapAdapter.getInstance().setGameObjectName(gameObjectName);
		}
	}

	public void PurchaseById (string productId, SkuType skuType)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// InApp maps to "Managed", and Subscription, the only other SkuType member, maps to
			// "Unmanaged". This string is what the adapter receives as skuType.
			string sku = (skuType == SkuType.InApp) ? "Managed" : "Unmanaged";
			TALTANORIapAdapter.getInstance().purchase(productId, sku);
		}
	}

	public void RestorePurchaseById (string productId)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// Makes the same argument-free restore call as RestoreAllPurchases.
			TALTANORIapAdapter.getInstance().restore();
		}
	}

	public void RestoreAllPurchases ()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORIapAdapter.getInstance().restore();
		}
	}

	public void query() 
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			TALTANORIapAdapter.getInstance().query();
		}
	}
}
