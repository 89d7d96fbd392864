/*
 * Configures a scrolling grid of selectable items. It sets the grid's row or column constraint,
 * matching scroll direction, scrollbar visibility, cell size and spacing, and it can snap the
 * content so an item sits at the scroll view's origin. Its getters expose the resulting sizes and
 * scroll flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollableItemSelectionView : MonoBehaviour {
	/// <summary>
	/// Flags can combine: Horizontal | Vertical shows both scrollbars.
	/// </summary>
	[System.Flags]
	public enum ViewableScrollbars {
		None		= 0,
		Horizontal	= 1 << 0,
		Vertical	= 1 << 1
	}
	[SerializeField] private ScrollRect _scrollRect;
	[SerializeField] private GridLayoutGroup _gridLayout;
	[SerializeField] private Scrollbar _horizontalScrollbar;
	[SerializeField] private Scrollbar _verticalScrollbar;

	public void SetGridProperties(Vector2 cellSize, Vector2 spacing, int rowCount = 0, int columnCount = 0, bool noScroll = false, ViewableScrollbars shownScrollbars = 0) {
		// rowCount wins when both counts are set. Fixed rows scroll horizontally and fixed columns
		// scroll vertically.
		if(rowCount > 0) {
			_gridLayout.constraint = GridLayoutGroup.Constraint.FixedRowCount;
			_gridLayout.constraintCount = rowCount;
			if(_horizontalScrollbar != null) {
				_horizontalScrollbar.gameObject.SetActive((shownScrollbars & ViewableScrollbars.Horizontal) > 0);
			}
			if(_verticalScrollbar != null) {
				_verticalScrollbar.gameObject.SetActive((shownScrollbars & ViewableScrollbars.Vertical) > 0);
			}
			_scrollRect.horizontal = true;
			_scrollRect.vertical = false;
		}
		else if(columnCount > 0) {
			_gridLayout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
			_gridLayout.constraintCount = columnCount;
			if(_horizontalScrollbar != null) {
				_horizontalScrollbar.gameObject.SetActive((shownScrollbars & ViewableScrollbars.Horizontal) > 0);
			}
			if(_verticalScrollbar != null) {
				_verticalScrollbar.gameObject.SetActive((shownScrollbars & ViewableScrollbars.Vertical) > 0);
			}
			_scrollRect.horizontal = false;
			_scrollRect.vertical = true;
		}
		else {
			// With no count, scroll flags and scrollbar visibility keep their earlier values.
			_gridLayout.constraint = GridLayoutGroup.Constraint.Flexible;
		}

		// noScroll overrides either direction chosen above.
		if(noScroll) {
			_scrollRect.horizontal = false;
			_scrollRect.vertical = false;
		}

		_gridLayout.cellSize = cellSize;
		_gridLayout.spacing = spacing;
	}

	public void SnapTo(ISelectableItemComponent target) {
		if(target == null) {
			return;
		}
		// Forces a layout pass so item positions are current before measuring.
		Canvas.ForceUpdateCanvases();
		(_gridLayout.transform as RectTransform).anchoredPosition =
				(Vector2) _scrollRect.transform.InverseTransformPoint(_gridLayout.transform.position)
						- (Vector2) _scrollRect.transform.InverseTransformPoint(target.transform.position);
	}

	public float GetSpacingWidth() {
		return _gridLayout.spacing.x;
	}

	public float GetSpacingHeight() {
		return _gridLayout.spacing.y;
	}

	public float GetWidth(float border) {
		float width = (_scrollRect.transform as RectTransform).rect.width;
		// The border is removed from both sides: 500 wide with a border of 10 gives 480.
		return width - (2 * border);
	}

	public float GetHeight(float border) {
		float height = (_scrollRect.transform as RectTransform).rect.height;
		return height - (2 * border);
	}

	public float GetCellWidth() {
		return _gridLayout.cellSize.x;
	}

	public float GetCellHeight() {
		return _gridLayout.cellSize.y;
	}

	public bool GetIsHorizontalScrolling() {
		return _scrollRect.horizontal;
	}

	public bool GetIsVerticalScrolling() {
		return _scrollRect.vertical;
	}
}
