/*
 * A collectable card entry for a scrollable selection list. It holds a small and a large
 * CollectablesCard, shows one at a time, and forwards data, stat and face changes to both.
 * SetItemData loads the sprite and fills both cards; selecting the entry instantiates the prefab
 * stored by SetItemData and shows a border. For a reveal, AddRuntimeButton wires a click chain:
 * the first click flips the card, and FlipComplete rewires the button to CollectCard.
 * CollectComplete then removes the button and raises onCollectedEvent, and CollectedAnimComplete
 * destroys the entry.
 */
using UnityEngine;
using UnityEngine.UI;
using AlvaRa;
using UnityEngine.Events;

public class CollectableSelectableItem : MonoBehaviour, ISelectableItemComponent {

	public enum CARD_TYPE {SMALL, LARGE};

	/* member vars */
	[SerializeField]
	private CollectablesCard _smallCard;
	
	[SerializeField]
	private CollectablesCard _largeCard;

	[SerializeField]
	private Image _selectedBorder;

	[SerializeField]
	private Animation _animation;

	/// <summary>
	/// These names must match clip names on _animation, because FlipCard and CollectCard index the
	/// component with them.
	/// </summary>
	private static string CARD_FLIP_ANIM = "CardFlip_anim";
	private static string CARD_COLLECT_ANIM = "CardCollect_anim";
	
	/* runtime vars */
	private Button _runtimeButton;

	/* implemented variables */
	public CollectableItemData itemData{get; private set;}

	public bool isDefault {get;set;}
	public bool isSelectable {get;set;}

	public string itemID {get;set;}
	public string objectResourcePath {get;set;}
	public ItemState itemState {get;set;}
	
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

	/// <summary>
	/// Raised by CollectComplete with this entry.
	/// </summary>
	public System.Action<CollectableSelectableItem> onCollectedEvent {get;set;}

