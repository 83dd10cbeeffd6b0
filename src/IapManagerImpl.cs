/*
 * Unity IAP adapter. Init registers every product from the owner with the purchasing system. The
 * IStoreListener callbacks store the controller and extensions, and report initialization,
 * purchases and failures back through IapManagerFromImpl.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using System;

internal class IapManagerImpl : IIapManagerImpl, IStoreListener {
	private IapManagerFromImpl owner;
	private IStoreController controller;
	private IExtensionProvider extensions;

	public IapManagerImpl(IapManagerFromImpl owner) {
		this.owner = owner;
	}

	////////////////////////////////////////////////////////////////////
	#region IStoreListener
	void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		// IsInitialized depends on these two fields, so every public method does nothing until
		// this callback has run.
		this.controller = controller;
		this.extensions = extensions;

		this.owner.OnIapInitialized ();
	}

	void IStoreListener.OnInitializeFailed(InitializationFailureReason error) {
	}
		
	PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs args) {
		string productId = args.purchasedProduct.definition.id;

		// Analytics - 이벤트 정의 "Purchase : ProcessBuy : Product
		AnalyticsUtil.Event("Purchase", "ProcessBuy", string.Format("Product {0}", productId));

		this.owner.ProcessPurchase (productId);
		// Complete tells Unity IAP that the purchase is finished, so it is not delivered again,
		// whether or not IapManager had a listener for it.
		return PurchaseProcessingResult.Complete;
	}

	void IStoreListener.OnPurchaseFailed(Product i, PurchaseFailureReason p) {
		string productId = i.definition.id;
		this.owner.OnPurchaseFailed (productId);
	}
	#endregion
	////////////////////////////////////////////////////////////////////

	public bool IsInitialized {
		get {
			return (this.controller != null && this.extensions != null);
		}
	}

	public IapProduct ProductFromId(string id) {
		if(this.IsInitialized) {
			// WithID gives null for an id that was not registered in Init, and that yields
			// IapProduct.None.
			Product p = this.controller.products.WithID(id);
			if(p != null) {
				return new IapProduct() {
					availableToPurchase = p.availableToPurchase,
					localizedPriceString = p.metadata.localizedPriceString,
					productId = p.definition.id,
				};
			}
		}
		return IapProduct.None;
	}

	public void Init() {
		var module = StandardPurchasingModule.Instance();
		var builder = ConfigurationBuilder.Instance(module);

		builder.Configure<IGooglePlayConfiguration>()
            .SetPublicKey(this.owner.GooglePlayPublicKey);

		this.owner.EnumProductName (delegate(string name, bool consumable) {
			// Each product uses the same id on Google Play and the Apple App Store; consumable
			// decides whether it can be bought again.
			builder.AddProduct(name, consumable ? ProductType.Consumable : ProductType.NonConsumable, new IDs {
				{ name, GooglePlay.Name },
				{ name, AppleAppStore.Name }
			});
		});

		// Initialization finishes asynchronously, through OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}

	public void BuyProduct(string productId) {
		if (!this.IsInitialized) {
			return;
		}

		try {
			Product p = this.controller.products.WithID(productId);
			// Unavailable products are skipped, with no callback to the owner.
			if (p != null && p.availableToPurchase) {
				// Analytics - 이벤트 정의 "Purchase : BeginBuy : Product
				AnalyticsUtil.Event("Purchase", "BeginBuy", string.Format("Product {0}", productId));

				owner.OnBeginPurchase(productId);

				this.controller.InitiatePurchase (p);
			}
		} catch (Exception) {
		}
	}

	public bool CanRestorePurchases {
		get {
			// Restoring is offered only on Apple platforms, where the Apple extension is used.
			return IsInitialized && (Application.platform == RuntimePlatform.IPhonePlayer || 
				Application.platform == RuntimePlatform.OSXPlayer || 
				Application.platform == RuntimePlatform.OSXEditor);
		}
	}

	public void RestorePurchases() {
		if (!IsInitialized) {
			return;
		}

		if(CanRestorePurchases) {
			var appleExtension = extensions.GetExtension<IAppleExtensions> ();
			// Restored purchases arrive through ProcessPurchase, and the result flag here is
			// ignored.
			appleExtension.RestoreTransactions (delegate(bool result) {
			});
		}
	}
}
