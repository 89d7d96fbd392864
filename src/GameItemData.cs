/// <summary>
/// A purchasable item with purchase and reward values and an unlock description.
/// </summary>
public class GameItemData : PurchasableItemData
{
    public int purchaseValue;
    public int rewardValue;
    public string unlockDescription = string.Empty;
}
