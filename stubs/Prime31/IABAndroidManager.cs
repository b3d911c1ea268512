// Stand-in for Prime31's IABAndroidManager (Android in-app billing): the billing events, raised by a hidden object after IABAndroid's call; only a test's TestPurchaseSucceeded makes a purchase succeed.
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

	// An answer of the store: raised once the game time is past `due`; productId for a purchase's answer.
	class Answer
	{
		public float due;
		public string productId;
		public Action raise;
	}

	static IABAndroidManager instance;
	List<Answer> pending = new List<Answer>();

	// For tests only: the store reports that the purchase of productId went through (in place of its cancellation).
	public static void TestPurchaseSucceeded(string productId)
	{
		if (instance != null)
			instance.pending.RemoveAll(a => a.productId == productId);
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(productId);
	}

	internal static void RaiseAfter(float seconds, string productId, Action raise)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("IABAndroidManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<IABAndroidManager>();
		}
		Answer a = new Answer();
		a.due = Time.time + seconds;
		a.productId = productId;
		a.raise = raise;
		instance.pending.Add(a);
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
		List<Answer> due = pending.FindAll(a => a.due < Time.time);
		pending.RemoveAll(a => a.due < Time.time);
		foreach (Answer a in due)
			a.raise();
	}
}
