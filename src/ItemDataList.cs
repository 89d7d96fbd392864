/*
 * Groups the item catalogs: generation data, cabinets, premium items and card packs, plus a video
 * reward amount. Destroy tears these down, and after it runs the properties return null.
 */
using System.Collections.Generic;

public class ItemDataList
{
    private ItemGenerationData _itemGenerationData = new ItemGenerationData();
    private List<CabinetItemData> _cabinetItemDataList = new List<CabinetItemData>();
    private List<PremiumItemData> _premiumItemDataList = new List<PremiumItemData>();
    private List<CardPackData> _cardPackItemList = new List<CardPackData>();

    public int videoRewardAmount{ get; set;}

    public ItemGenerationData itemGenerationData
    {
        get { return _itemGenerationData; }
        set {  _itemGenerationData = value; }
    }

    public List<CabinetItemData> cabinetItemDataList
    {
        get{ return _cabinetItemDataList; }
        set { _cabinetItemDataList = value; }
    }

    public List<PremiumItemData> premiumItemDataList
    {
        get { return _premiumItemDataList; }
        set { _premiumItemDataList = value; }
    }

    public List<CardPackData> cardPackItemList
    {
        get { return _cardPackItemList; }
        set { _cardPackItemList = value; }
    }

    public void Destroy()
    {
        // Destroy is called on the generation data before the reference is dropped. A second call
        // finds nulls and does nothing.
        if (itemGenerationData != null)
        {
            itemGenerationData.Destroy();
            itemGenerationData = null;
        }

        if(_cabinetItemDataList != null)
        {
            // Each list is cleared before being dropped, so it is also emptied for any other code
            // still holding a reference to it.
            _cabinetItemDataList.Clear();
            _cabinetItemDataList = null;
        }
        if(_premiumItemDataList != null)
        {
            _premiumItemDataList.Clear();
            _premiumItemDataList = null;
        }
        if(_cardPackItemList != null)
        {
            _cardPackItemList.Clear();
            _cardPackItemList = null;
        }
    }
}
