/// <summary>
/// Item kinds. The four items from SilverToGoldItem lie between ItemIdStart and ItemIdEnd,
/// exclusive.
/// </summary>
public enum ItemType {
    None,

    SilverCoin,
    GoldCoin,
    BigGoldCoin,

    ItemIdStart,

    SilverToGoldItem = ItemIdStart,
    MagnetItem,
    StarItem,
    ShieldItem,

    ItemIdEnd,

    ExtraIds = 100,

    Page,
    GameOver,
} //public enum ItemType
