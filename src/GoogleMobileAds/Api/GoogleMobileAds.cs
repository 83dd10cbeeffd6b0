namespace GoogleMobileAds.Api {
    /// <summary>
    /// Gender - Custom implementation of Google's Gender enum type.
    /// </summary>
    public enum Gender {
        /// <summary>
        /// Gender is unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Female.
        /// </summary>
        Female = 2
    }

    /// <summary>
    /// IDefaultInAppPurchaseProcessor - Implementations which validate in-app purchase using 
    /// AndroidPublicKey and ProcessCompletedInAppPurchase must implement this interface.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor {
        /// <summary>
        /// Gets the android public key.
        /// </summary>
        /// <value>The android public key.</value>
        string AndroidPublicKey { get; }

        /// <summary>
        /// Validates the product.
        /// </summary>
        /// <returns><c>true</c>, if product is valid, <c>false</c> otherwise.</returns>
        /// <param name="sku">Sku.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Processes the completed in-app purchase.
        /// </summary>
        /// <param name="result">Result.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
    }

    /// <summary>
    /// ICustomInAppPurchaseProcessor - Implementations which validate in-app purchase
    /// using a custom implmentation must implement this interface.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor {
        /// <summary>
        /// Processes the in-app purchase.
        /// </summary>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    /// <summary>
    /// ICustomInAppPurchase - Exposes a native Android Custom In App Purchase object. 
    /// </summary>
    public interface ICustomInAppPurchase {
        /// <summary>
        /// Gets the productId.
        /// </summary>
        /// <value>The product id.</value>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution of the purchase.
        /// </summary>
        /// <param name="resolution">The PurchaseResolutionType.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }

    /// <summary>
    /// IInAppPurchaseResult allows the processor to retrieve the product
    /// id until the purchase is finished.
    /// </summary>
    public interface IInAppPurchaseResult {
        /// <summary>
        /// Gets the product identifier.
        /// </summary>
        /// <value>The product identifier.</value>
        string ProductId { get; }

        /// <summary>
        /// Finishes the purchase and prevents retrieval of the product identifier.
        /// </summary>
        void FinishPurchase();
    }

    /// <summary>
    /// NativeAdType - Custom implementation of Google's NativeAdType enum type.
    /// </summary>
    public enum NativeAdType {
        /// <summary>
		/// Native Custom template ad type.
		/// </summary>
		CustomTemplate,
    }

    /// <summary>
    /// PurchaseResolutionType - An enum used for representing whether the Inapp purchase succeeded or failed.
    /// </summary>
    public enum PurchaseResolutionType {
        /// <summary>
        /// The failure.
        /// </summary>
        Failure,

        /// <summary>
        /// The success.
        /// </summary>
        Success,

        /// <summary>
        /// The cancelled.
        /// </summary>
        Cancelled,

        /// <summary>
        /// The invalid product.
        /// </summary>
        InvalidProduct
    }
}
