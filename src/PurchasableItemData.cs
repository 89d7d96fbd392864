/// <summary>
/// Adds purchase settings to item data; by default an item starts locked, free and non-consumable.
/// </summary>
public abstract class PurchasableItemData : ItemDataBase{
	public bool isConsumable;
	public PurchaseType purchaseType = PurchaseType.Free;
	public bool isLocked = true;

	protected PurchasableItemData(){
	}//PurchasableItemData()

}//PurchasableItemData
