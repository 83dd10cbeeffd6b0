using System;
using JsonIO;

/// <summary>
/// Game settings shipped as a data file (Resources/GameResourcesData.json), read with JsonIO.
/// </summary>
[DataSerializable]
public class GameResourcesData {
    [DataSerializable]
    public struct IapProduct {
        /// <summary>
        /// Store product id, e.g. game_item_1_1 (IapProducts.GameItem).
        /// </summary>
        [DataName("id")]
        public string id;
        [DataName("consumable")]
        public bool consumable;
        /// <summary>
        /// Game items granted by one purchase.
        /// </summary>
        [DataName("count")]
        public int count;
        /// <summary>
        /// Count text for the shop row: the count, a space, then a note (e.g. "12 +20%").
        /// </summary>
        [DataName("count desc")]
        public string countDesc;
    }

    [DataSerializable]
    public struct Achievement {
        /// <summary>
        /// Name of a GPGSIds field.
        /// </summary>
        [DataName("id")]
        public string id;
        [DataName("type")]
        public string type;
        [DataName("goal")]
        public int goal;
    }

    [DataName("google play public key")]
    public string googlePlayPublicKey = string.Empty;
    [DataName("share url")]
    public string shareUrl = string.Empty;
    /// <summary>
    /// Name of a GPGSIds field.
    /// </summary>
    [DataName("default leaderboard id")]
    public string DefaultLeaderboardId = string.Empty;
    [DataName("iap products")]
    public IapProduct[] iapProducts = new IapProduct[0];
    [DataName("achievements")]
    public Achievement[] achievements = new Achievement[0];

    public void EnumIapProducts(Action<IapProduct> f) {
        if (iapProducts == null) {
            return;
        }
        for (int i = 0; i < iapProducts.Length; i++) {
            f(iapProducts[i]);
        }
    }

    /// <summary>
    /// An unknown id gives an empty product (no id, count 0).
    /// </summary>
    public IapProduct FindProductWithId(string id) {
        if (iapProducts != null) {
            for (int i = 0; i < iapProducts.Length; i++) {
                if (iapProducts[i].id == id) {
                    return iapProducts[i];
                }
            }
        }
        return new IapProduct();
    }

    public void EnumAchievements(Action<Achievement> f) {
        if (achievements == null) {
            return;
        }
        for (int i = 0; i < achievements.Length; i++) {
            f(achievements[i]);
        }
    }
}
