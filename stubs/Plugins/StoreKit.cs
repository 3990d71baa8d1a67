// Stand-in for the Prime31 StoreKit (in-app purchase) plugin. A billing stand-in: nothing is ever paid,
// so a restore finishes with no purchases.
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreKitTransaction {
	public string productIdentifier;
}

public class StoreKitManager : MonoBehaviour {
	public static event Action restoreTransactionsFinished;
	public static event Action<string> restoreTransactionsFailed;

	static StoreKitManager manager;

	// The store's answers arrive on this object in a later frame, as messages from the native side did.
	internal static StoreKitManager Instance {
		get {
			if (!manager) {
				GameObject go = new GameObject("StoreKitManager");
				DontDestroyOnLoad(go);
				manager = go.AddComponent<StoreKitManager>();
			}
			return manager;
		}
	}

	void RestoreFinished() {
		Debug.Log("StoreKit: restore finished, " + StoreKitBinding.getAllSavedTransactions().Count + " purchases");
		if (restoreTransactionsFinished != null) restoreTransactionsFinished();
	}
}

public static class StoreKitBinding {
	public static void restoreCompletedTransactions() {
		StoreKitManager.Instance.Invoke("RestoreFinished", 0f);
	}

	public static List<StoreKitTransaction> getAllSavedTransactions() {
		return new List<StoreKitTransaction>();
	}
}
