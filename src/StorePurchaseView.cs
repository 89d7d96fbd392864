/*
 * Shows the purchase screen for StorePurchaseModel. Text updates go to both the premium and
 * card-pack windows, while the screen event makes only the matching window visible and hands its
 * item container back to the model.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorePurchaseView : ScreenBaseView {
	[SerializeField]private PurchaseWindow	_premiumWindow;
	[SerializeField]private PurchaseWindow	_packWindow;
	[SerializeField]private Text						_lbl_title;
	
	protected override void Awake()
	{
		// Subscribes before base.Awake, and only if the observed model is already assigned.
		if(_observedModel != null)
		{
			(_observedModel as StorePurchaseModel).onUpdateTitleEvent						+= UpdateTitle;
			(_observedModel as StorePurchaseModel).onUpdateNameEvent						+= UpdateName;
			(_observedModel as StorePurchaseModel).onUpdateDetailsEvent					+= UpdateDetails;
			(_observedModel as StorePurchaseModel).onUpdatePriceEvent						+= UpdatePrice;
			(_observedModel as StorePurchaseModel).onUpdatePurchaseScreenEvent	+= UpdatePurchaseScreen;
		}

		base.Awake();
	}
	
	public void UpdatePurchaseScreen(StorePurchaseModel.PurchaseScreen screen)
	{
		// Both windows start hidden so only the chosen one shows; an unknown value leaves both
		// hidden.
		_premiumWindow.gameObject.SetActive(false);
		_packWindow.gameObject.SetActive(false);
		
		switch(screen)
		{
			case StorePurchaseModel.PurchaseScreen.Screen_Premium:
				_premiumWindow.gameObject.SetActive(true);
				(_observedModel as StorePurchaseModel).SetItemContainer(_premiumWindow.GetItemContainer());
				break;
			case StorePurchaseModel.PurchaseScreen.Screen_CardPacks:
				_packWindow.gameObject.SetActive(true);
				(_observedModel as StorePurchaseModel).SetItemContainer(_packWindow.GetItemContainer());
				break;
			default:
				break;
		}
	}
	
	private void UpdateTitle(string title)
	{
		// Text goes to both windows so that either is ready when shown; each may be unassigned.
		if(_premiumWindow != null)
			_premiumWindow.SetTitle(title);
		if(_packWindow != null)
			_packWindow.SetTitle(title);
	}
	
	private void UpdateName(string name)
	{
		if(_premiumWindow != null)
			_premiumWindow.SetName(name);
		if(_packWindow != null)
			_packWindow.SetName(name);
	}
	
	private void UpdateDetails(string details)
	{
		if(_premiumWindow != null)
			_premiumWindow.SetDetails(details);
		if(_packWindow != null)
			_packWindow.SetDetails(details);
	}
	
	private void UpdatePrice(string price)
	{
		if(_premiumWindow != null)
			_premiumWindow.SetPrice(price);
		if(_packWindow != null)
			_packWindow.SetPrice(price);
	}
}
