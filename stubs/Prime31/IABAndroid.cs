// Stand-in for Prime31's IABAndroid (Android in-app billing): billing is reported supported, and every purchase comes back cancelled on the next frame, as if the buyer closed the store dialog; nothing is ever paid.
public static class IABAndroid
{
	public static void init(string publicKey)
	{
		IABAndroidManager.RaiseNextFrame(() => IABAndroidManager.RaiseBillingSupported(true));
	}

	public static void purchaseProduct(string productId)
	{
		IABAndroidManager.RaiseNextFrame(() => IABAndroidManager.RaisePurchaseCancelled(productId));
	}

	// No store service is bound, so there is nothing to stop.
	public static void stopBillingService()
	{
	}
}
