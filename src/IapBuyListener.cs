/// <summary>
/// Receives the outcome of a purchase, keyed by product id.
/// </summary>
public interface IapBuyListener {
    void ProcessPurchase(string productId);
    void OnPurchaseFailed(string productId);
} //public interface IapBuyListener
