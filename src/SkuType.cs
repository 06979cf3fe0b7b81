/*
 * Lists the purchase kinds that IAPScript turns into the strings the IAP adapter takes.
 */
using UnityEngine;

public enum SkuType
{
	InApp, 
	Subscription
}
