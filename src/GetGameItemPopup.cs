/*
 * Shop popup for game items. Show builds one row per purchasable item plus a leading ad row. A
 * click either plays a rewarded ad or starts a store purchase with this popup as the listener. The
 * listener callbacks grant items and hide the wait popup.
 */
using UnityEngine;

public class GetGameItemPopup : MonoBehaviour, IapBuyListener
{
    public ListWithPrefabUI itemListUI;
    public ButtonControl closeBtn;

    void IapBuyListener.ProcessPurchase(string productId)
    {
        // The item count comes from the purchased product id, then the popup closes.
        LevelPlayData.AddGameItemCount(IapProducts.GetGameItemCountFromProductId(productId));
        WaitPopup.Hide();
        OnCloseBtn();
    }

    void IapBuyListener.OnPurchaseFailed(string productId)
    {
        // On failure the shop stays open, so another row can be picked.
        WaitPopup.Hide();
    }

    public bool IsPopupActive
    {
        get
        {
            return isActiveAndEnabled;
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        closeBtn.OnClick(OnCloseBtn);
        itemListUI.SetListSize(IapProducts.NumGameItems + 1);

        for (int i = 0; i <= IapProducts.NumGameItems; i++)
        {
            itemListUI.SetItemAt<GameItemUI>(i, (item) =>
            {
                // The ad row is enabled only when a rewarded ad is loaded and the player holds no
                // items; purchase rows are always enabled.
                bool ready = true;
                if (i == 0)
                {
                    if (AdsHelper.rewardedAd.IsLoaded)
                    {
                        if (LevelPlayData.GameItemCount > 0)
                        {
                            ready = false;
                        }
                    }
                    else
                    {
                        ready = false;
                    }
                }
                item.Init(i, OnClick, ready);
            });
        }
    }

    void OnCloseBtn()
    {
        gameObject.SetActive(false);
    }

    void OnClick(int index)
    {
        if (index == 0)
        {
            // The popup closes whatever the ad result, but only a finished ad grants the item.
            AdsHelper.rewardedAd.Show((result) =>
            {
                OnCloseBtn();
                if (result == AdsHelper.Result.Finished)
                {
                    LevelPlayData.AddGameItemCount(1);
                }
            });
        }
        else
        {
            // The wait popup stays up until ProcessPurchase or OnPurchaseFailed hides it.
            WaitPopup.Show();
            IapManager.Instance.BuyProduct(IapProducts.GameItem(index), this);
        }
    }
}
