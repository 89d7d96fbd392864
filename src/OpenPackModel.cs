using UnityEngine;
using System;

public class OpenPackModel : ScreenBaseModel
{
    static private OpenPackModel _instance;
    static public new OpenPackModel instance { get { return _instance; } }

    private static string OPEN_PACK_ANIM = "PackOpen_anim";

    [SerializeField]
    private Animation _animationContainer;
    [SerializeField]
    private RectTransform _packContainer;
    [SerializeField]
    private RectTransform _cardContainer;
    [SerializeField]
    private GameObject _continueButton;
    [SerializeField]
    private CardPack _packPrefab;
    [SerializeField]
    private CollectableSelectableItem _cardPrefab;

    private CardPack _packObject;
    private CardPackData _packData;
    private Action _onCardCollectedEvent;
    private int _numCards;
    private int _cardsCollected;

    protected override void Awake()
    {
        _instance = this;
    }

    public bool SetPackData(CardPackData packData, CollectableItemData[] cards)
    {
        if (cards == null || cards.Length == 0)
        {
            return false;
        }

        overrideBackButton = true;
        _packContainer.anchoredPosition = Vector3.zero;
        _numCards = cards.Length;
        _cardsCollected = 0;

        _animationContainer.Stop();
        _animationContainer.Rewind();

        // make a new pack skin if one doesn't exist already
        if (_packObject == null)
        {
            _packObject = Instantiate(_packPrefab);
            (_packObject.transform as RectTransform).FitToParent(_packContainer);
        }
        else // if it does the set the image to null to re-render the changes to the pack
        {
            _packObject.SetItemImage(null);
        }

        // grab the data and its specified color for background
        _packData = packData;
        _packObject.SetPackColor(_packData.packColor);
        _continueButton.SetActive(false);

        // Create the cards
        for (int i = 0, max = cards.Length; i < max; i++)
        {
            // get sprite path by item type
            string spritePath = string.Format((cards[i] is BallItemData ?
                Globals.BALL_ICON_TEXTURE_PATH : Globals.MOD_TEXTURE_PATH),
                cards[i].resourceID);

            // make the new object
            CollectableSelectableItem card = Instantiate(_cardPrefab);
            card.SetItemData(cards[i], false, false, spritePath, string.Empty);
            card.ShowCard(CollectableSelectableItem.CARD_TYPE.LARGE);
            card.ShowBack(true); // only show the back
            card.AddRuntimeButton();
            card.onCollectedEvent += CardCollected;

            (card.transform as RectTransform).FitToParent(_cardContainer);
        }

        return true;
    }

    private void CardCollected(CollectableSelectableItem sender)
    {
        sender.onCollectedEvent -= CardCollected;
        _cardsCollected++;

        // activate the continue button if they've collected all the cards
        if(_cardsCollected >= _numCards)
        {
            _continueButton.SetActive(true);
        }
    }

    public void OpenPack()
    {
        if(!_animationContainer.IsPlaying(OPEN_PACK_ANIM))
        {
            _animationContainer[OPEN_PACK_ANIM].speed = 2.0f;
            _animationContainer.Play(OPEN_PACK_ANIM);
        }
    }

    /// <summary>
    /// Plays at the end of the animation
    /// </summary>
    public void PackOpened()
    {
        if(_packObject != null)
        {
            Destroy(_packObject.gameObject);
            _packObject = null;
        }
    }

    public void Continue()
    {
        overrideBackButton = false;
        PreviousScreen();
    }
}
