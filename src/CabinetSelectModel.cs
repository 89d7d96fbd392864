/*
 * Drives the cabinet selection screen. After initialization it builds one purchasable card per
 * cabinet in ItemManager, marking the currently selected cabinet as default, and shows the chosen
 * cabinet's model under a UI node whenever the selection changes. The choice is committed only
 * when the screen is hidden: the validated selection is then written to the main model and the
 * save data. UpdateCabinets refreshes one card after a cabinet changes and, while the screen is
 * shown, selects that card once it is available.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CabinetSelectModel : ScreenBaseModel
{
	#region Variables

	private static CabinetSelectModel		_instance						= null;
	
	[SerializeField]
	private GameObject						_deactivateWithScreenObject		= null;

	[SerializeField]
	private ScrollableItemSelectionModel	_cabinetScrollComponent			= null;
	[SerializeField]
	private Transform						_cabinetUIParent				= null;

	#endregion
	
	#region Properties
	
	public static CabinetSelectModel instance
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
		_instance = this;
		onActivateScreenEvent += ActivateColliderOnHide;
	}

	protected override IEnumerator Start()
	{
		// Waits frame by frame for the main model, so the cabinet list and the selected cabinet
		// are loaded before use.
		while(!MainModel.IS_INITIALIZED)
		{
			yield return null;
		}

		IEnumerable<CabinetItemData>	cabinets			= ItemManager.instance.cabinetItems;
		CabinetItemData					selectedCabinet		= MainModel.instance.selectedCabinetData;
		// Count() and ElementAt() enumerate the sequence, so unless it is a list the loop walks it
		// again for each index.
		int								numCabinets			= cabinets.Count();
		PurchasableSelectableItemData[]	itemData			= new PurchasableSelectableItemData[numCabinets];

		for(int i = 0; i < numCabinets; ++i)
		{
			CabinetItemData data = cabinets.ElementAt(i);

			itemData[i] = ((GameObject)Instantiate(_cabinetScrollComponent.itemSelectComponentPrefab)).GetComponent<PurchasableSelectableItemData>();

			// The default flag uses ==, so it is set for the entry equal to the main model's
			// selected cabinet. For resourceID "R" the paths become "Cabinets/UI/R/Sprite_Cabinet"
			// and "Cabinets/UI/R/Cabinet".
			itemData[i].SetItemData
			(
				data, selectedCabinet == data, true,
				string.Format("Cabinets/UI/{0}/Sprite_Cabinet", data.resourceID),
				string.Format("Cabinets/UI/{0}/Cabinet", data.resourceID)
			);
		}
		
		_cabinetScrollComponent.onUpdateSelectedObjectEvent += UpdateSelectedCabinet;
		_cabinetScrollComponent.Init(itemData, new Vector2(150, 150), new Vector2(25, 0), 1, 0, false, ScrollableItemSelectionView.ViewableScrollbars.Horizontal);
				
		yield return StartCoroutine (base.Start ());
	}

	#endregion
	
	#region Functions Region
	
	public void ActivateColliderOnHide(bool active)
	{
		if(_deactivateWithScreenObject != null)
		{
			_deactivateWithScreenObject.SetActive(!active);
		}
		
		// On hide, the first validated selected item decides the cabinet, and a null result leaves
		// the previous choice in place.
		if(!_isActive) //if screen is hidden
		{
			ISelectableItemComponent[] selectedItems = _cabinetScrollComponent.ValidateSelection();
		
			if(selectedItems != null)
			{
				CabinetItemData cabinetItem = ItemManager.instance.GetCabinetFromID(selectedItems[0].itemID);
				
				MainModel.instance.selectedCabinetData = cabinetItem;
				SaveLoadManager.instance.currentCabinet = cabinetItem.id;
			}
		}
	}

	public void UpdateSelectedCabinet(ISelectableItemComponent sender)
	{
		//Parent new cabinet to UI node
		sender.loadedGameObject.transform.parent = _cabinetUIParent;
		// Reparenting keeps the world position, so the model is reset to the node's origin.
		sender.loadedGameObject.transform.localPosition = Vector3.zero;
	}

	public void UpdateCabinets(GameItemData item)
	{
		// Matches cards by id, and returns without effect when none matches.
		PurchasableSelectableItemData listItem = _cabinetScrollComponent.selectableItemList.OfType<PurchasableSelectableItemData>().FirstOrDefault(i => i.itemData.id == item.id);
		if(listItem == null) return;

		listItem.UpdateData();
		// The selection moves only while the screen is shown and the refreshed card is available.
		// Other selections are cleared first so that only this cabinet stays selected.
		if(_isActive && listItem.itemState == ItemState.State_Available)
		{
			_cabinetScrollComponent.ClearSelections();
			listItem.SelectItem();
		}
	}
	
	#endregion
	
}
