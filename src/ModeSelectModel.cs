/*
 * Builds the three mode cards (static, moving, special) for the cabinet chosen in MainModel and
 * hands them to a single-select scroll component. When a card is selected, its loaded object is
 * moved under modeGeoParent. When the screen hides, the selected card's mode is written back to
 * MainModel and SaveLoadManager. Start waits for MainModel before it reads any cabinet data, and
 * UpdateModes refreshes a card's lock state after outside changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ModeSelectModel : ScreenBaseModel
{
    static private ModeSelectModel _instance;
    static public ModeSelectModel instance { get { return _instance; } }

    public Transform modeGeoParent { get; set; }

    [SerializeField]
    private GameObject _activateWithScreenObject;
    [SerializeField]
    private ScrollableItemSelectionModel _modeScrollComponent;

    protected override void Awake()
    {
        _instance = this;
        // ActivateColliderOnHide runs on every activation change, so it both toggles the companion
        // object and commits the selection on hide.
        onActivateScreenEvent += ActivateColliderOnHide;
    }

    protected override IEnumerator Start()
    {
        // Start polls once per frame because selectedCabinetData and selectedCabinetMode are read
        // right after the loop.
        while (!MainModel.IS_INITIALIZED)
        {
            yield return null;
        }

        // Load the data from the selected cabinet
        CabinetItemData data = MainModel.instance.selectedCabinetData;
        CabinetMode mode = MainModel.instance.selectedCabinetMode;
        // The order is Static, Moving, Special, and a card is marked default only when it matches
        // the current mode. For cabinet resourceID "A" and mode resourceID "B", the paths are
        // "Cabinets/UI/A/Sprite_A_B" for the sprite and "Cabinets/UI/A/Mode_A_B" for the prefab.
        PurchasableSelectableItemData[] itemData = new PurchasableSelectableItemData[3];

        itemData[0] = ((GameObject)Instantiate(_modeScrollComponent.itemSelectComponentPrefab)).GetComponent<PurchasableSelectableItemData>();
        itemData[0].SetItemData(data.modeStaticItemData, mode == CabinetMode.Static, true,
            string.Format("Cabinets/UI/{0}/Sprite_{0}_{1}", data.resourceID, data.modeStaticItemData.resourceID),
            string.Format("Cabinets/UI/{0}/Mode_{0}_{1}", data.resourceID, data.modeStaticItemData.resourceID));

        itemData[1] = ((GameObject)Instantiate(_modeScrollComponent.itemSelectComponentPrefab)).GetComponent<PurchasableSelectableItemData>();
        itemData[1].SetItemData(data.modeMovingItemData, mode == CabinetMode.Moving, true,
            string.Format("Cabinets/UI/{0}/Sprite_{0}_{1}", data.resourceID, data.modeMovingItemData.resourceID),
            string.Format("Cabinets/UI/{0}/Mode_{0}_{1}", data.resourceID, data.modeMovingItemData.resourceID));

        itemData[2] = ((GameObject)Instantiate(_modeScrollComponent.itemSelectComponentPrefab)).GetComponent<PurchasableSelectableItemData>();
        itemData[2].SetItemData(data.modeSpecialItemData, mode == CabinetMode.Special, true,
            string.Format("Cabinets/UI/{0}/Sprite_{0}_{1}", data.resourceID, data.modeSpecialItemData.resourceID),
            string.Format("Cabinets/UI/{0}/Mode_{0}_{1}", data.resourceID, data.modeSpecialItemData.resourceID));

        // Setup the item
        _modeScrollComponent.onUpdateSelectedObjectEvent += UpdateSelectedMode;
        // The handler is subscribed before Init, so any selection raised while Init sets up the
        // items reaches UpdateSelectedMode.
        _modeScrollComponent.Init(itemData, new Vector2(125.0f, 125.0f), new Vector2(15.0f, 0.0f), 1,
            0, true, ScrollableItemSelectionView.ViewableScrollbars.None);

        // The base start runs only after the items exist.
        yield return StartCoroutine(base.Start());
    }

    public void ActivateColliderOnHide(bool active)
    {
        if (_activateWithScreenObject != null)
        {
            // The object is inverted: it is shown while this screen is inactive and hidden while
            // it is active.
            _activateWithScreenObject.SetActive(!active);
        }

        // This checks _isActive rather than the parameter, so the commit happens only when the
        // screen's own flag is off.
        if (!_isActive)
        {
            ISelectableItemComponent[] selectedModes = _modeScrollComponent.ValidateSelection();
            if(selectedModes != null)
            {
                // Only the first selected component decides the mode, which fits the single-select
                // setup in Start.
                CabinetMode mode = ItemManager.instance.GetCabinetModeFromID(selectedModes[0].itemID);
                MainModel.instance.selectedCabinetMode = mode;
                SaveLoadManager.instance.currentCabinetMode = mode;
            }
        }
    }

    public void UpdateSelectedMode(ISelectableItemComponent sender)
    {
        // The loaded object is parented to modeGeoParent and given a zeroed local position and
        // rotation, so it sits exactly at the parent's origin.
        sender.loadedGameObject.transform.parent = modeGeoParent;
        sender.loadedGameObject.transform.localPosition = Vector3.zero;
        sender.loadedGameObject.transform.localRotation = Quaternion.identity;
    }

    public void UpdateModes(GameItemData item)
    {
        // UpdateModes finds the first card whose item id matches and re-reads its lock state. If
        // the screen is showing and the card is now available, it becomes the only selection.
        List<ISelectableItemComponent> selectableItems = _modeScrollComponent.selectableItemList;
        if (item == null || selectableItems == null) return;
        for (int i = 0, cnt = selectableItems.Count; i < cnt; i++)
        {
            if ((selectableItems[i] as PurchasableSelectableItemData).itemData.id == item.id)
            {
                (selectableItems[i] as PurchasableSelectableItemData).UpdateData();

                if (_isActive && selectableItems[i].itemState == ItemState.State_Available)
                {
                    _modeScrollComponent.ClearSelections();
                    selectableItems[i].SelectItem();
                }
                break;
            }
        }
    }
}
