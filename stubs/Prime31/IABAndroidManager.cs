// Stand-in for Prime31's IABAndroidManager (Android in-app billing): the billing events, raised by a hidden object one frame after IABAndroid's call; only a test's TestPurchaseSucceeded makes a purchase succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IABAndroidManager : MonoBehaviour
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseRefundedEvent;

	static IABAndroidManager instance;
	List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

	// For tests only: the store reports that the purchase of productId went through.
	public static void TestPurchaseSucceeded(string productId)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(productId);
	}

	internal static void RaiseNextFrame(Action raise)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("IABAndroidManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<IABAndroidManager>();
		}
		instance.pending.Add(new KeyValuePair<int, Action>(Time.frameCount, raise));
	}

	internal static void RaiseBillingSupported(bool supported)
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent(supported);
	}

	internal static void RaisePurchaseCancelled(string productId)
	{
		if (purchaseCancelledEvent != null)
			purchaseCancelledEvent(productId);
	}

	void Update()
	{
		List<KeyValuePair<int, Action>> due = pending.FindAll(p => p.Key < Time.frameCount);
		pending.RemoveAll(p => p.Key < Time.frameCount);
		foreach (KeyValuePair<int, Action> p in due)
			p.Value();
	}
}
