/*
 * Describes a purchasable card pack: how many cards it contains, a purchase amount, a display
 * color, an item grade and the collectable types it guarantees.
 */
using System.Collections.Generic;

public class CardPackData : PurchasableItemData
{
    public enum CollectableType
    {
        Type_Ball,
        Type_Mod
    }

    public int purchaseAmount { get; set; }
    public int cardCount { get; set; }

    public UnityEngine.Color packColor { get; set; }

    public CollectableItemData.ITEM_GRADE itemGrade { get; set; }

    /// <summary>
    /// The list of guaranteed types may contain repeats, and its setter replaces the reference.
    /// </summary>
    private List<CollectableType> _guaranteedTypes = new List<CollectableType>();

    public List<CollectableType> guaranteedTypes
    {
        get { return _guaranteedTypes; }
        set { _guaranteedTypes = value; }
    }
}
