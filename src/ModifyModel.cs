/*
 * Lets the player attach mods from inventory to selectedBall. Each time the screen is shown after
 * being hidden, it builds one card per inventory mod, pre-marks installed mods, and puts them in a
 * multi-select scroll component. Every selection change reinstalls the ball's mods from scratch,
 * keeping them within the ball's point budget and allowing one mod per type. Rejected cards are
 * deselected and the stat windows are refreshed. Hiding the screen writes the ball back to the
 * inventory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ModifyModel : ScreenBaseModel
{
    static private ModifyModel _instance;
    static public ModifyModel instance { get { return _instance; } }

    public BallItemData selectedBall { get; set; }

    [SerializeField]
    private GameObject _collectableItemWindow;
    [SerializeField]
    private ScrollableItemSelectionModel _itemScrollComponent;
    [SerializeField]
    private ItemStatWindow _itemStatWindow;
    [SerializeField]
    private SelectedItemWindow _selectedItemWindow;
    [SerializeField]
    private ColoredButton _removeModsButton;
    [SerializeField]
    private ColoredButton _applyModsButton;

    /// <summary>
    /// Reset to false on hide, so the card list is rebuilt the next time the screen is shown.
    /// </summary>
    private bool _initialized = false;
    private List<ModItemData> _modItemDataList = new List<ModItemData>();
    /// <summary>
    /// A reused buffer for selections rejected in UpdateSelectedItems; it is cleared at the start
    /// of each pass.
    /// </summary>
    private List<ISelectableItemComponent> _invalidItems = new List<ISelectableItemComponent>();
    private Dictionary<int, float> _projectedStatMap = new Dictionary<int, float>();

    protected override void Awake()
    {
        _instance = this;
        onActivateScreenEvent += OnActivateScreen;
    }
	
	// Use this for initialization
	protected override IEnumerator Start()
    {
        while (!MainModel.IS_INITIALIZED)
        {
            yield return null;
        }

        _itemStatWindow.Init();
        _itemStatWindow.ShowStatFrontSliders(true);

        // Each of the five stat hashes is seeded with zero. Add would throw on a duplicate key, so
        // this runs only once, from Start.
        _projectedStatMap.Add(BallCardStatList.BALL_COUNT_STAT_HASH, 0);
        _projectedStatMap.Add(BallCardStatList.AIM_STAT_HASH, 0);
        _projectedStatMap.Add(BallCardStatList.SCORE_MULTIPLIER_STAT_HASH, 0);
        _projectedStatMap.Add(BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH, 0);
        _projectedStatMap.Add(BallCardStatList.FREEZE_TIME_STAT_HASH, 0);

        yield return StartCoroutine(base.Start());
    }

    protected override void OnDestroy()
    {
        if (_modItemDataList != null)
        {
            _modItemDataList.Clear();
            _modItemDataList = null;
        }

        base.OnDestroy();
    }

    private void OnActivateScreen(bool isActive)
    {
        if (!isActive)
        {
            _initialized = false;
            // Hiding stores the edited ball in the inventory, which persists the mod changes made
            // on this screen.
            SaveLoadManager.instance.SetInventoryItem(selectedBall);
        }
        else
        {
            // analytics
            if (GoogleAnalyticsV4.instance != null)
                GoogleAnalyticsV4.instance.LogScreen("Modify_Ball");

            // The list is built once per showing, not on every activation event while the screen
            // is already up.
            if (!_initialized)
            {
                LoadItemData();
                _initialized = true;
            }
        }
    }

    private void LoadItemData()
    {
        _modItemDataList.Clear();

        _selectedItemWindow.SetItemData(selectedBall);
        _itemStatWindow.SetItemData(selectedBall);

        // installedMods is used to mark cards as default with Contains, so those mods start
        // selected.
        List<ModItemData> installedMods = selectedBall.GetInstalledMods();

        IEnumerable<ModItemData> modInventory = ItemManager.instance.modInventory;
        int cnt = modInventory.Count();
        CollectableSelectableItem[] itemData = new CollectableSelectableItem[cnt];
        for (int i = 0; i < cnt; i++)
        {
            ModItemData data = modInventory.ElementAt(i);
            itemData[i] = ((GameObject)Instantiate(_itemScrollComponent.itemSelectComponentPrefab)).GetComponent<CollectableSelectableItem>();
            itemData[i].SetItemData(data, false, true, string.Format(Globals.MOD_TEXTURE_PATH, data.resourceID), string.Empty);
            itemData[i].ShowCard(CollectableSelectableItem.CARD_TYPE.SMALL);
            itemData[i].itemState = ItemState.State_Available;
            // The default flag comes from membership in the installed list, not from the card's
            // state.
            itemData[i].isDefault = installedMods.Contains(data);

            _modItemDataList.Add(data);
        }

        // Setup the item
        _itemScrollComponent.onUpdateSelectedObjectsEvent -= UpdateSelectedItems;
        _itemScrollComponent.onUpdateSelectedObjectsEvent += UpdateSelectedItems;
        // Multi-select must be set before Init so the component is set up for multiple selections.
        _itemScrollComponent.isMultiSelect = true;
        _itemScrollComponent.Init(itemData, new Vector2(-1.0f, -1.0f), new Vector2(-1.0f, -1.0f), 2,
            0, false, ScrollableItemSelectionView.ViewableScrollbars.Horizontal);
        _itemScrollComponent.NormalizedPositionContentPanel(new Vector2(0.0f, -1.0f));
    }

    /// <summary>
    /// Removes the item with the passed in item
    /// </summary>
    public void RemoveItem(CollectableItemData item)
    {
        List<ISelectableItemComponent> selectableItems = _itemScrollComponent.selectableItemList;
        if (item == null || selectableItems == null) return;
        for (int i = 0, cnt = selectableItems.Count; i < cnt; i++)
        {
            // Matches on generatedID, which identifies a specific mod instance rather than its
            // type, and removes only the first match.
            if ((selectableItems[i] as CollectableSelectableItem).itemData.generatedID == item.generatedID)
            {
                _itemScrollComponent.RemoveItem(i, false);
                break;
            }
        }
    }

    /// <summary>
    /// Removes any selected item. Used for the "Remove ALL Mods" button
    /// </summary>
    public void RemoveSelectedItems()
    {
        List<ISelectableItemComponent> selectedModItems = _itemScrollComponent.selectedItems;
        if (selectedModItems != null)
        {
            for (int i = 0, cnt = selectedModItems.Count; i < cnt; i++)
            {
                if (selectedModItems[i] == null) continue;
                _itemScrollComponent.RemoveItem(selectedModItems[i], false);
            }
        }
    }

    private void UpdateSelectedItems(List<ISelectableItemComponent> senderList)
    {
        // Rebuilds the installed mods greedily in list order. With a budget of 10 and selected
        // costs 4, 5 and 3: 4 is kept (total 4), 5 is kept (total 9), and 3 is rejected because 12
        // exceeds 10. A second mod of an already installed type is rejected as well.
        if (selectedBall == null) return;

        // clear the mods first
        selectedBall.ClearInstalledMods();
        _invalidItems.Clear();

        int numMods = senderList.Count;
        int totalCost = 0;
        int maxCost = selectedBall.GetTotalPointCost();
        for (int i = 0; i < numMods; i++)
        {
            ModItemData modItemData = (ModItemData)((CollectableSelectableItem)senderList[i]).itemData;
            int modCost = modItemData.GetTotalPointCost();
            if (totalCost + modCost <= maxCost && !selectedBall.ContainsModType(modItemData))
            {
                totalCost += modCost;
                selectedBall.InstallMod(modItemData);
            }
            else
            {
                // Rejects are collected first and removed from the selection after the loop, so
                // senderList is not changed while it is iterated.
                _invalidItems.Add(senderList[i]);
            }
        }

        // Go through all the invalid items and remove them from being selected
        for (int i = 0, cnt = _invalidItems.Count; i < cnt; i++)
        {
            _itemScrollComponent.RemoveFromSelected(_invalidItems[i]);
        }

        // VerifyInstalledMods runs after the whole set is installed, as it does in ClearMods.
        selectedBall.VerifyInstalledMods();

        UpdateSelectedBallStats();
    }

    public void ClearMods()
    {
        // ClearMods deselects every card and then empties the ball's mods, so the UI and the data
        // agree.
        _itemScrollComponent.ClearSelections();

        selectedBall.ClearInstalledMods();
        selectedBall.VerifyInstalledMods();

        UpdateSelectedBallStats();
    }

    private void UpdateSelectedBallStats()
    {
        // Both windows are re-fed from selectedBall so they show the stats after the latest
        // install pass.
        _itemStatWindow.SetItemData(selectedBall);

        _selectedItemWindow.UpdateItemData();
        _selectedItemWindow.ShowExperience(false);
    }
}
