/*
 * Shows the selected item on a card, or a notification object when nothing is selected. The item
 * is stored so later stat calls can tell whether it is a mod item.
 */
using UnityEngine;

public class SelectedItemWindow : MonoBehaviour {
    [SerializeField] GameObject _notificationText;
    [SerializeField] CollectableSelectableItem _itemCard;

    CollectableItemData _itemData;

    /// <summary>
    /// A null item shows the notification and hides the card. Otherwise the card is shown with the
    /// ball icon path or the mod texture path, formatted with the item's resourceID.
    /// </summary>
    public void SetItemData(CollectableItemData itemData) {
        _itemData = itemData;
        
        if (_itemData == null) {
            if (_notificationText != null) {
                _notificationText.SetActive(true);
            }

            _itemCard.gameObject.SetActive(false);
        }
        else {
            if (_notificationText != null) {
                _notificationText.SetActive(false);
            }
            _itemCard.gameObject.SetActive(true);
            string texturePath = _itemData is BallItemData ? 
                                 string.Format(Globals.BALL_ICON_TEXTURE_PATH, _itemData.resourceID) : 
                                 string.Format(Globals.MOD_TEXTURE_PATH, _itemData.resourceID);
            _itemCard.SetItemData(_itemData, false, false, texturePath, string.Empty);
        }
    }

    /// <summary>
    /// The mod flag comes from the stored item; with no item stored, the "is" test yields false.
    /// </summary>
    public void SetFullStat(int statID, float value, float targetValue, string formattedString = null) {
        if (_itemCard != null) {
            _itemCard.SetFullStat(statID, _itemData is ModItemData, value, targetValue, formattedString);
        }
    }

    /// <summary>
    /// Unlike SetFullStat, this passes no mod flag and sends the target value straight to the card.
    /// </summary>
    public void SetStatTargetValue(int statID, float value, string formattedString = null, bool applyToLabel = false, Color? labelColor = null) {
        if (_itemCard != null) {
            _itemCard.SetStatTarget(statID, value, formattedString, applyToLabel, labelColor);
        }
    }

    /// <summary>
    /// Asks the card to refresh from its own data; no new item is passed.
    /// </summary>
    public void UpdateItemData() {
        _itemCard.UpdateData();
    }

    public void ShowExperience(bool show) {
        _itemCard.ShowExperience(show);
    }

    public void ShowStat(int statID, bool show) {
        _itemCard.ShowStat(statID, show);
    }
}
