/*
 * A pack entry for a scrollable selection list. It implements ISelectableItemComponent so a
 * ScrollableItemSelectionModel can hold it, and it shows a CardPackData's localized name, sprite
 * and pack colour. SetItemData fills the entry, and SelectItem needs selectionModel assigned.
 * Selecting raises onSelectEvent and then OnSelect, which changes nothing here. UnselectItem
 * destroys any loadedGameObject, although nothing in this class loads one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardPackSelectableItem: MonoBehaviour, ISelectableItemComponent {
	
	[SerializeField]
	private Transform _passedOverObject;

	public Transform passedOverObject{
		get {
			return _passedOverObject;}
	}
	
	/* Implemented in ISelectableItemComponent */
	public ItemState itemState {get;set;}
	public bool isDefault {get;set;}
	public bool isSelectable {get;set;}
	public string itemID {get;set;}
	public string objectResourcePath {get;set;}
	public RectTransform transform {
		get{ return gameObject.transform as RectTransform;}
	}
	public UnityEngine.Object resourcePrefab {get;set;}
	public GameObject loadedGameObject {get;set;}
	public Vector2 size {
		get{
			return transform.sizeDelta;
		}
		set{
			transform.sizeDelta = value;
		}
	}
	
	public ToggleGroup toggleGroup {get;set;}
	public ScrollableItemSelectionModel selectionModel {get;set;}
	public System.Action<ISelectableItemComponent> onSelectEvent {get;set;}
	
	[SerializeField]
	private Text _itemName;
	
	private CardPackData _itemData;

	[SerializeField]
	private Graphic _colorModifiedGraphic;
	
	[SerializeField]
	private Image _itemImage;
	
	/* member functions */
	void Awake () {
		// The entry starts as a non-default, available item with no listener, toggle group or
		// selection model attached.
		isDefault = false;
		itemID = string.Empty;
		objectResourcePath = string.Empty;
		itemState = ItemState.State_Available;
		
		this.loadedGameObject = null;
		this.resourcePrefab = null;
		
		this.toggleGroup = null;
		this.selectionModel = null;
		onSelectEvent = null;
	}

	public void Destroy () {
		onSelectEvent = null;
		_itemData = null;

		GameObject.Destroy (gameObject);
	}

	public void SetItemData(object valueObject, bool defaultSelection, bool selectable, string spritePath, string prefabPath = "") {
		// Data of any other type is ignored and leaves the entry unchanged.
		if (!(valueObject is CardPackData)) {
			return;
		}
		
		_itemData = valueObject as CardPackData;
		itemID = _itemData.id;
		isDefault = defaultSelection;
		isSelectable = selectable;
		
		Sprite itemSprite = Resources.Load<Sprite> (spritePath);
		
		// A sprite missing at spritePath is replaced by the shared no-image sprite.
		if (itemSprite == null) {
			itemSprite = Resources.Load<Sprite>(Globals.NO_IMAGE_SPRITE_PATH);
		}
		
		_itemImage.sprite = itemSprite;
			
		if (_itemName != null) {
			_itemName.text = LocalizationManager.GetLocalizedString (_itemData.stringNameID);
		}

		if (_colorModifiedGraphic != null) {
			_colorModifiedGraphic.color = _itemData.packColor;
		}
	}
	
	public void SelectItem () {
		// In single-select mode, selecting the current item again does nothing. selectionModel
		// must be assigned before this runs.
		if (!selectionModel.isMultiSelect
		   && this == selectionModel.selectedItem) {
			return;
		}
		
		if (onSelectEvent != null) {
			onSelectEvent (this);
		}
		
		OnSelect (true);
	}
	
	public void UnselectItem () {	
		OnSelect (false);

		// unload prefab (optional)
		if (loadedGameObject != null) {
			GameObject.DestroyImmediate (loadedGameObject);
			loadedGameObject = null;
			resourcePrefab = null;
		}
	}
	
	/// <summary>
	/// Has no effect for packs, though SelectItem and UnselectItem still call it.
	/// </summary>
	public void OnSelect (bool selected) {
	}

	public void SetParent(Transform parent, bool worldPosStays = false) {
		transform.SetParent (parent, worldPosStays);
	}
	
	/// <summary>
	/// The explicit implementation maps the interface's name onto the GameObject's name.
	/// </summary>
	string ISelectableItemComponent.name {
		get{
			return base.name;
		}
		set{
			base.name = value;
		}
	}
}
