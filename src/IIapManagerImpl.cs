/// <summary>
/// Store backend contract: initialize, restore purchases, look up products by id, and buy.
/// </summary>
interface IIapManagerImpl {
    bool IsInitialized { get; }
    void Init();
    bool CanRestorePurchases { get; }
    void RestorePurchases();
    IapProduct ProductFromId(string id);
    void BuyProduct(string productId);
} //interface IIapManagerImpl
