/*
 * A flat snapshot of one collectable for the account save, filled by
 * AccountData.SetInventoryItemData. Its uniqueId holds the item's generatedID, and most stats are
 * stored in normalized form.
 */
using System.Collections.Generic;

public class InventoryItemData
{
    public int uniqueId;
    public string itemId = string.Empty;
    public CollectableItemData.ITEM_GRADE itemGrade = CollectableItemData.ITEM_GRADE.BRONZE;
    public float normalizedLevel;
    public float normalizedMaxLevel;
    public float normalizedLevelProgress;
    public float normalizedBallCount = 0.3f;
    public float normalizedAimAssist;
    public float normalizedScoreMult = 1f;
    public float normalizedCurrencyMult = 1f;
    public float normalizedFreezeDuration;
    public float normalizedScale = 1f;
    public float normalizedWeight = 1f;
    public bool isSellable = true;
    /// <summary>
    /// Filled only for balls, with the generatedIDs of their installed mods.
    /// </summary>
    public List<int> equippedMods = new List<int>();
}
