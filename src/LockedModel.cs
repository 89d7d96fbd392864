/*
 * Screen for a locked item. SetItemData stores the item, sends its cost text to the view, shows
 * the current currency and enables the unlock button only when the item is affordable. Activation
 * shows the currency tab with no count, and deactivation hides it. UnlockButtonClicked checks the
 * price again, deducts it, unlocks the item, saves and closes the screen.
 */
using UnityEngine;
using System;

public class LockedModel : ScreenBaseModel {
    private static LockedModel _instance = null;
    public static LockedModel instance { get { return _instance; } }

    public Action<string> onSetCurrencyEvent;
    public Action<string> onSetCostEvent;

    [SerializeField]
    private ColoredButton   _unlockButton;
    [SerializeField]
    private Transform       _currencyContainer;

    private GameItemData    _itemData;

    protected override void Awake()
    {
        _instance = this;
        onActivateScreenEvent += OnActivateScreen;
    }

    private void OnActivateScreen(bool isActive)
    {
        if (!isActive)
            CurrencyTabModel.instance.DeactivateScreen(true, -1);
        else
        {
            long currency = SaveLoadManager.instance.currency;
            // Equal old and new values make the tab skip the counting and just appear with the
            // current amount.
            CurrencyTabModel.instance.UpdateShownCurrencyOverTime(currency, currency);
        }
    } // End of function OnActivateScreen

    protected override void OnDestroy()
    {
        onSetCurrencyEvent = null;
        onSetCostEvent = null;
        _itemData = null;
        base.OnDestroy();
    }

    public void SetItemData(GameItemData itemData)
    {
        _itemData = itemData;

        if (onSetCostEvent != null)
            onSetCostEvent(string.Format("x {0}", _itemData != null ? _itemData.purchaseValue : 0));

        long currency = SaveLoadManager.instance.currency;
        CurrencyTabModel.instance.SetCurrency(currency);

        if (_unlockButton != null && _itemData != null)
        {
            // Example: a price of 300 with 250 currency greys the button. With 300 currency it is
            // enabled, which matches the >= check in UnlockButtonClicked.
            if (_itemData.purchaseValue > currency)
            {
                _unlockButton.SetForegroundColor(Globals.GREY_FOREGROUND);
                _unlockButton.SetBackgroundColor(Globals.GREY_BACKGROUND);
                _unlockButton.button.interactable = false;
            }
            else
            {
                _unlockButton.SetForegroundColor(Globals.ORANGE_FOREGROUND);
                _unlockButton.SetBackgroundColor(Globals.ORANGE_BACKGROUND);
                _unlockButton.button.interactable = true;
            }
        }

    } // End of functoin SetItemData

    public void UnlockButtonClicked()
    {
        SaveLoadManager saveLoad = SaveLoadManager.instance;
        long currency = saveLoad.currency;

        // The price is checked again, since the currency may have changed after SetItemData. The
        // item must be set, and it must be a PurchasableItemData for the unlock call.
        if (currency >= _itemData.purchaseValue)
        {
            // The deduction and the unlock both happen before SaveData, so one save stores both.
            saveLoad.currency -= _itemData.purchaseValue;

            ItemManager.instance.UnlockPurchasableItem((PurchasableItemData)_itemData);
            
            saveLoad.SaveData();
            DeactivateScreen(false, -1);
        }
    } // End of function UnlockButtonClicked
} // End of class LockedModel