	/* implemented functions */
	void Awake () {
		// Entries start locked, with no listener, toggle group or selection model attached.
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

	public void ShowCard(CARD_TYPE type) {

		// Both cards are hidden first so only the chosen one stays active; any value other than
		// SMALL picks the large card.
		_smallCard.gameObject.SetActive (false);
		_largeCard.gameObject.SetActive (false);

		CollectablesCard currentCard = null;

		switch (type) {
			case CARD_TYPE.SMALL:
				currentCard = _smallCard;
				break;
			case CARD_TYPE.LARGE:
			default:
				currentCard = _largeCard;
				break;
		}

		if (currentCard != null) {

			currentCard.gameObject.SetActive (true);
			// The entry's own rect takes the active card's size so the surrounding layout spaces
			// it to match.
			transform.sizeDelta = (currentCard.transform as RectTransform).sizeDelta;
		}
	}

	public void Destroy () {

		// Clears the listener and both cards, then destroys the instantiated prefab, then this
		// GameObject. Both card references must be assigned.
		onSelectEvent = null;
		_smallCard.Destroy ();
		_largeCard.Destroy ();
		itemData = null;

		if (loadedGameObject != null) {
			GameObject.DestroyImmediate (loadedGameObject);
			loadedGameObject = null;
		}

		GameObject.Destroy (gameObject);
	}
	
	public void SetItemData(object valueObject, bool defaultSelection, bool selectable, string spritePath, string prefabPath = "") {
		if (!(valueObject is CollectableItemData)) {
			return;
		}
		
		itemData = valueObject as CollectableItemData;
		itemID = itemData.id;
		isDefault = defaultSelection;
		isSelectable = selectable;

		string itemStringName = LocalizationManager.GetLocalizedString (itemData.stringNameID);
		// Stored so SelectItem can load and instantiate this prefab later.
		objectResourcePath = prefabPath;

		Sprite itemSprite = Resources.Load<Sprite> (spritePath);
		
		if (itemSprite == null) {
			itemSprite = Resources.Load<Sprite>(Globals.NO_IMAGE_SPRITE_PATH);
		}
		
		if (_smallCard != null) {
			_smallCard.SetItemData (itemStringName, itemSprite, itemData);
			_smallCard.ShowBack(false);
		}
		
		if (_largeCard != null) {
			_largeCard.SetItemData (itemStringName, itemSprite, itemData);
			_largeCard.ShowBack(false);
		}

		// Each card has received ShowBack(false); the border and experience row are turned off and
		// the level row is turned on.
		ShowSelectBorder (false);

		ShowExperience (false);
		ShowStat (BallCardStatList.LEVEL_STAT_HASH, true);
	}

	public void UpdateData () {

		if (itemData == null) {
			return;
		}

		if (_smallCard != null) {
			_smallCard.UpdateStats (itemData);
		}

		if (_largeCard != null) {
			_largeCard.UpdateStats (itemData);
		}
	}

	public void ShowSelectBorder (bool show) {

		if (_selectedBorder != null) {
			_selectedBorder.enabled = show;
		}
	}
	
	public void SelectItem () {

		if (!selectionModel.isMultiSelect
		   && this == selectionModel.selectedItem) {
			return;
		}

		// Each selection loads and instantiates the prefab again; if the load returns null,
		// loadedGameObject is left as it was.
		resourcePrefab = Resources.Load (objectResourcePath);
		
		if (resourcePrefab != null) {
			loadedGameObject = GameObject.Instantiate (resourcePrefab) as GameObject;
		}

		// The border updates before the listener is told.
		OnSelect (true);
		
		if (onSelectEvent != null) {
			onSelectEvent (this);
		}
	}
	
	public void UnselectItem () {	
		
		// unload prefab (optional)
		if (loadedGameObject != null) {
			GameObject.DestroyImmediate (loadedGameObject);
			loadedGameObject = null;
			resourcePrefab = null;
		}

		OnSelect (false);
	}

	public void OnSelect (bool selected) {
		// Entries that are not selectable never show the border.
		if (isSelectable) {
			ShowSelectBorder (selected);
		}
	}

	public void SetParent(Transform parent, bool worldPosStays = false) {
		transform.SetParent (parent, worldPosStays);
	}

	public void ShowBack (bool show) {

		if (_smallCard != null) {
			_smallCard.ShowBack (show);
		}
		
		if (_largeCard != null) {
			_largeCard.ShowBack (show);
		}
	}

	public void ShowReverse () {

		if (_smallCard != null) {
			_smallCard.ShowReverse ();
		}
		
		if (_largeCard != null) {
			_largeCard.ShowReverse ();
		}
	}

	public void AddRuntimeButton() {

		// The button is fetched once and cached; later calls only rewire its listeners.
		if (_runtimeButton == null) {
			_runtimeButton = gameObject.AddMissingComponent<Button> ();
		}

		// Only the first persistent, inspector-set listener is switched off, since
		// RemoveAllListeners clears only listeners added from code.
		if (_runtimeButton.onClick.GetPersistentEventCount() > 0) {
			_runtimeButton.onClick.SetPersistentListenerState (0, UnityEventCallState.Off);
		}
		_runtimeButton.onClick.RemoveAllListeners ();
		_runtimeButton.onClick.AddListener(delegate() { 
			FlipCard(true);
		});
	}

	public void FlipComplete () {
		// Relies on _runtimeButton, so AddRuntimeButton must have run first; after this, the next
		// click collects the card instead of flipping it.
		_runtimeButton.onClick.RemoveAllListeners ();
		_runtimeButton.onClick.AddListener(delegate() { 
			CollectCard();
		});
	}

	public void CollectComplete () {
		_runtimeButton.onClick.RemoveAllListeners ();
		// With the reference dropped, a later AddRuntimeButton call fetches the button again.
		_runtimeButton = null;

		if (onCollectedEvent != null) {
			onCollectedEvent(this);
		}
	}

	public void CollectedAnimComplete () {

		// Calls this class's Destroy rather than UnityEngine.Object.Destroy, so the listeners and
		// both cards are cleared as well.
		Destroy ();
	}

	public void FlipCard(bool toFront) {

		// Flipping to the front starts from 180° on Y and plays the clip forward at four times
		// speed. Flipping back starts at 0° and plays from the end at speed -4, which runs the
		// clip in reverse. Any call made while the flip clip is playing is ignored.
		if (toFront) {
			if (!_animation.IsPlaying (CARD_FLIP_ANIM)) {
				transform.localEulerAngles = new Vector3(0f, 180f, 0f);
				_animation [CARD_FLIP_ANIM].normalizedTime = 0f;
				_animation [CARD_FLIP_ANIM].speed = 4f;
				_animation.Play (CARD_FLIP_ANIM);
			}
		
		} else {
			if (!_animation.IsPlaying (CARD_FLIP_ANIM)) {
				transform.localEulerAngles = Vector3.zero;
				_animation [CARD_FLIP_ANIM].normalizedTime = 1;
				_animation [CARD_FLIP_ANIM].speed = -4f;
				_animation.Play (CARD_FLIP_ANIM);
			}
		}
	}

	public void CollectCard() {

		// Ignored while the collect clip is playing; otherwise the clip restarts from the
		// beginning at triple speed.
		if (!_animation.IsPlaying (CARD_COLLECT_ANIM)) {
			_animation [CARD_COLLECT_ANIM].normalizedTime = 0f;
			_animation [CARD_COLLECT_ANIM].speed = 3f;
			_animation.Play (CARD_COLLECT_ANIM);
		}
	}

	public void ShowExperience (bool show) {
		ShowStat (BallCardStatList.EXPERIENCE_STAT_HASH, show);
	}

	public void ShowStat (int statID, bool show) {
		
		if (_smallCard != null) {
			_smallCard.ShowStat (statID, show);
		}
		if (_largeCard != null) {
			_largeCard.ShowStat (statID, show);
		}
	}

	public void SetFullStat (int statID, bool isModItem, float value, float targetValue, string formattedString = null) {
		
		if (_smallCard != null) {
			_smallCard.SetFullStat (statID, isModItem, value, targetValue, formattedString);
		}
		if (_largeCard != null) {
			_largeCard.SetFullStat (statID, isModItem, value, targetValue, formattedString);
		}
	}

	public void SetStatTarget (int statID, float value, string formattedString = null, bool applyToLabel = false, Color? labelColor = null) {
		
		// Mod items always write the target label, whatever applyToLabel says.
		bool isMod = itemData is ModItemData;
		if (_smallCard != null) {
			_smallCard.SetTargetStatValue (statID, value, formattedString, isMod || applyToLabel, labelColor);
		}
		if(_largeCard != null){
			_largeCard.SetTargetStatValue (statID, value, formattedString, isMod || applyToLabel, labelColor);
		}
	}
	
	/// <summary>
	/// The explicit implementation maps the interface's name onto the GameObject's name.
	/// </summary>
	string ISelectableItemComponent.name{
		get{
			return base.name;
		}
		set{
			base.name = value;
		}
	}
}
