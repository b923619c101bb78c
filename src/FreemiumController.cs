/*
 * Tracks whether the single in-app product has been bought and drives the Unibill store around it.
 * PlayerPrefs keys act as flags shared with other code. "_purchasingAllSystems" moves from 1 to 2
 * while a restore checks ownership, then to 3 to buy, then back to 0, and "_restoringPurchase" set
 * to 1 requests a plain restore. Awake reads the saved purchase flag, and Start subscribes the
 * callbacks, initialises Unibill and clears the flags. Update polls the flags each frame, and the
 * callbacks write results back into PlayerPrefs for other code to read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class FreemiumController : MonoBehaviour {
	public string IAPName;
	public int priceButtonAddedPixels = 25;
	public string defaultButtonText = "BUY";
	/// <summary>
	/// Nothing here changes this; when it is false, Awake treats the app as purchased and Update
	/// does nothing.
	/// </summary>
	private bool freemiumVersion = true;
	
	// Freemium/Premium -related states.
	private bool purchased;
	
	// Unibill variables.
	[System.NonSerialized] private static PurchasableItem product;
	private bool initialized;
	/// <summary>
	/// Marks that the current restore was started by the buy flow, so unibillRestore either
	/// continues to a purchase or performs an ordinary restore.
	/// </summary>
	private bool testingStatusForBuy;
	
	// Provides a quick reference to the main engine's reference manager.
	public ReferenceManager refMan;

	public virtual bool isFreemium() {
		return freemiumVersion;
	}
	
	public virtual bool isPurchased() {
		return purchased;
	}
	
	public virtual void Awake() {
		if (freemiumVersion == true) {
			purchased = false;
			// Any saved value of 1 or more counts as purchased.
			if (PlayerPrefs.GetInt("_allSystemsPurchased") >= 1) purchased = true;
		}
		else purchased = true;
		refMan = (ReferenceManager) GameObject.Find("RefMan").GetComponent("ReferenceManager");
	}
	
	// Use this for initialization
	public virtual void Start() {
		// The handlers are attached before Initialise so they are already registered when the
		// ready callback fires.
		Unibiller.onBillerReady += unibillReady;
		Unibiller.onPurchaseComplete += unibillPurchase;
		Unibiller.onTransactionsRestored += unibillRestore;
		Unibiller.onPurchaseFailed += unibillFail;
		Unibiller.onPurchaseRefunded += unibillRefund;
		
		Unibiller.Initialise();
		// These flags are cleared at startup so values saved in an earlier session do not trigger
		// a restore or purchase.
		PlayerPrefs.SetInt("_restoringPurchase", 0);
		PlayerPrefs.SetInt("_purchasingAllSystems", 0);
		PlayerPrefs.SetInt("_restoreFailedFlag", 0);
		PlayerPrefs.SetInt("_noConnectionFlag", 0);
		PlayerPrefs.SetInt("_restoredPurchase", 0);
		PlayerPrefs.SetInt("_genericPurchaseError", 0);
	}
	
	private void unibillReady(UnibillState result) {
		// Reset before checkErrors runs, which sets it back to 1 if billing is unavailable.
		PlayerPrefs.SetInt("_purchasingDeactivated", 0);
		switch(result) {
		case UnibillState.SUCCESS:
			Debug.Log("Unibiller initialized.");
			product = Unibiller.GetPurchasableItemById(IAPName);
			initialized = true;
			break;
		case UnibillState.SUCCESS_WITH_ERRORS:
			Debug.Log("Unibiller initialized.  Some errors occurred.");
			product = Unibiller.GetPurchasableItemById(IAPName);
			checkErrors();
			initialized = true;
			break;
		default:
			Debug.Log("Unibiller cannot initialize.");
			checkErrors();
			break;
		}
	}
	
	private void checkErrors() {
		Debug.Log("Logged errors:");
		foreach (UnibillError error in Unibiller.Errors) {
			// Take appropriate action according to what the error code was.
			switch (error) {
			case UnibillError.UNIBILLER_NOT_INITIALISED:
				// This is an unrecoverable error; we cannot use Unibill.
				Debug.Log(error + " - Biller not initialized");
				initialized = false;
				break;
			case UnibillError.BILLING_UNAVAILABLE:
				// Purchasing is unavailable, so deactivate it.
				Debug.Log(error + " - Deactivating purchasing");
				PlayerPrefs.SetInt("_purchasingDeactivated", 1);
				break;
			default:
				Debug.Log(error);
				break;
			}
		}
	}
	
	private void unibillPurchase(PurchasableItem item) {
		Debug.Log("Unibiller: onPurchased");
		Debug.Log("Purchase complete.  Seting prefs.");
		PlayerPrefs.SetInt("_allSystemsPurchased", 1);
		purchased = true;
		// Leaving and re-entering the home screen shows it again after the purchase.
		if (refMan.guiMenu().getOnHomeScreen()) {
			refMan.guiMenu().leaveHomeScreen();
			refMan.guiMenu().goToHomeScreen();
		}
	}
	
	private void unibillFail(PurchasableItem item) {
		Debug.Log("Unibiller: onFailedPurchase");
		checkErrors();
		PlayerPrefs.SetInt("_genericPurchaseError", 1);
	}
	
	private void unibillRefund(PurchasableItem item) {
		Debug.Log("Unibiller: onRefundedPurchase");
		// Only the saved flag is cleared; the in-memory purchased value is not changed here.
		PlayerPrefs.SetInt("_allSystemsPurchased", 0);
	}
	
	private void unibillRestore(bool success) {
		Debug.Log("Unibiller: onRestore");
		
		if (success) {
			// In the buy flow, an owned product sets "_restoredPurchase" to 2 and ends the flow,
			// and an unowned product sets "_purchasingAllSystems" to 3 so the next Update starts
			// the purchase.
			if (testingStatusForBuy) {
				testingStatusForBuy = false;
				if (Unibiller.GetPurchaseCount(product) > 0) {
					Debug.Log("Produdct already owned.  Transactions restored");
					PlayerPrefs.SetInt("_restoredPurchase", 2);
					PlayerPrefs.SetInt("_purchasingAllSystems", 0);
				}
				else {
					Debug.Log("Prodcut not owned.  Purchasing...");
					PlayerPrefs.SetInt("_purchasingAllSystems", 3);
				}
			}
			else {
				Debug.Log("Purchase count = " + Unibiller.GetPurchaseCount(product));
				if (Unibiller.GetPurchaseCount(product) > 0) {
					Debug.Log("Transactions restored");
					PlayerPrefs.SetInt("_restoredPurchase", 1);
				}
				else {
					Debug.Log("No transaction to restore");
					PlayerPrefs.SetInt("_restoreFailedFlag", 1);
				}
			}
		}
		else {
			Debug.Log("Restore failed.");
			// The value 2 marks a restore failure, while 1 marks a failed purchase.
			PlayerPrefs.SetInt("_genericPurchaseError", 2);
		}
	}
	
	public virtual IEnumerator SetCurrencyString() {
		// The request only tests connectivity; on an error the stored price string is cleared.
		WWW internet = new WWW("http://www.google.com");
		yield return internet;
		if (internet.error != null) {
			Debug.Log(internet.error);
			PlayerPrefs.SetString("_currencyString", string.Empty);
		}
		else {
			string fullString = string.Empty + (product.localizedPriceString);
			Debug.Log("Getting price string - price found: " + product.localizedPriceString);
			PlayerPrefs.SetString("_currencyString", fullString);
			// The width is the Label width of the price text in the skin named by "_vbskin" plus
			// priceButtonAddedPixels, so a 60-pixel price gives 85.
			PlayerPrefs.SetInt("_currencyButtonWidth", Mathf.RoundToInt((Resources.Load(PlayerPrefs.GetString("_vbskin")) as GUISkin).GetStyle("Label").CalcSize(new GUIContent(fullString)).x) + priceButtonAddedPixels);
		}
	}
	
	// Update is called once per frame
	public virtual void Update() {
		// Runs only while an unpurchased freemium build is in use; the flags set by other code are
		// checked here every frame.
		if (freemiumVersion && !purchased) {
			if (PlayerPrefs.GetInt("_allSystemsPurchased") >= 1) purchased = true;
			if (PlayerPrefs.GetInt("_purchasingAllSystems") == 1) {
				Debug.Log("Testing whether you've bought the product");
				testingStatusForBuy = true;
				// Moving to 2 before restoring keeps the next frame from starting another restore;
				// the restore callback then sets the flag to 0 or 3.
				PlayerPrefs.SetInt("_purchasingAllSystems", 2);
				Unibiller.restoreTransactions();
			}
			else if (PlayerPrefs.GetInt("_purchasingAllSystems") == 3) {
				Debug.Log("Buying now");
				Unibiller.initiatePurchase(product);
				// The flag is cleared right after the purchase starts, so it is requested only
				// once.
				PlayerPrefs.SetInt("_purchasingAllSystems", 0);
			}
			if (PlayerPrefs.GetInt("_restoringPurchase") == 1) {
				Debug.Log("Restoring now");
				Unibiller.restoreTransactions();
				PlayerPrefs.SetInt("_restoringPurchase", 0);
			}
		}
	}
}
