/*
 * Shows a BallCardStatList for an item, or a notification object when no item is given. Every
 * other method forwards to the list with the same arguments and does nothing when the list is
 * unassigned, so this window holds no state of its own.
 */
using UnityEngine;

public class ItemStatWindow : MonoBehaviour {
    [SerializeField] BallCardStatList _itemStatData;
    [SerializeField] GameObject _textNotification;

    public void Init() {
        if (_itemStatData != null) {
            _itemStatData.Init();
        }
    }

    /// <summary>
    /// A null item hides the stat list and shows the notification. Any other item does the reverse
    /// and passes the item to the list. Each object is touched only if it is assigned.
    /// </summary>
    public void SetItemData(CollectableItemData itemData) {
        if (itemData == null) {
            if (_itemStatData != null) {
                _itemStatData.gameObject.SetActive(false);
            }
            
            if (_textNotification != null) {
                _textNotification.SetActive(true);
            }
        }
        else {
            if (_itemStatData != null) {
                _itemStatData.gameObject.SetActive(true);
                _itemStatData.SetItemData(itemData);
            }
            
            if (_textNotification != null) {
                _textNotification.SetActive(false);
            }
        }
    }

    public void SetStat(int statID, bool isModItem, float value) {
        if (_itemStatData != null) {
            _itemStatData.SetStat(statID, isModItem, value);
        }
    }

    /// <summary>
    /// Passes 0 for both min and max and no formatted string, so only the value and the label
    /// settings are set.
    /// </summary>
    public void InitStatTargetValue(int statID, float value, bool applyToLabel = false, Color? labelColor = null) {
        InitStatTargetValue(statID, 0, 0, value, null, applyToLabel, labelColor);
    }

    /// <summary>
    /// wholeNumbers is always passed as false to InitStatTarget.
    /// </summary>
    public void InitStatTargetValue(int statID, float min, float max, float value, string formattedString = null, bool applyToLabel = false, Color? labelColor = null) {
        if (_itemStatData != null) {
            _itemStatData.InitStatTarget(statID, min, max, value, formattedString, false, applyToLabel, labelColor);
        }
    }

    public void SetStatTargetValue(int statID, float value, string formattedString = null, bool applyToLabel = false, Color? labelColor = null) {
        if (_itemStatData != null) {
            _itemStatData.SetStatTarget(statID, value, formattedString, applyToLabel, labelColor);
        }
    }

    public void ShowStatFrontSlider(int statID, bool show) {
        if (_itemStatData != null) {
            _itemStatData.ShowStatFrontSlider(statID, show);
        }
    }

    public void ShowStatBackSlider(int statID, bool show) {
        if (_itemStatData != null) {
            _itemStatData.ShowStatBackSlider(statID, show);
        }
    }

    /// <summary>
    /// Affects every stat in the list at once, unlike ShowStatFrontSlider, which takes a single
    /// statID.
    /// </summary>
    public void ShowStatFrontSliders(bool show) {
        if (_itemStatData != null) {
            _itemStatData.ShowStatFrontSliders(show);
        }
    }

    public void ShowStatBackSliders(bool show) {
        if (_itemStatData != null) {
            _itemStatData.ShowStatBackSliders(show);
        }
    }

    public void ShowStat(int statID, bool show) {
        if (_itemStatData != null) {
            _itemStatData.ShowStat(statID, show);
        }
    }
}
