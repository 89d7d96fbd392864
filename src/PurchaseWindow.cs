/*
 * A purchase dialog panel with optional title, name, details and price labels and a container for
 * the item being shown. Each setter skips a label that is not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseWindow : MonoBehaviour
{
    [SerializeField]
    private RectTransform _itemContainer;

    [SerializeField]
    private Text _lbl_title;
    [SerializeField]
    private Text _lbl_name;
    [SerializeField]
    private Text _lbl_details;
    [SerializeField]
    private Text _lbl_price;

    public RectTransform GetItemContainer()
    {
        // Falls back to the window's own RectTransform when no container is assigned.
        return _itemContainer != null ? _itemContainer : transform as RectTransform;
    }

    public void SetTitle(string text)
    {
        // Labels are optional, so a missing one is skipped instead of throwing.
        if (_lbl_title != null)
        {
            _lbl_title.text = text;
        }
    }

    public void SetName(string text)
    {
        if (_lbl_name != null)
        {
            _lbl_name.text = text;
        }
    }

    public void SetDetails(string text)
    {
        if (_lbl_details != null)
        {
            _lbl_details.text = text;
        }
    }

    public void SetPrice(string text)
    {
        if (_lbl_price != null)
        {
            _lbl_price.text = text;
        }
    }
}
