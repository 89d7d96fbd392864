/*
 * Contract for an item in a scrollable selection list: it carries an ID, a state and resource
 * paths, reports selection through onSelectEvent, and is filled by SetItemData.
 */
using System;
using AlvaRa;
using UnityEngine;
using UnityEngine.UI;

public interface ISelectableItemComponent
{
    string itemID { get; set; }
    string name { get; set; }
    bool isDefault { get; set; }
    bool isSelectable { get; set; }
    ItemState itemState { get; set; }
    GameObject loadedGameObject { get; set; }
    RectTransform transform { get; }
    Vector2 size { get; set; }
    ToggleGroup toggleGroup { set; }
    ScrollableItemSelectionModel selectionModel { get; set; }
    Action<ISelectableItemComponent> onSelectEvent { get; set; }
    string objectResourcePath { get; set; }
    UnityEngine.Object resourcePrefab { get; set; }

    void Destroy();
    void OnSelect(bool selected);
    void SelectItem();
    void UnselectItem();
    void SetItemData(object valueObject, bool defaultSelection, bool selectable, string spritePath, string prefabPath = "");
    /// <summary>
    /// worldPosStays defaults to false; with Transform.SetParent, false keeps local position,
    /// rotation and scale under the new parent.
    /// </summary>
    void SetParent(Transform parent, bool worldPosStays = false);
}
