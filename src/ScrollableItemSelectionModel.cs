/*
 * Manages a grid of selectable items in a content panel, together with the
 * ScrollableItemSelectionView on the same object; Awake must run before Init or AddItem because
 * both read _view. Init sets the grid size, clears old items and adopts the new ones. Each item's
 * onSelectEvent is wired to OnSelectItem. OnSelectItem updates _selectedItems in single- or
 * multi-select mode and raises the matching event. Separately it records which selections had
 * ItemState.State_Available, and ValidateSelection returns those. Removal keeps all three lists in
 * step and destroys the item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class ScrollableItemSelectionModel : MonoBehaviour
{
	public Action<ISelectableItemComponent> onUpdateSelectedObjectEvent;
	public Action<List<ISelectableItemComponent>> onUpdateSelectedObjectsEvent;

	[SerializeField]
	private UnityEngine.Object _itemSelectComponentPrefab;
	[SerializeField]
	private RectTransform _contentPanel;
	[SerializeField]
	private bool _isMultiSelect;

	private ScrollableItemSelectionView _view;

	private List<ISelectableItemComponent> _selectableItemList = new List<ISelectableItemComponent>();
	/// <summary>
	/// Holds only the selections whose itemState was State_Available when they were chosen.
	/// </summary>
	private List<ISelectableItemComponent> _lastValidSelectedItems = new List<ISelectableItemComponent>();
	/// <summary>
	/// In single-select mode this holds at most one item, which is always kept at index 0.
	/// </summary>
	private List<ISelectableItemComponent> _selectedItems = new List<ISelectableItemComponent>();


	public UnityEngine.Object itemSelectComponentPrefab { get { return _itemSelectComponentPrefab; } }

	//returns the first selected item, or null if none selected
	public ISelectableItemComponent selectedItem 
	{ 
		get 
		{
			// In multi-select mode this is the earliest of the current selections.
			return _selectedItems.Count > 0 ? _selectedItems[0] : null;
		} 
	}

	/// <summary>
	/// Use this to modify the _selectableItemList directly, otherwise use the relative function
	/// </summary>
	/// <value>The selectables.</value>
	public List<ISelectableItemComponent> selectableItemList { get { return _selectableItemList; } }

	public List<ISelectableItemComponent> selectedItems { get { return _selectedItems; } }

	public bool isMultiSelect
	{
		get
		{
			return _isMultiSelect;
		}
		set
		{
			_isMultiSelect = value;
		}
	}

	/// <summary>
	/// Resticts adding to the selectedItems list.  Use this if you want to restrict it from allowing more items to be selected
	/// from a certain threshold of selected items.
	/// 
	/// Call after inital init()
	/// </summary>
	public bool allowAddSelected
	{
		get;
		set;
	}

	/// <summary>
	/// Returns 0 after OnDestroy has set the list to null.
	/// </summary>
	public int itemCount { get { return _selectableItemList != null ? _selectableItemList.Count : 0; } }

	private void Awake() {
		_view = GetComponent<ScrollableItemSelectionView>();
	}

	private void OnDestroy() {
		ClearItems();

		_lastValidSelectedItems = null;
		_selectedItems = null;
		_selectableItemList = null;

		onUpdateSelectedObjectEvent = null;
	}

	public void ClearItems() {
		if( _lastValidSelectedItems != null ) {
			_lastValidSelectedItems.Clear();
		}

		if( _selectedItems != null ) {
			_selectedItems.Clear();
		}

		if( _selectableItemList != null ) {
			// Every item is destroyed, after both selection lists have been emptied.
			for( int i = 0, max = _selectableItemList.Count; i < max; ++i ) {
				_selectableItemList[i].Destroy();
			}

			_selectableItemList.Clear();
		}
	}

	public void ClearSelections() {
		if( _lastValidSelectedItems != null ) {
			_lastValidSelectedItems.Clear();
		}

		if( _selectedItems != null ) {
			for( int i = 0, max = _selectedItems.Count; i < max; i++ ) {
				// Each selected item is told to unselect before the list is emptied.
				_selectedItems[i].UnselectItem();
			}

			_selectedItems.Clear();
		}
	}

	/// <summary>
	/// Initialize the required fields
	/// </summary>
	/// <param name="itemDataList">Items to place in the content panel</param>
	/// <param name="cellSize">Size of each content item</param>
	/// <param name="spacing">Gap between content items</param>
	public void Init( ISelectableItemComponent[] itemDataList, Vector2 cellSize, Vector2 spacing, int maxRows = 0, int maxColumns = 0, bool noScroll = false, ScrollableItemSelectionView.ViewableScrollbars shownScrollbars = ScrollableItemSelectionView.ViewableScrollbars.Horizontal | ScrollableItemSelectionView.ViewableScrollbars.Vertical ) {
		// A negative spacing value on an axis means the view's own spacing is used, so (-1, 8)
		// takes x from GetSpacingWidth and keeps 8 for y.
		Vector2 actualSpacing = new Vector2( spacing.x >= 0f ? spacing.x : _view.GetSpacingWidth(), spacing.y >= 0f ? spacing.y : _view.GetSpacingHeight() );
		// A positive cell size is used as given, and zero asks the view to compute the size from
		// the spacing.
		Vector2 gridSize = new Vector2( cellSize.x > 0f ? cellSize.x : _view.GetWidth( actualSpacing.x ), cellSize.y > 0f ? cellSize.y : _view.GetHeight( actualSpacing.y ) );

		// A negative cell size takes the view's current cell size instead, so cellSize (0, -1)
		// gives GetWidth(spacing.x) by GetCellHeight().
		gridSize.x = cellSize.x < 0 ? _view.GetCellWidth() : gridSize.x;
		gridSize.y = cellSize.y < 0 ? _view.GetCellHeight() : gridSize.y;

		_view.SetGridProperties( gridSize, actualSpacing, maxRows, maxColumns, noScroll, shownScrollbars );

		// Any existing items are destroyed and the selection is emptied before the new ones are
		// added.
		ClearItems();

		allowAddSelected = true;

		for( int i = 0, max = itemDataList.Length; i < max; ++i ) {
			ISelectableItemComponent component = itemDataList[i];
			component.SetParent( _contentPanel, false );
			component.onSelectEvent += OnSelectItem;
			component.size = gridSize;
			// Names follow the position in the array passed in.
			component.name = "SelectableItem " + i;
			component.selectionModel = this;

			_selectableItemList.Add( component );

			// Items flagged isDefault have SelectItem called as they are added.
			if( itemDataList[i].isDefault ) {
				component.SelectItem();
			}
		}
	}

	//called when an items's toggle is selected or deselected
	public void OnSelectItem( ISelectableItemComponent sender ) {
		// Once adding is turned off, an item that is not yet selected is unselected again and
		// ignored, while items already selected still reach the handlers below.
		if( !allowAddSelected && sender != null && !_selectedItems.Contains( sender ) ) {
			sender.UnselectItem();
			return;
		}

		if( !_isMultiSelect ) {
			HandleSingleSelect( sender );
		}
		else {
			HandleMultiSelect( sender );
		}
	}

	/// <summary>
	/// Gets the last valid selected items.
	/// 
	/// Returns null if _isMultiSelect is false and no item is validly selected
	/// </summary>
	public ISelectableItemComponent[] ValidateSelection() {
		if( !isMultiSelect ) {
			ISelectableItemComponent comp = ValidateSingleSelection();

			// Single-select mode gives null or a one-element array, and multi-select mode gives an
			// array that may be empty but is not null.
			return comp == null ? null : new ISelectableItemComponent[] { comp };
		}

		return ValidateMultiSelection();
	}

	/// <summary>
	/// Reparents the items so their order in the hierarchy follows the order of the item list
	/// </summary>
	public void SortItemList() {
		//Deparent and then reparent so the removal/addition of them updates SIBLING INDEX for us
		for( int i = 0, max = _selectableItemList.Count; i < max; i++ ) {
			// Detaching every item and then reattaching each in list order appends them one by
			// one, so their sibling order matches the list.
			_selectableItemList[i].transform.SetParent( null );
		}

		for( int i = 0, max = _selectableItemList.Count; i < max; i++ ) {
			_selectableItemList[i].transform.SetParent( _contentPanel );
		}
	}
	
	public void SnapToSelected() {
		_view.SnapTo( selectedItem );
	}

	//---------------------------
	public void AddItem( ISelectableItemComponent item, int index ) {
		// An index equal to Count appends; any other out-of-range index is ignored silently.
		if( item == null || index < 0 || index > _selectableItemList.Count ) {
			return;
		}

		item.SetParent( _contentPanel, false );
		item.onSelectEvent += OnSelectItem;
		// The new item takes the view's current cell size, not the size worked out in Init, and
		// only the new item is named, so existing names are not renumbered.
		item.size = new Vector2( _view.GetCellWidth(), _view.GetCellHeight() );
		item.name = "SelectableItem " + index;
		item.selectionModel = this;

		if( index == _selectableItemList.Count ) {
			_selectableItemList.Add( item );
		}
		else {
			_selectableItemList.Insert( index, item );
		}

		if( item.isDefault ) {
			item.SelectItem();
		}
	}

	public void RemoveItem( int index, bool selectNewItem ) {
		// Indexes outside the list are ignored.
		if( index < 0 || index > _selectableItemList.Count - 1 ) {
			return;
		}

		RemoveItem( _selectableItemList[index], selectNewItem );
	}

	public void RemoveItem( ISelectableItemComponent item, bool selectNewItem ) {
		if( item == null ) {
			return;
		}

		// The item is taken out of both selection lists first, and no selection event is raised
		// for this.
		RemoveFromList( item, _selectedItems );
		RemoveFromList( item, _lastValidSelectedItems );

		int index = _selectableItemList.IndexOf( item );

		if( RemoveFromList( item, _selectableItemList ) ) {
			if( selectNewItem && _selectableItemList.Count > 0 ) {
				// The index is clamped to the shortened list: removing index 4 of 5 selects the
				// new last item at 3, while removing from the middle selects the item that moved
				// into the freed slot.
				index = Mathf.Max( 0, Mathf.Min( index, _selectableItemList.Count - 1 ) );
				_selectableItemList[index].SelectItem();
			}

			// The item is destroyed only if it was in the item list.
			item.Destroy();
		}
	}

	public void RemoveFromSelected( ISelectableItemComponent item ) {
		RemoveFromList( item, _selectedItems );
		RemoveFromList( item, _lastValidSelectedItems );

		// The item is unselected even if it was not in either selection list.
		item.UnselectItem();
	}

	private bool RemoveFromList( ISelectableItemComponent item, List<ISelectableItemComponent> itemList ) {
		if( itemList.Contains( item ) ) {
			// Gives true only when the item was found and removed.
			return itemList.Remove( item );
		}

		return false;
	}

	public void RemoveItems( IEnumerable<ISelectableItemComponent> items ) {
		if( items == null ) {
			return;
		}

		// The items are copied into an array first, so passing selectedItems or selectableItemList
		// does not change the sequence while the loop removes from those same lists.
		items = items.ToArray();
		for( int i = 0, max = items.Count(); i < max; ++i ) {
			RemoveItem( items.ElementAt( i ), false );
		}
	}
	//---------------------------

	public void NormalizedPositionContentPanel( Vector2 normalizedPos ) {
		Vector2 pos = _contentPanel.anchoredPosition;

		if( normalizedPos.x >= 0f ) {
			float width = _contentPanel.sizeDelta.x;
			// On x, 0 maps to +width, 0.5 to 0 and 1 to -width; with width 200, 0.25 gives 100. A
			// negative component leaves that axis unchanged, and values above 1 are treated as 1.
			pos.x = Mathf.Lerp( width, -width, Mathf.Min( normalizedPos.x, 1f ) );
		}

		if( normalizedPos.y >= 0f ) {
			float height = _contentPanel.sizeDelta.y;
			// On y the direction is reversed: 0 maps to -height and 1 to +height.
			pos.y = Mathf.Lerp( -height, height, Mathf.Min( normalizedPos.y, 1f ) );
		}

		_contentPanel.anchoredPosition = pos;
	}

	private void HandleSingleSelect( ISelectableItemComponent sender ) {
		if( selectedItem != null ) {
			// Only the previous selection is unselected before the sender takes its slot.
			selectedItem.UnselectItem();
		}

		if( sender == null ) {
			_selectedItems.Clear();
		}
		else {
			if( _selectedItems.Count > 0 ) {
				_selectedItems[0] = sender;
			}
			else {
				_selectedItems.Add( sender );
			}

			// An unavailable item becomes the selection but leaves the last valid one in place, so
			// ValidateSelection can restore it.
			if( sender.itemState == ItemState.State_Available ) {
				if( _lastValidSelectedItems.Count > 0 ) {
					_lastValidSelectedItems[0] = sender;
				}
				else {
					_lastValidSelectedItems.Add( sender );
				}
			}
		}

		if( onUpdateSelectedObjectEvent != null ) {
			// The event receives the sender, which is null when the selection was cleared.
			onUpdateSelectedObjectEvent( sender );
		}
	}

	private ISelectableItemComponent ValidateSingleSelection() {
		ISelectableItemComponent comp = _lastValidSelectedItems.Count > 0 ? _lastValidSelectedItems[0] : null;

		if( comp != null ) {
			if( comp != selectedItem ) {
				// When the current selection differs from the last valid one, the valid item is
				// selected again.
				comp.SelectItem();
			}

			return comp;
		}

		return null;
	}

	private void HandleMultiSelect( ISelectableItemComponent sender ) {
		// In multi-select mode a click toggles: a selected item is removed and unselected, and any
		// other item is added.
		if( _selectedItems.Contains( sender ) ) {
			_selectedItems.Remove( sender );
			_lastValidSelectedItems.Remove( sender );
			sender.UnselectItem();
		}
		else {
			_selectedItems.Add( sender );

			if( sender != null && sender.itemState == ItemState.State_Available ) {
				_lastValidSelectedItems.Add( sender );
			}
		}

		if( onUpdateSelectedObjectsEvent != null ) {
			// Listeners receive the live list rather than a copy, so later selections change what
			// they hold.
			onUpdateSelectedObjectsEvent( _selectedItems );
		}
	}

	private ISelectableItemComponent[] ValidateMultiSelection() {
		// Returns a copy, so callers can keep it while the selection changes.
		return _lastValidSelectedItems.ToArray();
	}
}
