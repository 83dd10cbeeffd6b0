/*
 * Singleton gateway for in-app purchases. It builds the store implementation and gives it the
 * public key and product list from GameResources. It then routes the implementation's callbacks
 * back: initialization goes to the current SceneScript, and purchase results go to the single
 * listener registered by the latest BuyProduct call.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

// IAP 스토어 상품 조회 Response
public struct IapProduct {
	public bool availableToPurchase;	// Flag whether the user can purchase the product
	public string localizedPriceString;	//“₩1,650”, “$1.00”, or what ever is appropriate for the store
	public string productId;
	/// <summary>
	/// The default struct has a null productId, so None.IsValid is false; both lookups return it
	/// when a product cannot be found.
	/// </summary>
	public static readonly IapProduct None = new IapProduct();
	public bool IsValid { get { return !string.IsNullOrEmpty (productId); } }
}

// 구매 시작
// - IsInitialized 상태 확인 후 BuyProduct() 호출, 실제 구매요청 이뤄짐.
// 구매완료
// - ProcessPurchase외의 다른 명시적 호출은 없음
// 구매실패
// - OnPurchaseFailed
// 구매복원(Restore)
// - RestorePurchases()

public class IapManager : MonoBehaviour, IapManagerFromImpl {
	private static IapManager instance;
	private IIapManagerImpl impl;

	// 외부(SceneScript)에서 지정.
	private string curProductId;
	/// <summary>
	/// Only one purchase is tracked at a time, and a new BuyProduct replaces both the pending id
	/// and the listener.
	/// </summary>
	private IapBuyListener buyListener;

	public static IapManager Instance {
		get {
			return instance ?? CreateInstance ();
		}
	}

	private static IapManager CreateInstance() {
		GameObject go = new GameObject ();
		go.name = "IapManager";
		instance = go.AddComponent<IapManager>();
		instance.Init ();

		DontDestroyOnLoad(go);

		return instance;
	}

	private void Init() {
		impl = new IapManagerImpl (this);
		impl.Init ();
	}

	string IapManagerFromImpl.GooglePlayPublicKey {
		get {
			return GameResources.Instance.Data.googlePlayPublicKey;
		}
	}

	void IapManagerFromImpl.EnumProductName(Action<string, bool> f) {
		GameResources.Instance.Data.EnumIapProducts(delegate(GameResourcesData.IapProduct info) {
			f(info.id, info.consumable);
		});
	}

	void IapManagerFromImpl.OnIapInitialized() {
		// SceneScript로 이벤트 포워딩
		var scene = SceneScript.Current;
		if(scene != null) {
			scene.OnIapInitialized ();
		}
	}

	void IapManagerFromImpl.OnBeginPurchase(string productId) {
	}

	void IapManagerFromImpl.ProcessPurchase(string productId) {
        if(this.curProductId == productId && this.buyListener != null) {
			// Pending state is cleared before the listener runs, so the listener can start another
			// purchase without it being wiped. A result for any other id, such as a purchase the
			// store delivers later, is ignored here.
			var listener = this.buyListener;
			this.curProductId = string.Empty;
			this.buyListener = null;
			listener.ProcessPurchase(productId);
		}
	}

	void IapManagerFromImpl.OnPurchaseFailed(string productId) {
		if(this.curProductId == productId && this.buyListener != null) {
			var listener = this.buyListener;
			this.curProductId = string.Empty;
			this.buyListener = null;
			listener.OnPurchaseFailed(productId);
		}
	}

	public void CheckInit() {
	}

	public bool IsInitialized {
		get {
			return impl != null && impl.IsInitialized;
		}
	}

	public bool CanRestorePurchases {
		get {
			return IsInitialized && impl.CanRestorePurchases;
		}
	}

	public void RestorePurchases() {
		if(CanRestorePurchases) {
			impl.RestorePurchases();
		}
	}

	public IapProduct ProductFromId(string id) {
		if (this.IsInitialized) {
			return impl.ProductFromId(id);
		}
		return IapProduct.None;
	}

	public void BuyProduct(string productId, IapBuyListener buyListener) {
		// Before initialization nothing is stored, and no listener callback ever follows.
		if (this.IsInitialized) {
			this.curProductId = productId;
			this.buyListener = buyListener;
			impl.BuyProduct (productId);
		}
	}
}
