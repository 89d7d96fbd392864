/*
 * Runs the store screen. Once MainModel reports initialization, it fills two scrolling lists, one
 * entry per premium item and one per card pack, opens tab 1 and shows the rewarded-video offer.
 * Selecting an entry hands the item to StorePurchaseModel and opens its screen, unless that model
 * already holds a selection. On Android, billing goes through native calls: PrepareIAB starts it
 * behind a click shield, SendProductSkus sends the product list, and IABInitializationComplete
 * applies the returned prices or reports the store unavailable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StoreModel : ScreenBaseModel
{
	private static StoreModel					_instance;
	[SerializeField]private ScrollableItemSelectionModel _premiumItemScrollComponent;
	[SerializeField]private ScrollableItemSelectionModel _cardPacksScrollComponent;
	[SerializeField]private FreeCurrencyButton		_freeCurrencyButton;
	[SerializeField]private	GameObject				_globalClickShield;
	[SerializeField]private	TabWindowGroup			_tabGroup;
	private TabWindowGroup _tabWindowGroup;
	/// <summary>
	/// Product list last sent to native billing; while it is empty, PrepareIAB starts billing setup
	/// again.
	/// </summary>
	private string _skuList							= String.Empty;
	
	public static StoreModel instance				{ get { return _instance; } }
	
	protected override void Awake()
	{
		_instance = this;
		_globalClickShield.SetActive(false);
		// Each time the store becomes active, the premium list is re-sorted and both selections
		// are cleared.
		onActivateScreenEvent	+= SortItemList;
	}
	
	protected override IEnumerator Start()
	{
		// The managers read below are used only after MainModel is initialized, so setup polls
		// once per frame until then.
		while(!MainModel.IS_INITIALIZED)
			yield return null;
		
		IEnumerable<PremiumItemData> items	= ItemManager.instance.premiumItems;
		int numItems										= items.Count();
		PurchasableSelectableItemData[] itemData = new PurchasableSelectableItemData[numItems];
		for(int i = 0; i < numItems; i++)
		{
			PremiumItemData item											= items.ElementAt(i);
			itemData[i]														= ((GameObject)Instantiate(_premiumItemScrollComponent.itemSelectComponentPrefab)).GetComponent<PurchasableSelectableItemData>();
			// Premium entries load their texture from UI/Textures/Premium/ plus their resource ID,
			// while all card packs share one icon path.
			itemData[i].SetItemData(item, false, true, string.Format("UI/Textures/Premium/{0}", item.resourceID), string.Empty);
		}
		_premiumItemScrollComponent.onUpdateSelectedObjectEvent += OnSelectItem;
		_premiumItemScrollComponent.Init(itemData, new Vector2(0.0f, 0.0f), new Vector2(10.0f, 25.0f), 0, 1, false, ScrollableItemSelectionView.ViewableScrollbars.None);
		
		List<CardPackData> packs							= ItemManager.instance.cardPacks;
		numItems													= packs.Count();
		CardPackSelectableItem[] packData	= new CardPackSelectableItem[numItems];
		for(int i = 0; i < numItems; i++)
		{
			CardPackData item											= packs[i];
			packData[i]														= ((GameObject)Instantiate(_cardPacksScrollComponent.itemSelectComponentPrefab)).GetComponent<CardPackSelectableItem>();
			packData[i].SetItemData(item, false, true, "UI/Textures/Icon_512", string.Empty);
		}
		_cardPacksScrollComponent.onUpdateSelectedObjectEvent += OnSelectItem;
		_cardPacksScrollComponent.Init(packData, new Vector2(229.0f, 347.0f), new Vector2(25.0f, 0.0f), 1, 0, false, ScrollableItemSelectionView.ViewableScrollbars.None);
		
		_tabWindowGroup												= GetComponentInChildren<TabWindowGroup>(true);
		_tabWindowGroup.Init(1);
		
		string rewardString;
		int rewardAmount;
		AdNetworkManager.instance.GetRewardData(out rewardString, out rewardAmount);
		SetVideoRewardData(rewardString, rewardAmount);
		
		// The base screen start runs only after both lists, the tabs and the reward caption are
		// set.
		yield return StartCoroutine(base.Start());
	}
	
	private void OnSelectItem(ISelectableItemComponent sender)
	{
		// Both lists report through this one handler, so the sender's concrete type picks the
		// purchase path.
		if(sender is PurchasableSelectableItemData)
			OnSelectPremiumItem(sender as PurchasableSelectableItemData);
		else if(sender is CardPackSelectableItem)
			OnSelectCardPack(sender as CardPackSelectableItem);
	}
	
	private void OnSelectPremiumItem(PurchasableSelectableItemData sender)
	{
		if(GoogleAnalyticsV4.instance != null)
			GoogleAnalyticsV4.instance.LogScreen("Premium_Purchase");
		
		StorePurchaseModel purchaseModel				= StorePurchaseModel.instance;
		// One purchase at a time: taps are ignored while a selection is held, and
		// StorePurchaseModel clears it when its screen deactivates.
		if(purchaseModel.selectedItem != null)
			return;
		purchaseModel.selectedItem						= (PremiumItemData)ItemManager.instance.GetItemFromID(sender.itemID);
		
		if(purchaseModel.selectedItem != null)
		{
			purchaseModel.PrepareScreen(StorePurchaseModel.PurchaseScreen.Screen_Premium);
			purchaseModel.ShowScreen(false, sender.transform);
			LeanTween.move(sender.transform, new Vector3(0.0f, 0.0f, 0.0f), 0.2f).setEase(LeanTweenType.easeOutQuad);
		}
	}
	
	private void OnSelectCardPack(CardPackSelectableItem sender)
	{
		if(GoogleAnalyticsV4.instance != null)
			GoogleAnalyticsV4.instance.LogScreen("Card_Pack_Purchase");
		
		StorePurchaseModel purchaseModel				= StorePurchaseModel.instance;
		if(purchaseModel.selectedItem != null)
			return;
		purchaseModel.selectedItem						= ItemManager.instance.GetItemFromID(sender.itemID);
		
		if(purchaseModel.selectedItem != null)
		{
			// Uses the entry's passed-over object when it is set, otherwise the entry itself. That
			// transform is handed to the purchase screen and tweened to a zero position over 0.2
			// seconds.
			Transform transform										= (sender.passedOverObject != null ? sender.passedOverObject.transform : sender.transform);
			purchaseModel.PrepareScreen(StorePurchaseModel.PurchaseScreen.Screen_CardPacks);
			purchaseModel.ShowScreen(false, transform);
			LeanTween.move(transform as RectTransform, new Vector3(0.0f, 0.0f, 0.0f), 0.2f).setEase(LeanTweenType.easeOutQuad);
		}
	}
	
	private void SortItemList(bool isActive)
	{
		if(isActive)
		{
			_premiumItemScrollComponent.SortItemList();
			// Passing null clears the selection in each list.
			_premiumItemScrollComponent.OnSelectItem(null);
			_cardPacksScrollComponent.OnSelectItem(null);
		}
	}
	
	void SetVideoRewardData(string caption, int amount)
	{
		_freeCurrencyButton.SetCurrencyAmount(amount);
		_freeCurrencyButton.SetCaptionText(caption);
	}
	
	public void FreeCurrency()
	{
		if(GoogleAnalyticsV4.instance != null)
			GoogleAnalyticsV4.instance.LogEvent("AD_Request", "Incentivised_Ad", "Earn Free Currency", 1);
		
		// In the editor the reward is granted at once, on Android a rewarded video is requested,
		// and other platforms do nothing.
		switch (Application.platform)
		{
			case RuntimePlatform.WindowsEditor:
			case RuntimePlatform.OSXEditor:
				MainModel.instance.RewardVideoComplete(ItemManager.instance.GetRewardVideoAmount());
				break;
			case RuntimePlatform.Android:
				AdNetworkManager.instance.PlayRewardedVideo();
				break;
			default:
				break;
		}
	}
	
	public void PrepareIAB()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
		// On Android, setup runs only while _skuList is empty; once SendProductSkus has filled it,
		// this call does nothing and no completion follows.
		if(_skuList == null || _skuList.Length == 0)
		{
			_globalClickShield.SetActive(true);
			
			///INIT IN APP BILLING
			AndroidNativeHelper.AndroidCall("_InitBilling");
			AndroidNativeHelper.AndroidCall("_ShowProgress", new string[] {LocalizationManager.GetLocalizedString("str_billing_intializing")});
		}
				break;
			default:
				// Other platforms skip native billing and take the empty-reply path, so the store
				// reports itself unavailable.
				IABInitializationComplete(string.Empty);
				break;
		}
	}
	
	public void SendProductSkus()
	{
		List<PremiumItemData> items			= ItemManager.instance.premiumItems;
		
		_skuList													= String.Empty;
		string connector										= String.Empty;
		for(int i = 0, count = items.Count; i < count; i++)
		{
			// Each entry is the Play product ID, a pipe and the consumable flag, and entries are
			// joined by commas: item 'a' (consumable) and item 'b' give 'a|True,b|False'.
			_skuList += String.Format("{0}{1}|{2}", connector, items[i].googlePlayID, items[i].isConsumable);
			connector	= ",";
		}
		
		AndroidNativeHelper.AndroidCall("_SendSkus", new string[] {_skuList});
	}
	
	public void IABInitializationComplete(string skuDetails)
	{
		if(skuDetails.Length == 0)
		{
			ConfirmDialogModel.ShowDialog(LocalizationManager.GetLocalizedString("str_store_unavailable_title"),
																		LocalizationManager.GetLocalizedString("str_store_unavailable_desc"),
																		null,
																		LocalizationManager.GetLocalizedString(Globals.CONFIRM_OK),
																		null,
																		string.Empty,
																		Globals.BLUE_FOREGROUND,
																		Globals.BLUE_BACKGROUND);
			
			_tabGroup.DeactivateTabIndex(0);
			_tabGroup.ActivateTabIndex(1);
		}
		else
		{
			// The reply is a list of 'productID|price' pairs separated by semicolons. Each pair
			// sets the cost of the first premium item with that ID, unknown IDs are ignored, and a
			// pair without '|' throws at sku[1].
			string[] skus													= skuDetails.Split(';');
			List<PremiumItemData> items						= ItemManager.instance.premiumItems;
			int itemCount													= items.Count;
			for(int i = 0, count = skus.Length; i < count; i++)
			{
				string[] sku												= skus[i].Split('|');
				for(int j = 0; j < itemCount; j++)
				{
					if(items[j].googlePlayID == sku[0])
					{
						items[j].SetCost(sku[1]);
						break;
					}
				}
			}
		}
		
		// Both paths end by hiding the native progress display and the click shield.
		AndroidNativeHelper.AndroidCall("_HideProgess");
		_globalClickShield.SetActive(false);
	}
}
