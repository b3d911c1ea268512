// Stand-in for Prime31's IABAndroid (Android in-app billing): billing is reported supported on the next frame, and every purchase comes back cancelled a second later, as if the buyer closed the store dialog; nothing is ever paid.
public static class IABAndroid
{
	public static void init(string publicKey)
	{
		IABAndroidManager.RaiseAfter(0f, null, () => IABAndroidManager.RaiseBillingSupported(true));
	}

	public static void purchaseProduct(string productId)
	{
		IABAndroidManager.RaiseAfter(1f, productId, () => IABAndroidManager.RaisePurchaseCancelled(productId));
	}

	// No store service is bound, so there is nothing to stop.
	public static void stopBillingService()
	{
	}
}
