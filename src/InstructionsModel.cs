/*
 * Instructions screen that waits until MainModel reports initialization, shows the default ball
 * from ItemManager on a single card, and then runs the base screen start.
 */
using UnityEngine;
using System.Collections;

public class InstructionsModel : ScreenBaseModel
{
    private static InstructionsModel _instance;
    public static InstructionsModel instance { get { return _instance; } }

    [SerializeField]
    private CollectableSelectableItem _cardItem;

    protected override void Awake()
    {
        _instance = this;
    } // End of function Awake

    protected override IEnumerator Start()
    {
        // Polls once per frame, because the default ball is read from ItemManager right after this
        // loop.
        while (!MainModel.IS_INITIALIZED)
            yield return null;

        // The card is filled before base.Start runs.
        SetStatData(ItemManager.instance.GetDefaultBall());

        yield return StartCoroutine(base.Start());
    } // End of function Start

    private void SetStatData(CollectableItemData itemData)
    {
        // The icon path comes from formatting Globals.BALL_ICON_TEXTURE_PATH with the item's
        // resourceID, the same pattern that InventoryModel uses for ball cards.
        _cardItem.SetItemData(
            itemData,
            false,
            false,
            string.Format(Globals.BALL_ICON_TEXTURE_PATH, itemData.resourceID),
            string.Empty
            );
    } // End of function SetStatData
} // End of class InstructionsModel
