/*
 * Drives the purchase screen for one selected item, either a premium in-app product or a card pack
 * bought with in-game currency. StoreModel sets selectedItem, PrepareScreen picks the window, and
 * ShowScreen fits the tapped entry into it. On activation the model sends the title, name, details
 * and price to the view and sets up the purchase button. PurchaseItem either starts a platform
 * purchase or, for card packs, draws the cards, deducts the currency, saves over later frames and
 * opens the pack screen. Deactivation clears selectedItem and hides the currency tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StorePurchaseModel : ScreenBaseModel
{
	private static StorePurchaseModel					_instance;
	public enum PurchaseScreen {
		Screen_Premium,
		Screen_CardPacks
	}
	
	public static StorePurchaseModel instance		{ get { return _instance; } }
	public System.Action<string> onUpdateTitleEvent;
	public System.Action<string> onUpdateNameEvent;
	public System.Action<string> onUpdateDetailsEvent;
	public System.Action<string> onUpdatePriceEvent;
	public System.Action<PurchaseScreen> onUpdatePurchaseScreenEvent;	
	/// <summary>
	/// Null means no purchase is open; StoreModel won't select another item until this is cleared.
	/// </summary>
	public PurchasableItemData selectedItem								{ get; set; }
	
	[SerializeField]private ColoredButton								_purchaseButton;
	
	private RectTransform											_itemContainer;
	
	protected override void Awake()
	{
		_instance = this;
		onActivateScreenEvent		+= OnActivateScreen;
	}
	
	protected override void OnDestroy()
	{
		onUpdateTitleEvent			= null;
		onUpdateNameEvent				= null;
		onUpdateDetailsEvent		= null;
		onUpdatePriceEvent			= null;
		
		base.OnDestroy();
	}
	
	private void OnActivateScreen(bool isActive)
	{
		if(!isActive)
		{
			selectedItem				= null;
			CurrencyTabModel.instance.DeactivateScreen(true, -1);
		}
		else
		{
			long currency				= SaveLoadManager.instance.currency;
			// Passing the same value twice refreshes the button without animating the balance.
			ValidatePurchasable(currency, currency);
			
			if(onUpdateTitleEvent != null)
				onUpdateTitleEvent(LocalizationManager.GetLocalizedString(selectedItem is PremiumItemData ? "str_purchasetype_premium" : "str_purchasetype_cardpack"));
			if(onUpdateNameEvent != null)
				onUpdateNameEvent(LocalizationManager.GetLocalizedString(selectedItem.stringNameID));
			if(onUpdateDetailsEvent != null)
				onUpdateDetailsEvent(LocalizationManager.GetLocalizedString(selectedItem.stringDescID));
			// Premium items show their store cost; card packs show the amount, a space and the
			// localized currency name.
			if(onUpdatePriceEvent != null)
				onUpdatePriceEvent((selectedItem as PremiumItemData) != null ? (selectedItem as PremiumItemData).GetCost() : String.Format("{0} {1}", (selectedItem as CardPackData).purchaseAmount, LocalizationManager.GetLocalizedString("str_currency")));
		}
	}
	
	public void PurchaseItem()
	{
		if(selectedItem as PremiumItemData != null)
		{
			switch (Application.platform)
			{
				case RuntimePlatform.WindowsEditor:
				case RuntimePlatform.OSXEditor:
					MainModel.instance.RewardPurchase((selectedItem as PremiumItemData).googlePlayID);
					break;
				case RuntimePlatform.Android:
					if(GoogleAnalyticsV4.instance != null)
						GoogleAnalyticsV4.instance.LogEvent("Store_Purchase", "Premium_Item", selectedItem.id, 1);
					
					// The consumable flag is passed as bool text, "True" or "False".
					AndroidNativeHelper.AndroidCall("_PurchaseItem", new string[] {(selectedItem as PremiumItemData).googlePlayID, (selectedItem as PremiumItemData).isConsumable.ToString()});
					break;
				default:
					break;
			}
		}
		else if(selectedItem as CardPackData != null)
		{
			if(GoogleAnalyticsV4.instance != null)
				GoogleAnalyticsV4.instance.LogEvent("Store_Purchase", "Card_Pack", selectedItem.id, 1);
			
			ItemManager itemManager								= ItemManager.instance;
			SaveLoadManager saveManager						= SaveLoadManager.instance;
			CardPackData packData									= selectedItem as CardPackData;
			CollectableItemData[] cardList					= new CollectableItemData[packData.cardCount];
			
			int cardIndex													= 0;
			int guaranteedCount										= packData.guaranteedTypes.Count;
			for(; cardIndex < guaranteedCount; ++cardIndex)
			{
				Type type											= packData.guaranteedTypes[cardIndex] == CardPackData.CollectableType.Type_Ball ? typeof(BallItemData) : typeof(ModItemData);
				cardList[cardIndex]								= itemManager.GetRandomCollectableFromItemGrade(packData.itemGrade, type);
			}
			
			// This now holds the total card count, so the extra request covers the remaining
			// slots: cardCount 5 with 2 guaranteed types asks for 3 cards, filling indexes 2 to 4.
			// More guaranteed types than cardCount would overrun cardList above.
			guaranteedCount											= cardList.Length;
			CollectableItemData[] extraCards	= itemManager.GetRandomCollectablesFromItemGrade(packData.itemGrade, guaranteedCount - cardIndex);
			int extraCardIndex											= 0;
			for(; cardIndex < guaranteedCount; cardIndex++)
			{
				cardList[cardIndex]							= extraCards[extraCardIndex];
				extraCardIndex++;
			}
			extraCards														= null;
			
			long oldCurrency											= saveManager.currency;
			// There is no balance check here; ValidatePurchasable wires the button to this method
			// only when purchaseAmount doesn't exceed the balance.
			long newValue												= oldCurrency - packData.purchaseAmount;
			saveManager.currency										= newValue;
			// Re-checks the button against the new balance and animates the currency tab from the
			// old value to the new one over one second.
			ValidatePurchasable(oldCurrency, newValue);
			
			StartCoroutine(SaveCardData(cardList));
			
			// overrideBackButton is cleared only if the pack screen accepts the cards.
			if(OpenPackModel.instance.SetPackData(packData, cardList))
			{
				overrideBackButton									= false;
				OpenPackModel.instance.ShowScreen();
			}
		}
	}
	
	private IEnumerator SaveCardData(CollectableItemData[] cardList)
	{
		// Waits one frame first, and another between storing the cards and saving and reloading
		// the inventories.
		yield return null;
		
		int cardIndex													= 0;
		int cardCount													= cardList.Length;
		for(; cardIndex < cardCount; cardIndex++)
			SaveLoadManager.instance.SetInventoryItem(cardList[cardIndex]);
		
		yield return null;
		
		SaveLoadManager.instance.SaveData();
		ItemManager.instance.LoadInventory();
		BallSelectModel.instance.LoadBallInventory();
	}
	
	public void SetItemContainer(RectTransform container)
	{
		_itemContainer													= container;
	}
	
	public void PrepareScreen(PurchaseScreen screen)
	{
		if(onUpdatePurchaseScreenEvent != null)
			onUpdatePurchaseScreenEvent(screen);
	}
	
	public override void ShowScreen(bool forceScreenPop = false, float overrideTransitionDuration = -1.0f, params Transform[] passedOverObjects)
	{
		if(passedOverObjects != null)
		{
			for(int i = 0, count = passedOverObjects.Length; i < count; i++)
			{
				// Each entry's current parent is recorded before the entry is fitted into
				// _itemContainer. The view sets that container in UpdatePurchaseScreen, so
				// PrepareScreen must come first.
				_passedOverGameObjects.Add(passedOverObjects[i].transform, passedOverObjects[i].transform.parent);
				(passedOverObjects[i] as RectTransform)	.FitToParent(_itemContainer);
			}
		}
		ScreenManager.instance.NextScreen(this, forceScreenPop, overrideTransitionDuration);
	}
	
	void ValidatePurchasable(long oldCurrency, long newCurrency)
	{
		if(selectedItem as CardPackData != null)
		{
			_purchaseButton.button.onClick.RemoveAllListeners();
			// Listeners were removed above, so an unaffordable pack gets a grey button that does
			// nothing; for example, a price of 300 with 250 currency.
			if((selectedItem as CardPackData).purchaseAmount > SaveLoadManager.instance.currency)
			{
				_purchaseButton.SetForegroundColor(Globals.GREY_FOREGROUND);
				_purchaseButton.SetBackgroundColor(Globals.GREY_BACKGROUND);
			}
			else
			{
				_purchaseButton.SetForegroundColor(Globals.GREEN_FOREGROUND);
				_purchaseButton.SetBackgroundColor(Globals.GREEN_BACKGROUND);
				_purchaseButton.button.onClick.AddListener(PurchaseItem);
			}
			
			CurrencyTabModel.instance.UpdateShownCurrencyOverTime(oldCurrency, newCurrency, 1.0f);
		}
		else
		{
			// Premium items are paid through the platform store, so the button is always enabled
			// and the currency tab is hidden.
			_purchaseButton.SetForegroundColor(Globals.GREEN_FOREGROUND);
			_purchaseButton.SetBackgroundColor(Globals.GREEN_BACKGROUND);
			_purchaseButton.button.onClick.RemoveAllListeners();
			_purchaseButton.button.onClick.AddListener(PurchaseItem);
			CurrencyTabModel.instance.DeactivateScreen(true, -1);
		}
	}
}
