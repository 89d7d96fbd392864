/*
 * Drives the ball inventory screen. Once the game reports itself initialized, it fills a
 * horizontal scroll list with one card per owned ball. Each selection change reparents that ball's
 * model under a display node, records the ball as the equipped one, refreshes the stat window and
 * greys out the sell button when selling is not allowed. Selling goes through a confirmation
 * dialog whose yes-callback credits the wallet, removes the item and saves. AddBall, RemoveBall
 * and UpdateBall keep the list in step with inventory changes by matching generatedID.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class BallSelectModel : ScreenBaseModel
{
	#region Variables

	/// <summary>
	/// Holds the instance whose Awake ran last, and is null until then.
	/// </summary>
	private static BallSelectModel		_instance		= null;
	
	[SerializeField]
	private GameObject					_deactivateWithScreenObject		= null;
	[SerializeField]
	private ScrollableItemSelectionModel	_ballScrollComponent			= null;
	[SerializeField]
	private Transform					_ballGeoParent				= null;
	[SerializeField]
	private BallCardStatList			_statWindow					= null;
	[SerializeField]
	private ColoredButton				_sellButton					= null;

	#endregion

	#region Accessors

	public static BallSelectModel instance
	{
		get
		{
			return _instance;
		}
	}
	
	#endregion
	
	#region IEnumerators Region

	protected override void Awake()
	{
		// Because it subscribes before Start, the handler already receives the first activation
		// raised from base.Start.
		_instance = this;
		onActivateScreenEvent += OnActivateScreen;
	}
	
	protected override IEnumerator Start ()
	{
		// Polls once per frame, so the inventory and the equipped ball are read only after the
		// main model has loaded them.
		while(!MainModel.IS_INITIALIZED)
		{
			yield return null;
		}
		
		_statWindow.Init();
		// The list is built before base.Start shows or hides the screen, so the activation handler
		// can find a selected card to display.
		LoadBallInventory();

		yield return StartCoroutine(base.Start());
	}
	
	#endregion
	
	#region Functions Region


	public void LoadBallInventory() 
	{
		List<BallItemData>	PlayerOwnedBalls	= ItemManager.instance.ballInventory;
		BallItemData	equippedBall		= MainModel.instance.selectedBallData;
		int				numBalls			= PlayerOwnedBalls.Count;
		CollectableSelectableItem[] dataInputArray = new CollectableSelectableItem[numBalls];

		for(int i = 0; i < numBalls; i++)
		{
			BallItemData	ball	= PlayerOwnedBalls[i];

			// Only entries whose generatedID equals the equipped ball's generatedID are flagged as
			// default.
			dataInputArray[i] = CreateSelectableItem(PlayerOwnedBalls[i], equippedBall.generatedID == ball.generatedID);
		}

		_ballScrollComponent.onUpdateSelectedObjectEvent += UpdateSelectedBall;

		_ballScrollComponent.Init(dataInputArray, new Vector2(200, 173), new Vector2(25, 0), 1, 0, false, ScrollableItemSelectionView.ViewableScrollbars.Horizontal);
		
		//Skip to selected
		_ballScrollComponent.SnapToSelected();
        _ballScrollComponent.isMultiSelect = false;
    }
	
	//	Instantiated a new selectable item and sets the item data
	//	Returns the new component
	private CollectableSelectableItem CreateSelectableItem(BallItemData data, bool isDefault)
	{
		CollectableSelectableItem component = ((GameObject)Instantiate(_ballScrollComponent.itemSelectComponentPrefab)).GetComponent<CollectableSelectableItem>();

		// Both paths come from the ball's resourceID. For resourceID "R" the second path becomes
		// "Balls/UI/R/Ball", while the first follows the format held in
		// Globals.BALL_ICON_TEXTURE_PATH.
		component.SetItemData
		(
			data, isDefault, true,
			string.Format(Globals.BALL_ICON_TEXTURE_PATH, data.resourceID),
			string.Format("Balls/UI/{0}/Ball", data.resourceID)
		);

		component.ShowCard(CollectableSelectableItem.CARD_TYPE.SMALL);

		component.itemState = ItemState.State_Available;
		
		return component;
	}
	
	//to have ball activate and deactivate smootly 
	public void OnActivateScreen(bool active)
	{
		// Runs for both activation and deactivation events, and the extra object is shown only
		// while this screen is inactive.
		if(_deactivateWithScreenObject != null)
		{
			_deactivateWithScreenObject.SetActive(!active);
		}
		
		// _isActive is set before the activation event, and the deactivation event fires after the
		// transition wait. On hide, the locked overlay is dismissed over 0.2 seconds with isPopped
		// false, so no pop tweens play.
		if (!_isActive) // NOT an active screen 
		{
			LockedModel.instance.DeactivateScreen(false, 0.2f);
		}
		else
		{
			// On show, re-applying the current selection reparents its model and re-syncs the
			// equipped ball and the sell button.
			ISelectableItemComponent	currentSelect	= _ballScrollComponent.selectedItem;
			if(currentSelect != null)
			{
				UpdateSelectedBall(currentSelect);
			}
		}
	}
	
	/*
	Updates loaded ball gameobject and models to selected one
	*/
	public void UpdateSelectedBall(ISelectableItemComponent sender)
	{
		//Parent new ball to UI node
		if(sender.loadedGameObject != null)
		{
			// Setting transform.parent keeps the world position, so the local position is reset to
			// put the model on the display node's origin.
			sender.loadedGameObject.transform.parent = _ballGeoParent;
			sender.loadedGameObject.transform.localPosition = Vector3.zero;
		}

		if(sender is CollectableSelectableItem)
		{
			CollectableSelectableItem collectableItem = sender as CollectableSelectableItem;
		
			// Data is refreshed before it is read, so the stats and the sell state use the current
			// values.
			collectableItem.UpdateData();
			
			BallItemData ball = collectableItem.itemData as BallItemData;

			// Both the save record and the main model are updated, so selecting a card equips the
			// ball.
			SaveLoadManager.instance.currentBallId = ball.generatedID;
			MainModel.instance.selectedBallData = ball;
			
			_statWindow.SetItemData(ball);

            // && binds tighter than ||, so selling is disabled when the ball is not sellable or
            // the list holds at most one card. For example, a sellable ball that is the only card
            // still gets a grey, non-interactive button.
            if (!ball.isSellable || ball is BallItemData && _ballScrollComponent.selectableItemList.Count <= 1)
            {
                _sellButton.SetForegroundColor(Globals.GREY_FOREGROUND);
                _sellButton.SetBackgroundColor(Globals.GREY_BACKGROUND);
                _sellButton.button.interactable = false;
            }
            else
            {
                _sellButton.SetForegroundColor();
                _sellButton.SetBackgroundColor();
                _sellButton.button.interactable = true;
            }

        }
	}
	
	public void SellSelectedBall()
	{
		// Does nothing when nothing is selected or the selection is not a
		// CollectableSelectableItem.
		CollectableSelectableItem selectedBall = _ballScrollComponent.selectedItem as CollectableSelectableItem;
		if(selectedBall != null)
		{
            CollectableItemData dataToSell = selectedBall.itemData;
			
			// The localized sell description is filled with the item's localized name as {0} and
			// its sell value as {1}.
			string dialogText = string.Format(LocalizationManager.GetLocalizedString(Globals.ITEM_SELL_DESC),
			                                 LocalizationManager.GetLocalizedString(dataToSell.stringNameID),
			                                 dataToSell.GetSellValue());

            // Display confirm prompt
            ConfirmDialogModel.ShowDialog
			(
				LocalizationManager.GetLocalizedString(Globals.ITEM_SELL_TITLE),	
				dialogText,							
				Globals.BLUE_FOREGROUND, Globals.BLUE_BACKGROUND,
				SellConfirm,								
				LocalizationManager.GetLocalizedString(Globals.CONFIRM_YES),
				Globals.GREEN_FOREGROUND, Globals.GREEN_BACKGROUND,
				ConfirmDialogModel.instance.PreviousScreen,
				LocalizationManager.GetLocalizedString(Globals.CONFIRM_NO),
				Globals.RED_FOREGROUND, Globals.RED_BACKGROUND
			);
		}
	}

	public void ModifySelectedBall()
	{
		// Hands the selected ball's data to the modify screen before showing it. The casts expect
		// the selection to be a CollectableSelectableItem holding BallItemData.
		ModifyModel.instance.selectedBall = (((_ballScrollComponent.selectedItem as CollectableSelectableItem).itemData) as BallItemData);
		ModifyModel.instance.ShowScreen();
	}
	
	public void AddBall(BallItemData item)
	{
		List<ISelectableItemComponent> selectList = _ballScrollComponent.selectableItemList;
		// Returns without effect when there is no item or the scroll component has no list.
		if(item == null || selectList == null)
		{
			return;
		}
		CollectableSelectableItem component = CreateSelectableItem(item, false);
		_ballScrollComponent.AddItem(component, selectList.Count); //Add at end
	}

	public void RemoveBall(BallItemData item)
	{
		List<ISelectableItemComponent> selectList = _ballScrollComponent.selectableItemList;
		if(item == null || selectList == null)
		{
			return;
		}
		
		// Searches linearly by generatedID. Only the first match is removed, and the loop stops
		// right after so the shifted list is not indexed further.
		for(int a = 0, b = selectList.Count; a < b; a++)
		{
			if((selectList[a] as CollectableSelectableItem).itemData.generatedID == item.generatedID)
			{
				_ballScrollComponent.RemoveItem(a, true);
				break;
			}
		}
	}

	public void UpdateBall(BallItemData item)
	{
		List<ISelectableItemComponent> selectList = _ballScrollComponent.selectableItemList;
		if(item == null || selectList == null)
		{
			return;
		}
		
		for(int a = 0, b = selectList.Count; a < b; a++)
		{
			// Only the first card with the same generatedID is refreshed.
			if((selectList[a] as CollectableSelectableItem).itemData.generatedID == item.generatedID)
			{
				(selectList[a] as CollectableSelectableItem).UpdateData();
				break;
			}
		}
	}
	 
	private void SellConfirm()
	{
		CollectableSelectableItem selectedBall = _ballScrollComponent.selectedItem as CollectableSelectableItem;
		if(selectedBall != null)
		{
			CollectableItemData dataToSell = selectedBall.itemData;

			// Analytics logging is skipped when no GoogleAnalyticsV4 instance exists.
			if(GoogleAnalyticsV4.instance != null)
        	{
        		GoogleAnalyticsV4.instance.LogEvent("Currency_Sell", "Ball_Select", dataToSell.GetSellValue().ToString(), 1L);
        	}
                	
        	// Add the sell amount to the player's wallet.
			long previousCurrency = SaveLoadManager.instance.currency;
			// Example: a wallet of 1000 and a sell value of 150 gives 1150, and the currency tab
			// then animates from 1000 to 1150.
			long newCurrency = previousCurrency + dataToSell.GetSellValue();
			SaveLoadManager.instance.currency = newCurrency;
        	
        	// The item is removed through ItemManager by generatedID, not through RemoveBall.
        	ItemManager.instance.RemoveInventoryItem(dataToSell.generatedID);
			
			//Update currency amount
			CurrencyTabModel.instance.UpdateCurrencyOverTime(previousCurrency, newCurrency, 1f, 1f);

        	selectedBall = null;
			// Saving comes last, so the stored wallet and inventory already include the sale.
			SaveLoadManager.instance.SaveData(); //Save data changes
		}
	}
	#endregion
}
