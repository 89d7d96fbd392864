/*
 * Adds a reward amount, a store id and a cost string to purchasable items, and grants or takes
 * back a purchase according to its purchase type.
 */
using UnityEngine.Serialization;

public class PremiumItemData : PurchasableItemData{
	public int rewardAmount;
	public string googlePlayID = string.Empty;

	private string _cost = "$%%.%%";
	
	public PremiumItemData(){
	}//PremiumItemData()

	/// <summary>
	/// A currency purchase animates the displayed balance from the old total to the new one, then
	/// adds the amount to the saved currency. RemoveAds unlocks this item by id, and every other
	/// type does nothing.
	/// </summary>
	public void RewardItem(){
		switch(purchaseType){
			case PurchaseType.Currency:
				long currentCurrency = SaveLoadManager.instance.currency;
				CurrencyTabModel.instance.UpdateCurrencyOverTime(currentCurrency, currentCurrency + rewardAmount, 1, 1);
				
				SaveLoadManager.instance.currency += rewardAmount;
				break;
			
			case PurchaseType.RemoveAds:
				ItemManager.instance.UnlockPurchasableItem(id);
				break;
		}//switch
	}//RewardItem()

	/// <summary>
	/// Only RemoveAds is undone, by locking the item again; currency that was already granted
	/// stays.
	/// </summary>
	public void RevokeItem(){
		switch(purchaseType){
			case PurchaseType.RemoveAds:
				ItemManager.instance.LockPurchasableItem(id);
				break;
		}//switch
	}//RevokeItem()

	public string GetCost(){ return _cost; }
	public void SetCost(string cost){ _cost = cost; }
	
}//PremiumItemData
