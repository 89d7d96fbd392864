/*
 * Inventory screen with two modes over one scroll list of item cards. In normal mode, activation
 * builds one card per ball and mod in ItemManager's inventory, and a single selection fills the
 * stat windows and enables the sell and fuse buttons. Selling opens a confirmation dialog, and
 * SellConfirm adds the sell value to the currency, removes the item, animates the currency tab and
 * saves. FuseButtonClicked stores the target in _selectedItem and switches the list to
 * multi-select with UpdateSelectedFusable as the handler. FuseSelectedItems commits a fuse, and
 * OnOverrideBackButton returns to normal mode. The two selection handlers are swapped together, so
 * at most one mode reacts to selection changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InventoryModel : ScreenBaseModel {
    private static InventoryModel _instance = null;
    public static InventoryModel instance { get { return _instance; } }

    [SerializeField]
    private GameObject                      _collectableItemWindow;
    [SerializeField]
    private ScrollableItemSelectionModel    _itemScrollComponent;
    [SerializeField]
    private ItemStatWindow                  _itemStatWindow;
    [SerializeField]
    private SelectedItemWindow              _selectedItemWindow;
    [SerializeField]
    private ColoredButton                   _sellButton;
    [SerializeField]
    private ColoredButton                   _fuseButton;
    [SerializeField]
    private ColoredButton                   _fuseSelectedButton;
    
    /// <summary>
    /// Mirrors the ball cards built in LoadItemData. Its Count decides whether the selected ball
    /// may be sold, so the only remaining ball can never be sold.
    /// </summary>
    private List<BallItemData>              _ballItemDataList   = new List<BallItemData>();
    /// <summary>
    /// Mirrors the mod cards built in LoadItemData. It is cleared and nulled in OnDestroy.
    /// </summary>
    private List<ModItemData>               _modItemDataList    = new List<ModItemData>();
    /// <summary>
    /// Set after the first activation builds the list and reset on deactivation, so each reopening
    /// rebuilds the cards from the current inventory exactly once.
    /// </summary>
    private bool                            _initialized        = false;
    
    /// <summary>
    /// The item being upgraded in fuse mode. It is set in FuseButtonClicked, and
    /// UpdateSelectedFusable, FuseSelectedItems and OnOverrideBackButton cast it directly, so they
    /// require fuse mode to have been entered.
    /// </summary>
    private ISelectableItemComponent        _selectedItem;

    protected override void Awake() {
        _instance = this;
        // Activation and deactivation of this screen drive the loading and teardown in
        // OnActivateScreen.
        onActivateScreenEvent += OnActivateScreen;
    }

    protected override System.Collections.IEnumerator Start() {
        // Waits for MainModel before the stat window is initialised and before the base start
        // runs.
        while (!MainModel.IS_INITIALIZED)
            yield return null;

        _itemStatWindow.Init();

        yield return StartCoroutine(base.Start());
    } // End of function Start

    protected override void OnDestroy()
    {
        if (_ballItemDataList != null)
        {
            _ballItemDataList.Clear();
            _ballItemDataList = null;
        }
        if (_modItemDataList != null)
        {
            _modItemDataList.Clear();
            _modItemDataList = null;
        }
        base.OnDestroy();
    }

    private void OnActivateScreen(bool isActive)
    {
        if(isActive)
        {
            // Repeated activations without a deactivation between them keep the existing cards and
            // selection.
            if (!_initialized)
            {
                if (GoogleAnalyticsV4.instance != null)
                    GoogleAnalyticsV4.instance.LogScreen("Inventory");

                LoadItemData();
                // Passing false lets the current selection decide. With nothing selected, both
                // buttons are greyed and both windows are emptied.
                ValidateItemScreen(false);
                _initialized = true;
            }
        }
        else
        {
            // Leaving the inventory also hides the currency tab that SellConfirm may have shown.
            CurrencyTabModel.instance.DeactivateScreen(true, -1);
            _itemScrollComponent.OnSelectItem(null);
            // Clears every handler of the single-select event, including UpdateSelectedItem.
            // LoadItemData adds it again on the next activation.
            _itemScrollComponent.onUpdateSelectedObjectEvent = null;
            _initialized = false;
        }
    } // End of function OnActivateScreen

    private void LoadItemData()
    {
        // Both mirror lists are rebuilt from ItemManager, so old entries are dropped first.
        _ballItemDataList.Clear();
        _modItemDataList.Clear();

        // Each load starts in normal mode, with sell and fuse visible and fuse-selected hidden.
        ShowItems(true);

        List<BallItemData> balls = ItemManager.instance.ballInventory;
        List<ModItemData> mods = ItemManager.instance.modInventory;

        int ballCount = balls.Count;
        int modCount = mods.Count;
        // One array holds balls first and mods after. For example, 3 balls and 2 mods put the
        // balls at 0 to 2 and the mods at 3 and 4.
        CollectableSelectableItem[] itemComponents = new CollectableSelectableItem[ballCount + modCount];

        int i = 0;
        // i is declared outside the loop, so after it ends i equals ballCount and serves as the
        // offset for the mod indices.
        for(; i < ballCount; i++)
        {
            BallItemData itemData = balls[i];

            // Each card is a new instance of the scroll component's prefab. The cast is needed
            // because this Instantiate overload returns Object.
            itemComponents[i] = ((GameObject)Instantiate(_itemScrollComponent.itemSelectComponentPrefab)).GetComponent<CollectableSelectableItem>();
            itemComponents[i].SetItemData(
                itemData,
                false,
                true,
                string.Format(Globals.BALL_ICON_TEXTURE_PATH, itemData.resourceID),
                string.Empty
                );
            itemComponents[i].ShowCard(CollectableSelectableItem.CARD_TYPE.SMALL);
            itemComponents[i].itemState = ItemState.State_Available;
            itemComponents[i].ShowExperience(true);

            _ballItemDataList.Add(itemData);
        }
        for(int j = 0; j < modCount; j++)
        {
            int index = i + j;
            ModItemData itemData = mods[j];

            itemComponents[index] = ((GameObject)Instantiate(_itemScrollComponent.itemSelectComponentPrefab)).GetComponent<CollectableSelectableItem>();
            itemComponents[index].SetItemData(
                itemData,
                false,
                true,
                string.Format(Globals.MOD_TEXTURE_PATH, itemData.resourceID),
                string.Empty
                );
            itemComponents[index].ShowCard(CollectableSelectableItem.CARD_TYPE.SMALL);
            itemComponents[index].itemState = ItemState.State_Available;
            itemComponents[index].ShowExperience(true);
            // Mod cards also show the level stat, which ball cards don't get here.
            itemComponents[index].ShowStat(BallCardStatList.LEVEL_STAT_HASH, true);

            _modItemDataList.Add(itemData);
        }

        // Removing before adding keeps exactly one UpdateSelectedItem subscription, even when the
        // list is loaded again without a deactivation.
        _itemScrollComponent.onUpdateSelectedObjectEvent -= UpdateSelectedItem;
        _itemScrollComponent.onUpdateSelectedObjectEvent += UpdateSelectedItem;
        _itemScrollComponent.Init(
            itemComponents,
            new Vector2(-1,-1),
            new Vector2(-1,-1),
            2,
            0,
            false,
            ScrollableItemSelectionView.ViewableScrollbars.Horizontal
            );

        _itemScrollComponent.NormalizedPositionContentPanel(new Vector2(0, -1));
    } // End of function LoadItemData

    /// <summary>
    /// Refreshes the first card whose data has the same generatedID as item. A null item, a missing
    /// list or no match changes nothing.
    /// </summary>
    public void UpdateItem(CollectableItemData item)
    {
        List<ISelectableItemComponent> itemComponents = _itemScrollComponent.selectableItemList;
        if (item == null || itemComponents == null)
            return;

        for (int i = 0, length = itemComponents.Count; i < length; i++)
        {
            // Matching is by generatedID, not by reference, so a separate data object for the same
            // item still finds its card.
            if (((CollectableSelectableItem)(itemComponents[i])).itemData.generatedID == item.generatedID)
            {
                ((CollectableSelectableItem)(itemComponents[i])).UpdateData();
                break;
            }
        }
    } // End of function UpdateItem

    /// <summary>
    /// Only opens the dialog. Nothing changes until Yes calls SellConfirm, while No calls the
    /// dialog's PreviousScreen. The body shows the localized item name and its sell value.
    /// </summary>
    public void SellSelectedItem()
    {
        CollectableSelectableItem selectedItem = _itemScrollComponent.selectedItem as CollectableSelectableItem;

        if (selectedItem != null)
        {
            CollectableItemData collectableItem = selectedItem.itemData;
            string body = string.Format(LocalizationManager.GetLocalizedString(Globals.ITEM_SELL_DESC), LocalizationManager.GetLocalizedString(collectableItem.stringNameID), collectableItem.GetSellValue());

            ConfirmDialogModel.ShowDialog(
                LocalizationManager.GetLocalizedString(Globals.ITEM_SELL_TITLE),
                body,
                Globals.BLUE_FOREGROUND, Globals.BLUE_BACKGROUND, new Action(SellConfirm), LocalizationManager.GetLocalizedString(Globals.CONFIRM_YES),
                Globals.GREEN_FOREGROUND, Globals.GREEN_BACKGROUND, new Action(ConfirmDialogModel.instance.PreviousScreen), LocalizationManager.GetLocalizedString(Globals.CONFIRM_NO),
                Globals.RED_FOREGROUND, Globals.RED_BACKGROUND
                );
        }
    } // End of function SellSelectedItem

    private void SellConfirm()
    {
        // The selection is read again at confirm time, so the item sold is whatever is selected
        // when Yes is pressed.
        CollectableSelectableItem selectedItem = _itemScrollComponent.selectedItem as CollectableSelectableItem;

        if (selectedItem != null)
        {
            CollectableItemData collectableItem = selectedItem.itemData;

            if (GoogleAnalyticsV4.instance != null)
                GoogleAnalyticsV4.instance.LogEvent("Currency_Sell", "Inventory", collectableItem.GetSellValue().ToString(), 1);

            long oldCurrency = SaveLoadManager.instance.currency;
            // Example: with 500 currency and a sell value of 120, the stored currency becomes 620,
            // and the tab then counts from 500 to 620.
            long newCurrency = oldCurrency + collectableItem.GetSellValue();
            SaveLoadManager.instance.currency = newCurrency;

            ItemManager.instance.RemoveInventoryItem(collectableItem.generatedID);

            CurrencyTabModel.instance.UpdateCurrencyOverTime(oldCurrency, newCurrency);

            selectedItem = null;
            // Forcing the buttons off and emptying both windows doesn't depend on what the scroll
            // component still reports as selected after the removal.
            ValidateItemScreen(true);
            // Saved after the currency change and the inventory removal, so one save holds both.
            SaveLoadManager.instance.SaveData();
        }
    } // End of function SellConfirm

    /// <summary>
    /// Removes the first card whose data has the same generatedID. For a mod, item as BallItemData
    /// is null and Remove(null) finds nothing, so only ball removals change _ballItemDataList,
    /// which affects the last-ball rule in ValidateItemScreen.
    /// </summary>
    public void RemoveItem(CollectableItemData item)
    {
        List<ISelectableItemComponent> itemComponents = _itemScrollComponent.selectableItemList;
        if (item == null || itemComponents == null)
            return;

        _ballItemDataList.Remove(item as BallItemData);
        for (int i = 0, length = itemComponents.Count; i < length; i++)
        {
            if (((CollectableSelectableItem)(itemComponents[i])).itemData.generatedID == item.generatedID)
            {
                _itemScrollComponent.RemoveItem(i, false);
                break;
            }
        }
    } // End of function RemoveItem

    public void RemoveSelectedItems()
    {
        List<ISelectableItemComponent> itemComponents = _itemScrollComponent.selectedItems;
        if (itemComponents != null)
        {
            for (int i = 0, length = itemComponents.Count; i < length; i++)
            {
                // Null entries in the selection are skipped rather than passed to RemoveItem.
                if (itemComponents[i] == null)
                    continue;
                _itemScrollComponent.RemoveItem(itemComponents[i], false);
            }
        }
    } // End of function RemoveSelectedItems

    /// <summary>
    /// Selections whose sender isn't a CollectableSelectableItem are ignored.
    /// </summary>
    private void UpdateSelectedItem(ISelectableItemComponent sender)
    {
        if (sender is CollectableSelectableItem)
            ValidateItemScreen(false);
    }// End of function UpdateSelectedItem

    /// <summary>
    /// Sets the normal-mode buttons and stat windows. With forceDeactivate or no selection, both
    /// buttons are greyed and disabled and both windows are emptied. Otherwise, both windows show
    /// the selected item with its level and experience stats.
    /// </summary>
    private void ValidateItemScreen(bool forceDeactivate)
    {
        if (forceDeactivate || _itemScrollComponent.selectedItem == null)
        {
            _sellButton.SetForegroundColor(Globals.GREY_FOREGROUND);
            _sellButton.SetBackgroundColor(Globals.GREY_BACKGROUND);
            _sellButton.button.interactable = false;
            
            _fuseButton.SetForegroundColor(Globals.GREY_FOREGROUND);
            _fuseButton.SetBackgroundColor(Globals.GREY_BACKGROUND);
            _fuseButton.button.interactable = false;
            
            _itemStatWindow.SetItemData(null);
            _selectedItemWindow.SetItemData(null);
        }
        else
        {
            CollectableItemData collectableItem = ((CollectableSelectableItem)_itemScrollComponent.selectedItem).itemData;

            // Sell is disabled for unsellable items, and for a ball when at most one ball remains.
            // For example, with a single entry in _ballItemDataList the last ball stays greyed,
            // while a mod is never limited by this count.
            if (!collectableItem.isSellable || (collectableItem is BallItemData && _ballItemDataList.Count <= 1))
            {
                _sellButton.SetForegroundColor(Globals.GREY_FOREGROUND);
                _sellButton.SetBackgroundColor(Globals.GREY_BACKGROUND);
                _sellButton.button.interactable = false;
            }
            else
            {
                // The parameterless overloads give the enabled look, in contrast to the explicit
                // grey colours.
                _sellButton.SetForegroundColor();
                _sellButton.SetBackgroundColor();
                _sellButton.button.interactable = true;
            }
            
            // Fuse is enabled for any selected item, whether it can be sold or not.
            _fuseButton.SetForegroundColor();
            _fuseButton.SetBackgroundColor();
            _fuseButton.button.interactable = true;

            _itemStatWindow.SetItemData(collectableItem);
            _selectedItemWindow.SetItemData(collectableItem);

            _itemStatWindow.ShowStat(BallCardStatList.LEVEL_STAT_HASH, true);
            _itemStatWindow.ShowStat(BallCardStatList.EXPERIENCE_STAT_HASH, true);

            _selectedItemWindow.ShowStat(BallCardStatList.LEVEL_STAT_HASH, true);
            _selectedItemWindow.ShowStat(BallCardStatList.EXPERIENCE_STAT_HASH, true);
        }
    }// End of function ValidateItemScreen
    
    /// <summary>
    /// Enters fuse mode for the item currently selected. The fuse button is only interactable when
    /// ValidateItemScreen found a selection, which this method relies on when it casts the
    /// selection.
    /// </summary>
    public void FuseButtonClicked()
    {
        if (GoogleAnalyticsV4.instance != null)
            GoogleAnalyticsV4.instance.LogScreen("Upgrade_Items");

        // Set here and cleared again in OnOverrideBackButton, which undoes each change this method
        // makes.
        overrideBackButton = true;
        _selectedItem = _itemScrollComponent.selectedItem;
        ((CollectableSelectableItem)_selectedItem).itemData.SetPreviousProjectedLevel();

        int selectedItemID = ((CollectableSelectableItem)_selectedItem).itemData.generatedID;
        List<ISelectableItemComponent> items = _itemScrollComponent.selectableItemList;
        for (int i = 0, length = items.Count; i < length; i++)
        {
            CollectableSelectableItem itemComponent = (CollectableSelectableItem)items[i];

            // The target itself and unsellable items are hidden, so they can't be chosen as fuse
            // material. Every other card shows its experience.
            if (selectedItemID == itemComponent.itemData.generatedID || !itemComponent.itemData.isSellable)
                itemComponent.gameObject.SetActive(false);
            else
                itemComponent.ShowExperience(true);
        }

        // The old single selection is cleared before the handlers are swapped, so it isn't counted
        // as fuse material.
        _itemScrollComponent.ClearSelections();
        _itemScrollComponent.onUpdateSelectedObjectEvent -= UpdateSelectedItem;
        // From here on, selection changes arrive as a list at UpdateSelectedFusable until
        // OnOverrideBackButton swaps the handlers back.
        _itemScrollComponent.onUpdateSelectedObjectsEvent += UpdateSelectedFusable;
        _itemScrollComponent.SortItemList();
        _itemScrollComponent.isMultiSelect = true;

        _itemStatWindow.ShowStatBackSliders(true);

        ShowItems(false);
        // Right after ClearSelections this normally greys the fuse-selected button until something
        // is picked.
        ValidateFusableScreen(false);
    }// End of function FuseButtonClicked

    /// <summary>
    /// The sell and fuse buttons and the fuse-selected button are shown in opposite states, so each
    /// mode sees only its own buttons.
    /// </summary>
    private void ShowItems(bool show)
    {
        _sellButton.gameObject.SetActive(show);
        _fuseButton.gameObject.SetActive(show);

        _fuseSelectedButton.gameObject.SetActive(!show);
    } // End of function ShowItems

    /// <summary>
    /// Previews what fusing the selected items into _selectedItem would give. It also trims the
    /// selection to what ProjectFuse would use, then updates the level, experience, point cost and
    /// mod stats in both windows.
    /// </summary>
    private void UpdateSelectedFusable(List<ISelectableItemComponent> senderList)
    {
        int length = senderList.Count;

        CollectableItemData[] items = new CollectableItemData[length];
        for (int i = 0; i < length; i++)
            items[i] = ((CollectableSelectableItem)senderList[i]).itemData;

        CollectableItemData collectableItem = ((CollectableSelectableItem)_selectedItem).itemData;
        
        int level;
        float progress;
        List<CollectableItemData> fusedItems;
        ((CollectableSelectableItem)_selectedItem).itemData.ProjectFuse(items, out level, out progress, out fusedItems);

        // Once the projected level reaches maxLevel, no more items may be added. For example, with
        // a maxLevel of 10, a projected level of 10 sets this to false.
        _itemScrollComponent.allowAddSelected = level < ((CollectableSelectableItem)_selectedItem).itemData.maxLevel;

        if (fusedItems == null)
        {
            // When no items would be consumed, only the last entry in the list is deselected.
            if (length > 0)
            {
                _itemScrollComponent.RemoveFromSelected((CollectableSelectableItem)senderList[length - 1]);
            }
        }
        else if (fusedItems.Count < items.Length)
        {
            // Walks from the end, so that if RemoveFromSelected shrinks senderList, the indices
            // not yet visited stay valid.
            for (int i = length - 1; i >= 0; i--)
            {
                CollectableSelectableItem item = ((CollectableSelectableItem)senderList[i]);
                if (!fusedItems.Contains(item.itemData))
                {
                    _itemScrollComponent.RemoveFromSelected(item);
                }
            }
        }

        // Compares the projected level with the current level. A level-up colours the previews
        // yellow and hides the front experience slider.
        bool leveledUp = level > collectableItem.itemLevel;
        _itemStatWindow.SetStatTargetValue(BallCardStatList.EXPERIENCE_STAT_HASH, progress);
        _itemStatWindow.InitStatTargetValue(
            BallCardStatList.LEVEL_STAT_HASH, 
            0, 
            collectableItem.maxLevel, 
            level, 
            BallCardStatList.LevelString(level, collectableItem.maxLevel),
            true,
            leveledUp ? Color.yellow : Color.white);

        _itemStatWindow.ShowStatFrontSlider(BallCardStatList.EXPERIENCE_STAT_HASH, !leveledUp);
        _itemStatWindow.ShowStatBackSlider(BallCardStatList.EXPERIENCE_STAT_HASH, true);

        // The preview point cost is pointCost plus the projected level. For example, a pointCost
        // of 3 and a projected level of 4 show 7.
        _selectedItemWindow.SetStatTargetValue(
            BallCardStatList.POINT_COST_STAT_HASH, 
            collectableItem.pointCost + level, 
            null, 
            true, 
            leveledUp ? Color.yellow : CollectablesCard.GetPointTextColor(collectableItem.itemGrade));

        if (collectableItem is ModItemData)
        {
            Dictionary<int, float> modValues = ((ModItemData)collectableItem).GetModValuesForLevel(level);
            foreach (KeyValuePair<int, float> pair in modValues)
            {
                string value = null;
                // Freeze time is formatted as a duration, and aim, score multiplier and currency
                // multiplier as percentages. Any other stat passes a null string along with its
                // raw value.
                if (pair.Key == BallCardStatList.FREEZE_TIME_STAT_HASH)
                    value = BallCardStatList.ModDurationString(pair.Value);
                else if (pair.Key == BallCardStatList.AIM_STAT_HASH
                    || pair.Key == BallCardStatList.SCORE_MULTIPLIER_STAT_HASH
                    || pair.Key == BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH)
                    value = BallCardStatList.ModPercentString(pair.Value);

                _itemStatWindow.SetStatTargetValue(pair.Key, pair.Value, value, true, leveledUp ? Color.yellow : Color.white);
                _selectedItemWindow.SetStatTargetValue(pair.Key, pair.Value, value, true, leveledUp ? Color.yellow : Color.white);
            }

            modValues.Clear();
            modValues = null;
        }

        // The fuse-selected button is refreshed after the selection may have been trimmed above.
        ValidateFusableScreen(false);
    }// End of function UpdateSelectedFusable

    private void ValidateFusableScreen(bool forceDeactivate)
    {
        // In fuse mode the scroll component's selectedItem decides, so the button is enabled
        // whenever it reports a selection.
        if (forceDeactivate || _itemScrollComponent.selectedItem == null)
        {
            _fuseSelectedButton.SetForegroundColor(Globals.GREY_FOREGROUND);
            _fuseSelectedButton.SetBackgroundColor(Globals.GREY_BACKGROUND);
            _fuseSelectedButton.button.interactable = false;
        }
        else
        {
            _fuseSelectedButton.SetForegroundColor();
            _fuseSelectedButton.SetBackgroundColor();
            _fuseSelectedButton.button.interactable = true;
        }
    } // End of function ValidateFusableScreen

    public void FuseSelectedItems()
    {
        AudioManager.instance.PlayItemsFusedSound();
        List<ISelectableItemComponent> itemsToFuseComponent = _itemScrollComponent.selectedItems;

        CollectableItemData[] itemsToFuse = new CollectableItemData[itemsToFuseComponent.Count];
        for (int i = 0, length = itemsToFuse.Length; i < length; i++)
            itemsToFuse[i] = ((CollectableSelectableItem)itemsToFuseComponent[i]).itemData;

        CollectableItemData collectableItem = ((CollectableSelectableItem)_selectedItem).itemData;
        CollectableItemData[] fusedItems;
        // FuseItems returns the items actually consumed. Only those are removed below, not the
        // whole selection.
        collectableItem.FuseItems(itemsToFuse, out fusedItems);

        if (collectableItem is ModItemData)
            ((ModItemData)collectableItem).SetUpgradedTraitsFromLvl(collectableItem.itemLevel);

        // The selection is cleared before the consumed items are removed from the inventory.
        _itemScrollComponent.ClearSelections();

        bool isMod = collectableItem is ModItemData;
        _itemStatWindow.SetStat(BallCardStatList.EXPERIENCE_STAT_HASH, isMod, collectableItem.GetNormalizedLevelProgress());
        _itemStatWindow.SetStat(BallCardStatList.LEVEL_STAT_HASH, isMod, collectableItem.itemLevel);

        _itemStatWindow.ShowStatFrontSliders(true);

        ParticleEffectsManager.instance.PlayParticleType(Vector3.zero, ParticleEffectsManager.PARTICLE_TYPE.Basket_Upgrade_FX, _itemStatWindow.transform, true, true);
        
        ItemManager manager = ItemManager.instance;
        // Each consumed item is removed by generatedID.
        for (int i = 0, length = fusedItems.Length; i < length; i++)
            manager.RemoveInventoryItem(fusedItems[i].generatedID);

        // The upgraded target is stored and the inventory events are dispatched before SaveData,
        // so the save includes the upgrade.
        SaveLoadManager.instance.SetInventoryItem(collectableItem);
        manager.DispatchInventoryEvents();
        SaveLoadManager.instance.SaveData();

        // Fuse mode stays active. The button stays greyed until a new selection arrives through
        // UpdateSelectedFusable.
        ValidateFusableScreen(true);
    }// End of function FuseSelectedItems()

    /// <summary>
    /// Leaves fuse mode. All cards are shown again, the previews are reset to the target's real
    /// level and progress, and the single-select handler is restored with the target selected
    /// again. It casts _selectedItem, so it depends on FuseButtonClicked having run.
    /// </summary>
    public override void OnOverrideBackButton()
    {
        CollectableSelectableItem item = (CollectableSelectableItem)_selectedItem;
        item.itemData.SetPreviousProjectedLevel();

        List<ISelectableItemComponent> items = _itemScrollComponent.selectableItemList;
        for (int i = 0, length = items.Count; i < length; i++)
        {
            CollectableSelectableItem itemComponent = (CollectableSelectableItem)items[i];

            // Cards hidden in FuseButtonClicked, the target and unsellable items, become visible
            // again.
            itemComponent.gameObject.SetActive(true);
            itemComponent.ShowExperience(false);
        }

        CollectableItemData collectableItem = item.itemData;
        _itemScrollComponent.ClearSelections();
        ShowItems(true);
        ValidateItemScreen(false);
        overrideBackButton = false;
        _itemScrollComponent.isMultiSelect = false;
        _itemScrollComponent.allowAddSelected = true;

        _itemScrollComponent.onUpdateSelectedObjectsEvent -= UpdateSelectedFusable;
        // The handlers are swapped back before SelectItem, so selecting the target again happens
        // in normal mode.
        _itemScrollComponent.onUpdateSelectedObjectEvent += UpdateSelectedItem;

        _selectedItem.SelectItem();

        _itemStatWindow.ShowStatBackSliders(false);
        // Replaces the projected values from UpdateSelectedFusable with the item's current
        // progress and level in white.
        _itemStatWindow.SetStatTargetValue(BallCardStatList.EXPERIENCE_STAT_HASH, collectableItem.GetNormalizedLevelProgress());
        _itemStatWindow.InitStatTargetValue(BallCardStatList.LEVEL_STAT_HASH, 0, collectableItem.maxLevel, collectableItem.itemLevel,
            BallCardStatList.LevelString(collectableItem.itemLevel, collectableItem.maxLevel),
            true, Color.white);
    }
}// End of class InventoryModel
