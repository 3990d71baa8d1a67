/*
 * Restores earlier in-app purchases into the SaveState caravan map flags. RestoreButton opens the
 * popup with its confirm button hidden and starts the StoreKit restore; the finished or failed
 * event then shows a message and the confirm button, and RestoreConfirm closes the popup. For the
 * Amazon publisher, purchase-update receipts are mapped the same way. Handlers are attached in
 * Start and detached in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;

public class RestorePurchases : MonoBehaviour
{
	public SpriteText restoreText;
	public GameObject confirmButton;
	void Start()
	{
		StoreKitManager.restoreTransactionsFailed += StoreKitManager_restoreTransactionsFailed;
		StoreKitManager.restoreTransactionsFinished += StoreKitManager_restoreTransactionsFinished;
		if (Global.en_publisher == PublisherType.Amazon)
		{
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
		}
	}
	void StoreKitManager_restoreTransactionsFinished()
	{
		confirmButton.SetActiveRecursively(true);
		restoreText.Text = SaveState.txt["attemptRestoreSuccess"];
		// Every saved transaction is checked; "westkingdom" sets all three maps plus the all-maps
		// flag, and other identifiers are ignored.
		foreach (StoreKitTransaction transaction in StoreKitBinding.getAllSavedTransactions())
		{
			switch (transaction.productIdentifier)
			{
				case "burningsandsmap":
					SaveState.CaravanBurningSands = true;
					break;
				case "frostwindmap":
					SaveState.CaravanFrostWind = true;
					break;
				case "titanspine":
					SaveState.CaravanTitanSpine = true;
					break;
				case "westkingdom":
					SaveState.CaravanBurningSands = SaveState.CaravanFrostWind = SaveState.CaravanTitanSpine = SaveState.CaravanAllMaps = true;
					break;
			}
		}
	}
	void StoreKitManager_restoreTransactionsFailed(string obj)
	{
		// The failure message is wrapped at 30 characters.
		restoreText.Text = LoadScreen.WordWrap(obj, 30);
		confirmButton.SetActiveRecursively(true);
	}
	void OnDisable()
	{
		StoreKitManager.restoreTransactionsFailed -= StoreKitManager_restoreTransactionsFailed;
		StoreKitManager.restoreTransactionsFinished -= StoreKitManager_restoreTransactionsFinished;
		if (Global.en_publisher == PublisherType.Amazon)
		{
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= purchaseUpdatesRequestSuccessfulEvent;
		}
	}
	void RestoreButton()
	{
		// The first UI camera is pointed at the popup's camera so its buttons get input;
		// RestoreConfirm points it back at the table camera.
		UIManager.instance.uiCameras[0].camera = confirmButton.transform.parent.parent.camera;
		confirmButton.transform.parent.gameObject.SetActiveRecursively(true);
		// The confirm button stays hidden until a restore event arrives, and the book back button
		// is hidden while the popup is open.
		confirmButton.SetActiveRecursively(false);
		restoreText.Text = SaveState.txt["attemptRestore"];
		StoreKitBinding.restoreCompletedTransactions();
		MapLocation.tableCamera.bookBackButton.gameObject.SetActiveRecursively(false);
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}
	void RestoreConfirm()
	{
		UIManager.instance.uiCameras[0].camera = MapLocation.tableCamera.camera;
		confirmButton.transform.parent.gameObject.SetActiveRecursively(false);
		MapLocation.tableCamera.bookBackButton.gameObject.SetActiveRecursively(true);
	}
	void ReenableHelpPopups()
	{
		// Clearing these flags lets the tutorial popups show again.
		SaveState.SeenEquipmentTutorial = false;
		SaveState.SeenGameTutorial = false;
		SaveState.SeenMenuTutorial = false;
		TableSounds.s.audio.PlayOneShot(TableSounds.s.equipmentBackButton);
	}
	void purchaseUpdatesRequestSuccessfulEvent(List<string> revokedSkus, List<AmazonReceipt> receipts)
	{
		// Revoked SKUs are only logged; flags here are only set, never cleared.
		Debug.Log("ASK -- purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count);
		foreach (AmazonReceipt receipt in receipts)
		{
			switch (receipt.sku)
			{
				case "burningsandsmap":
					SaveState.CaravanBurningSands = true;
					break;
				case "frostwindmap":
					SaveState.CaravanFrostWind = true;
					break;
				case "titanspine":
					SaveState.CaravanTitanSpine = true;
					break;
				case "westkingdom":
					SaveState.CaravanBurningSands = SaveState.CaravanFrostWind = SaveState.CaravanTitanSpine = SaveState.CaravanAllMaps = true;
					break;
			}
		}
	}
}
