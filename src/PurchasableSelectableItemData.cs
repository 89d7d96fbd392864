/*
 * A scroll-list card for a purchasable item. SetItemData fills its image, text and lock state from
 * the item. OnSelect switches the selection visuals, and SelectItem loads and instantiates the
 * item's prefab, opens or closes the lock screen, and raises onSelectEvent. UnselectItem destroys
 * the loaded instance, and UpdateData re-reads the lock state after outside changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchasableSelectableItemData : MonoBehaviour, ISelectableItemComponent
{
    [SerializeField]
    private Image _selectedImage;
    [SerializeField]
    private Image _lockedImage;
    [SerializeField]
    private Image _borderImage;
    [SerializeField]
    private Image _backgroundImage;
    [SerializeField]
    private Image _itemImage;
    [SerializeField]
    private Text _itemText;
    [SerializeField]
    private Toggle _toggle;
    [SerializeField]
    private Color _borderSelectedColor;
    [SerializeField]
    private Color _borderUnselectedColor;
    /// <summary>
    /// The pixel sizes are used as the square sizeDelta of the border and background in each
    /// selection state, but only when _resizeOnSelection is true.
    /// </summary>
    [SerializeField]
    private int _borderUnselectedPixels;
    [SerializeField]
    private int _borderSelectedPixels;
    [SerializeField]
    private int _backgroundUnselectedPixels;
    [SerializeField]
    private int _backgroundSelectedPixels;

    // Should the item resize on toggle selection?
    [SerializeField]
    private bool _resizeOnSelection = true;

    #region ISelectableItemComponent
    /// <summary>
    /// The interface name maps onto the Unity object's name.
    /// </summary>
    string ISelectableItemComponent.name { get { return base.name; } set { base.name = value; } }
    #endregion

    public PurchasableItemData itemData { get; private set; }
    public bool isDefault { get; set; }
    public bool isSelectable { get; set; }
    public string itemID { get; set; }
    public string objectResourcePath { get; set; }
    public ItemState itemState { get; set; }
    /// <summary>
    /// Hides Component.transform with the same transform cast to RectTransform; this is null if the
    /// object has no RectTransform.
    /// </summary>
    public RectTransform transform { get { return base.transform as RectTransform; } }
    public GameObject loadedGameObject { get; set; }
    public Object resourcePrefab { get; set; }
    public Vector2 size { get { return transform.sizeDelta; } set { transform.sizeDelta = value; } }
    public ToggleGroup toggleGroup { get; set; }
    public ScrollableItemSelectionModel selectionModel { get; set; }
    public System.Action<ISelectableItemComponent> onSelectEvent { get; set; }

    /// <summary>
    /// A card starts locked and unbound until SetItemData fills it.
    /// </summary>
    private void Awake()
    {
        isDefault = false;
        itemID = string.Empty;
        objectResourcePath = string.Empty;
        itemState = ItemState.State_Locked;
        loadedGameObject = null;
        resourcePrefab = null;
        toggleGroup = null;
        selectionModel = null;

        onSelectEvent = null;
    }

    /// <summary>
    /// Clears the callback, sprite and item reference before destroying the GameObject.
    /// </summary>
    public void Destroy()
    {
        onSelectEvent = null;
        _itemImage.sprite = null;
        itemData = null;

        Destroy(gameObject);
    }

    /// <summary>
    /// Used by scrollableView component
    /// </summary>
    public void OnSelect(bool selected)
    {
        if (selected)
        {
            if (isSelectable && _selectedImage != null)
            {
                // The selected marker shows only for available items, so a locked card that is
                // selected shows just the lock image.
                _selectedImage.enabled = itemState == ItemState.State_Available;
            }

            if (_lockedImage != null)
            {
                _lockedImage.enabled = itemState == ItemState.State_Locked;
            }

            if (_borderImage != null)
            {
                _borderImage.color = _borderSelectedColor;
            }

            if (_resizeOnSelection)
            {
                if (_borderImage != null)
                {
                    _borderImage.rectTransform.sizeDelta = new Vector2(_borderSelectedPixels, _borderSelectedPixels);
                }
                if (_backgroundImage != null)
                {
                    _backgroundImage.rectTransform.sizeDelta = new Vector2(_backgroundSelectedPixels, _backgroundSelectedPixels);
                }
            }
        }
        else
        {
            if (isSelectable && _selectedImage != null)
            {
                _selectedImage.enabled = false;
            }

            if (_lockedImage != null)
            {
                _lockedImage.enabled = itemState == ItemState.State_Locked;
            }

            if (_borderImage != null)
            {
                _borderImage.color = _borderUnselectedColor;
            }

            if (_resizeOnSelection)
            {
                if (_borderImage != null)
                {
                    _borderImage.rectTransform.sizeDelta = new Vector2(_borderUnselectedPixels, _borderUnselectedPixels);
                }
                if (_backgroundImage != null)
                {
                    _backgroundImage.rectTransform.sizeDelta = new Vector2(_backgroundUnselectedPixels, _backgroundUnselectedPixels);
                }
            }
        }
    }

    public void SelectItem()
    {
        // if single select and this is already the selected item, stop
        if (!selectionModel.isMultiSelect && this == selectionModel.selectedItem) return;

        // An empty or unknown path makes Resources.Load return null, so no object is created. Mode
        // cards give a prefab path, and loadedGameObject is then read by ModeSelectModel.
        resourcePrefab = Resources.Load(objectResourcePath);
        if (resourcePrefab != null)
        {
            loadedGameObject = (GameObject)Instantiate(resourcePrefab);
        }

        // Do something with locked item
        LockedModel lockScreen = LockedModel.instance;
        // A locked game item opens the lock screen. Selecting an unlocked card closes a lock
        // screen that is already showing.
        if (itemState == ItemState.State_Locked)
        {
            if (itemData is GameItemData)
            {
                lockScreen.SetItemData(itemData as GameItemData);
                lockScreen.ShowScreen();
            }
        }
        else if (lockScreen._isActive)
        {
            lockScreen.SetItemData(null);
            lockScreen.DeactivateScreen(true);
        }

        OnSelect(true);

        // Listeners are told only after the visuals are updated.
        if (onSelectEvent != null)
        {
            onSelectEvent(this);
        }
    }

    public void UnselectItem()
    {
        if (loadedGameObject != null)
        {
            // Destroys the instance that SelectItem created and drops both references, so the next
            // selection loads again.
            DestroyImmediate(loadedGameObject);
            loadedGameObject = null;
            resourcePrefab = null;
        }
        OnSelect(false);
    }

    public void SetItemData(object valueObject, bool defaultSelection, bool selectable, string spritePath, string prefabPath = "")
    {
        // Not a purchasable item
        if (!(valueObject is PurchasableItemData))
        {
            return;
        }

        itemData = valueObject as PurchasableItemData;
        itemID = itemData.id;
        itemState = itemData.isLocked ? ItemState.State_Locked : ItemState.State_Available;

        objectResourcePath = prefabPath;
        isDefault = defaultSelection;
        isSelectable = selectable;

        // If the sprite is missing, it falls back to the shared no-image sprite.
        Sprite image = Resources.Load<Sprite>(spritePath);
        if (image == null)
        {
            image = Resources.Load<Sprite>(Globals.NO_IMAGE_SPRITE_PATH);
        }

        if (_itemText != null)
        {
            _itemText.text = LocalizationManager.GetLocalizedString(itemData.stringNameID);
        }

        if (_itemImage != null)
        {
            _itemImage.sprite = image;
        }

        if (_lockedImage != null)
        {
            _lockedImage.enabled = itemState == ItemState.State_Locked;
        }

        if (_selectedImage != null)
        {
            // The selected marker starts on only for the default card.
            _selectedImage.enabled = isDefault;
        }
    }

    public void SetParent(Transform parent, bool worldPosStays = false)
    {
        transform.SetParent(parent, worldPosStays);
    }

    public void UpdateData()
    {
        // Re-reads isLocked from the item; SetItemData must have run first, or itemData is null.
        itemState = itemData.isLocked ? ItemState.State_Locked : ItemState.State_Available;
        if (_lockedImage != null)
        {
            _lockedImage.enabled = itemState == ItemState.State_Locked;
        }
    }
}
