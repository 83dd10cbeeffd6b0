/*
 * Callbacks a store backend makes to its owner: the public key, the product list, initialization,
 * and purchase begin, success and failure.
 */
using System;

interface IapManagerFromImpl {
    string GooglePlayPublicKey {
        get;
    }

    void EnumProductName(Action<string, bool> f);
    void OnIapInitialized();

    void OnBeginPurchase(string productId);
    void ProcessPurchase(string productId);
    void OnPurchaseFailed(string productId);
} //interface IapManagerFromImpl
