/*
 * Connects the game's purchase list to Unity In-App Purchasing. On Start it registers every entry
 * of Purchases.list by its title, with its App Store and Google Play IDs, and initializes the
 * store. OnInitialized then checks each non-consumable's stored receipt locally, marks the entry
 * Success or Fail, and fills in prices. Buying goes through BuyProductID, and the store answers
 * either with ProcessPurchase, which validates the receipt, logs an analytics event and reports to
 * the matching entry, or with OnPurchaseFailed. The controller and extension provider are static
 * and shared by every Purchaser; once both are set, InitializePurchasing no longer runs.
 */
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Purchaser : MonoBehaviour, IStoreListener {
	public const string AD_PREFS_KEY = "131314g43";


	private static IStoreController m_StoreController; // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	private static Purchaser m_Instance;
	private static Action<bool> restoreCallback;



	/// <summary>
	/// Lazily finds a Purchaser in the loaded scenes and caches it; it stays null if none exists.
	/// </summary>
	public static Purchaser instance {
		get {
			if (m_Instance == null) {
				m_Instance = FindObjectOfType<Purchaser>();
			}
			return m_Instance;
		}
	}


	void Start() {
		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null) {
			InitializePurchasing();
		}
	}

	public void InitializePurchasing() {
		if (IsInitialized()) {
			return;
		}

		// Create a builder, first passing in a suite of Unity provided stores.
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		foreach (Purchases.Purchase p in Purchases.list) {
			// The product ID is the entry's title, mapped to each store's own ID. Consumable
			// entries are registered as consumable and all others as non-consumable.
			builder.AddProduct(p.title, p.consumable ? ProductType.Consumable : ProductType.NonConsumable,
							   new IDs {
								   { p.appstore_id, AppleAppStore.Name },
								   { p.gplay_id, GooglePlay.Name },
							   });
		}

		UnityPurchasing.Initialize(this, builder);
	}


	private bool IsInitialized() {
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	private bool IsReceiptValid(string receipt) {
		// Returns true only when validation raises no IAPSecurityException; other exception types
		// propagate to the caller.
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
												   AppleTangle.Data(), Application.bundleIdentifier);
		try {
			validator.Validate(receipt);
			return true;
		}
		catch (IAPSecurityException) {
			return false;
		}
	}


	/// <summary>
	/// Returns false when the store isn't initialized, the ID is unknown, the product isn't
	/// purchasable, or the lookup throws.
	/// </summary>
	public bool CanBuyProduct(string productId) {
		try {
			if (IsInitialized()) {
				Product product = m_StoreController.products.WithID(productId);
				if (product != null && product.availableToPurchase) {
					return true;
				}
			}
		}
		catch (Exception) {
			return false;
		}
		return false;
	}

	public void BuyProductID(string productId) {
		try {
			if (IsInitialized()) {
				Product product = m_StoreController.products.WithID(productId);

				if (product != null && product.availableToPurchase) {
					Debug.Log("Purchasing product asychronously: " + product.definition.id);
					// The result arrives later through ProcessPurchase or OnPurchaseFailed.
					m_StoreController.InitiatePurchase(product);
				}
				else {
					Debug.Log(
						"BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			else {
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}
		}
		catch (Exception e) {
			Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
		}
	}

	public void RestorePurchases() {
		if (!IsInitialized()) {
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// Restoring is only requested on Apple platforms; on others this method just logs.
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer) {
			Debug.Log("RestorePurchases started ...");

			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// The callback is made once and cached in restoreCallback for later restores.
			apple.RestoreTransactions(restoreCallback ??
									  (restoreCallback = (bool result) => {
										  Debug.Log("RestorePurchases continuing: " + result +
													". If no further messages, no purchases available to restore.");
									  }));
		}
		else {
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}


	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		Debug.Log("OnInitialized: PASS");
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;

		foreach (Purchases.Purchase p in Purchases.list) {
			// Only non-consumables are rechecked at startup. A valid stored receipt unlocks them
			// again, and a missing or invalid one reports Fail.
			if (!p.consumable) {
				Product product = controller.products.WithID(p.title);
				if (product.hasReceipt && IsReceiptValid(product.receipt)) {
					Debug.Log("Purchase YES " + p.title);
					p.Success();
				}
				else {
					Debug.Log("Purchase NO " + p.title);
					p.Fail();
				}
			}
			// Every entry, consumable or not, gets the store's localized price string.
			p.SetPrice(controller.products.WithID(p.title).metadata.localizedPriceString);
		}
	}


	public void OnInitializeFailed(InitializationFailureReason error) {
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);

		foreach (Purchases.Purchase p in Purchases.list) {
			// Every entry is told that initialization failed.
			p.FailInit();
		}
	}


	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		// Turns false only when validation throws IAPSecurityException.
		var valid = true;

		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
												   AppleTangle.Data(), Application.bundleIdentifier);
		try {
			// On Google Play, result will have a single product Id.
			// On Apple stores, receipts contain multiple products.
			IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);
			// For informational purposes, we list the receipt(s)
			Debug.Log("Receipt is valid. Contents:");
			foreach (IPurchaseReceipt productReceipt in result) {
				Debug.Log(productReceipt.productID);
				Debug.Log(productReceipt.purchaseDate);
				Debug.Log(productReceipt.transactionID);
			}
		}
		catch (IAPSecurityException) {
			Debug.Log("Invalid receipt, not unlocking content");
			valid = false;
		}

		// Entries are matched to the purchase by an ordinal comparison of the product ID with the
		// title. A valid receipt logs a purchase event and calls Success; an invalid one logs a
		// validation-error event and calls Fail.
		foreach (Purchases.Purchase p in Purchases.list) {
			if (string.Equals(args.purchasedProduct.definition.id, p.title, StringComparison.Ordinal)) {
				if (valid) {
					Debug.Log("ProcessPurchase: PASS. Product: " + args.purchasedProduct.definition.id);

					const string pname = "purchase";
					var parameters = new Dictionary<string, object>();
					parameters.Add("item", args.purchasedProduct.definition.id);
					parameters.Add("price", args.purchasedProduct.metadata.localizedPrice);
					parameters.Add("currency", args.purchasedProduct.metadata.isoCurrencyCode);
					Analytics.LogEvent(pname, parameters);

					p.Success();
				}
				else {
					const string pname = "purchase_validation_error";
					var parameters = new Dictionary<string, object>();
					parameters.Add("item", args.purchasedProduct.definition.id);
					parameters.Add("price", args.purchasedProduct.metadata.localizedPrice);
					parameters.Add("currency", args.purchasedProduct.metadata.isoCurrencyCode);
					Analytics.LogEvent(pname, parameters);

					p.Fail();
				}
			}
		}

		// Return a flag indicating whether this product has completely been received, or if the application needs
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still
		// saving purchased products to the cloud, and when that save is delayed.
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(
			String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
						  product.definition.storeSpecificId, failureReason));

		// Every entry whose title matches the failed product's ID is told Fail.
		foreach (Purchases.Purchase p in Purchases.list) {
			if (string.Equals(product.definition.id, p.title, StringComparison.Ordinal)) {
				Debug.Log("ProcessPurchase: FAIL. Product: " + product.definition.id);
				p.Fail();
			}
		}
	}

}
