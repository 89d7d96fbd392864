/*
 * Fills a collectable card with an item's image, name, point cost, grade colors and stat bars.
 * Each stat call is forwarded to a BallCardStatList by a stat hash. Awake sets every stat to zero
 * over its trait range, SetItemData sets grade colors and ranges for a given item, and UpdateStats
 * changes only values and the point text afterwards. Mod items send a single total per stat, while
 * other items send a base value and a total. The stat wrappers do nothing once Destroy has cleared
 * the list reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectablesCard : MonoBehaviour {

    /// <summary>
    /// Colored with the grade's card color; the highlight graphic below gets the grade's highlight
    /// color.
    /// </summary>
    [SerializeField] protected Graphic _gradeBaseGraphic;
    [SerializeField] protected Graphic _gradeHighlightGraphic;
    [SerializeField] protected Image _itemImage;
    [SerializeField] protected Text _itemName;
    [SerializeField] protected Text _pointCount;
    /// <summary>
    /// Receives all stat calls; Destroy sets it to null, after which every forwarding method is a
    /// no-op.
    /// </summary>
    [SerializeField] protected BallCardStatList _statList;

    [SerializeField] GameObject _cardFront;
    [SerializeField] GameObject _cardBack;

    /// <summary>
    /// Starts every stat on the non-mod path at value 0, from 0 up to its trait maximum. Level and
    /// experience use a 0 to 1 range here until SetItemData supplies the real level range. Back
    /// sliders are hidden for six stats but not for experience.
    /// </summary>
    void Awake() {
        InitFullStat(BallCardStatList.BALL_COUNT_STAT_HASH, false, 0, BallTraits.MAX_BALL_COUNT);
        InitFullStat(BallCardStatList.AIM_STAT_HASH, false, 0, BallTraits.MAX_AIM_ASSIST);
        InitFullStat(BallCardStatList.SCORE_MULTIPLIER_STAT_HASH, false, 0, BallTraits.MAX_SCORE_MULTIPLIER);
        InitFullStat(BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH, false, 0, BallTraits.MAX_CURRENCY_MULTIPLIER);
        InitFullStat(BallCardStatList.FREEZE_TIME_STAT_HASH, false, 0, BallTraits.MAX_FREEZE_DURATION);
        InitFullStat(BallCardStatList.LEVEL_STAT_HASH, false, 0, 1);
        InitFullStat(BallCardStatList.EXPERIENCE_STAT_HASH, false, 0, 1);

        _statList.ShowStatBackSlider(BallCardStatList.BALL_COUNT_STAT_HASH, false);
        _statList.ShowStatBackSlider(BallCardStatList.AIM_STAT_HASH, false);
        _statList.ShowStatBackSlider(BallCardStatList.SCORE_MULTIPLIER_STAT_HASH, false);
        _statList.ShowStatBackSlider(BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH, false);
        _statList.ShowStatBackSlider(BallCardStatList.FREEZE_TIME_STAT_HASH, false);
        _statList.ShowStatBackSlider(BallCardStatList.LEVEL_STAT_HASH, false);

        _pointCount.text = "0";
    }

    public void Destroy() {
        _itemImage.sprite = null;
        _statList = null;
    }

    /// <summary>
    /// Maps a grade to its point color. Any value not listed, as well as BRONZE, falls to the
    /// bronze color, so white is never returned.
    /// </summary>
    public static Color GetPointTextColor(CollectableItemData.ITEM_GRADE itemGrade) {
        Color color = Color.white;
        switch (itemGrade) {
            case CollectableItemData.ITEM_GRADE.LEGENDARY:
                color = Globals.LEGENDARY_POINT_COLOR;
                break;
            
            case CollectableItemData.ITEM_GRADE.PLATINUM:
                color = Globals.PLATINUM_POINT_COLOR;
                break;
            
            case CollectableItemData.ITEM_GRADE.GOLD:
                color = Globals.GOLD_POINT_COLOR;
                break;
            
            case CollectableItemData.ITEM_GRADE.SILVER:
                color = Globals.SILVER_POINT_COLOR;
                break;

            default:
            case CollectableItemData.ITEM_GRADE.BRONZE:
                color = Globals.BRONZE_POINT_COLOR;
                break;
        }

        return color;
    }

    /// <summary>
    /// Picks four colors by grade, with the same bronze fallback as GetPointTextColor, and applies
    /// each to its element only if that element is assigned. The point text shows
    /// GetTotalPointCost.
    /// </summary>
    public void SetItemData(string name, Sprite itemImage, CollectableItemData itemData) {
        _itemImage.sprite = itemImage;

        Color backColor, highlightColor, textColor, pointColor;
        switch(itemData.itemGrade) {
            case CollectableItemData.ITEM_GRADE.LEGENDARY:
                backColor = Globals.LEGENDARY_CARD_COLOR;
                highlightColor = Globals.LEGENDARY_HIGHLIGHT_COLOR;
                textColor = Globals.LEGENDARY_TEXT_COLOR;
                pointColor = Globals.LEGENDARY_POINT_COLOR;
                break;
            
            case CollectableItemData.ITEM_GRADE.PLATINUM:
                backColor = Globals.PLATINUM_CARD_COLOR;
                highlightColor = Globals.PLATINUM_HIGHLIGHT_COLOR;
                textColor = Globals.PLATINUM_TEXT_COLOR;
                pointColor = Globals.PLATINUM_POINT_COLOR;
                break;
            
            case CollectableItemData.ITEM_GRADE.GOLD:
                backColor = Globals.GOLD_CARD_COLOR;
                highlightColor = Globals.GOLD_HIGHLIGHT_COLOR;
                textColor = Globals.GOLD_TEXT_COLOR;
                pointColor = Globals.GOLD_POINT_COLOR;
                break;
            
            case CollectableItemData.ITEM_GRADE.SILVER:
                backColor = Globals.SILVER_CARD_COLOR;
                highlightColor = Globals.SILVER_HIGHLIGHT_COLOR;
                textColor = Globals.SILVER_TEXT_COLOR;
                pointColor = Globals.SILVER_POINT_COLOR;
                break;

            default:
            case CollectableItemData.ITEM_GRADE.BRONZE:
                backColor = Globals.BRONZE_CARD_COLOR;
                highlightColor = Globals.BRONZE_HIGHLIGHT_COLOR;
                textColor = Globals.BRONZE_TEXT_COLOR;
                pointColor = Globals.BRONZE_POINT_COLOR;
                break;
        }

        if (_itemName != null) {
            _itemName.text = name;
            _itemName.color = textColor;
        }

        if (_pointCount != null) {
            _pointCount.text = itemData.GetTotalPointCost().ToString();
            _pointCount.color = pointColor;
        }

        if (_gradeBaseGraphic != null) {
            _gradeBaseGraphic.color = backColor;
        }

        if (_gradeHighlightGraphic != null) {
            _gradeHighlightGraphic.color = highlightColor;
        }

        // Mod items pass only the total as the value. Other items pass the base value and the
        // total separately: a ball whose GetBallCount is 2 and whose GetTotalBallCount is 3 sends
        // value 2 and totalValue 3.
        if (itemData is ModItemData) {
            InitFullStat(BallCardStatList.BALL_COUNT_STAT_HASH, true, 0, BallTraits.MAX_BALL_COUNT, itemData.GetTotalBallCount());
            InitFullStat(BallCardStatList.AIM_STAT_HASH, true, 0, BallTraits.MAX_AIM_ASSIST, itemData.GetTotalAssistedAim());
            InitFullStat(BallCardStatList.SCORE_MULTIPLIER_STAT_HASH, true, 0, BallTraits.MAX_SCORE_MULTIPLIER, itemData.GetTotalScoreMultiplier());
            InitFullStat(BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH, true, 0, BallTraits.MAX_CURRENCY_MULTIPLIER, itemData.GetTotalCurrencyMultiplier());
            InitFullStat(BallCardStatList.FREEZE_TIME_STAT_HASH, true, 0, BallTraits.MAX_FREEZE_DURATION, itemData.GetTotalFreezeDuration());
            // Level runs from 0 to the item's maxLevel with sections turned on. Experience is a
            // normalized 0 to 1 progress value.
            InitFullStat(BallCardStatList.LEVEL_STAT_HASH, true, 0, itemData.maxLevel, itemData.itemLevel, 0, null, false, true);
            InitFullStat(BallCardStatList.EXPERIENCE_STAT_HASH, true, 0, 1, itemData.GetNormalizedLevelProgress());
        }
        else {
            InitFullStat(BallCardStatList.BALL_COUNT_STAT_HASH, false, 0, BallTraits.MAX_BALL_COUNT, itemData.GetBallCount(), itemData.GetTotalBallCount());
            InitFullStat(BallCardStatList.AIM_STAT_HASH, false, 0, BallTraits.MAX_AIM_ASSIST, itemData.GetAssistedAim(), itemData.GetTotalAssistedAim());
            InitFullStat(BallCardStatList.SCORE_MULTIPLIER_STAT_HASH, false, 0, BallTraits.MAX_SCORE_MULTIPLIER, itemData.GetScoreMultiplier(), itemData.GetTotalScoreMultiplier());
            InitFullStat(BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH, false, 0, BallTraits.MAX_CURRENCY_MULTIPLIER, itemData.GetCurrencyMultiplier(), itemData.GetTotalCurrencyMultiplier());
            InitFullStat(BallCardStatList.FREEZE_TIME_STAT_HASH, false, 0, BallTraits.MAX_FREEZE_DURATION, itemData.GetFreezeDuration(), itemData.GetTotalFreezeDuration());
            InitFullStat(BallCardStatList.LEVEL_STAT_HASH, false, 0, itemData.maxLevel, itemData.itemLevel, 0, null, false, true);
            InitFullStat(BallCardStatList.EXPERIENCE_STAT_HASH, false, 0, 1, itemData.GetNormalizedLevelProgress());
        }
    }

    /// <summary>
    /// Sends new values with no min or max, so the ranges given by the last InitFullStat call for
    /// each stat are not passed again. The level range from SetItemData therefore stays as it was.
    /// </summary>
    public void UpdateStats(CollectableItemData itemData) {
        _pointCount.text = itemData.GetTotalPointCost().ToString();

        if (itemData is ModItemData) {
            SetFullStat(BallCardStatList.BALL_COUNT_STAT_HASH, true, itemData.GetTotalBallCount());
            SetFullStat(BallCardStatList.AIM_STAT_HASH, true, itemData.GetTotalAssistedAim());
            SetFullStat(BallCardStatList.SCORE_MULTIPLIER_STAT_HASH, true, itemData.GetTotalScoreMultiplier());
            SetFullStat(BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH, true, itemData.GetTotalCurrencyMultiplier());
            SetFullStat(BallCardStatList.FREEZE_TIME_STAT_HASH, true, itemData.GetTotalFreezeDuration());
            SetFullStat(BallCardStatList.LEVEL_STAT_HASH, true, itemData.itemLevel);
            SetFullStat(BallCardStatList.EXPERIENCE_STAT_HASH, true, itemData.GetNormalizedLevelProgress());
        }
        else {
            SetFullStat(BallCardStatList.BALL_COUNT_STAT_HASH, false, itemData.GetBallCount(), itemData.GetTotalBallCount());
            SetFullStat(BallCardStatList.AIM_STAT_HASH, false, itemData.GetAssistedAim(), itemData.GetTotalAssistedAim());
            SetFullStat(BallCardStatList.SCORE_MULTIPLIER_STAT_HASH, false, itemData.GetScoreMultiplier(), itemData.GetTotalScoreMultiplier());
            SetFullStat(BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH, false, itemData.GetCurrencyMultiplier(), itemData.GetTotalCurrencyMultiplier());
            SetFullStat(BallCardStatList.FREEZE_TIME_STAT_HASH, false, itemData.GetFreezeDuration(), itemData.GetTotalFreezeDuration());
            SetFullStat(BallCardStatList.LEVEL_STAT_HASH, false, itemData.itemLevel);
            SetFullStat(BallCardStatList.EXPERIENCE_STAT_HASH, false, itemData.GetNormalizedLevelProgress());
        }
    }

    /// <summary>
    /// The defaults give a 0 to 0 range with value 0. Callers pass min and max explicitly, as Awake
    /// and SetItemData do.
    /// </summary>
    public void InitFullStat(int statID, bool isModItem, float min = 0, float max = 0, float value = 0, float totalValue = 0, string formattedString = null, bool wholeNumbers = false, bool useSections = false) {   
        if (_statList != null) {
            _statList.InitFullStat(statID, isModItem, min, max, value, totalValue, formattedString, wholeNumbers, useSections);
        }
    }

    public void InitStat(int statID, bool isModItem, float min, float max, float value, string formattedString = null, bool wholeNumbers = false, bool useSections = false, bool applyToLabel = false, Color? labelColor = null) {        
        if (_statList != null) {
            _statList.InitStat(statID, isModItem, min, max, value, formattedString, wholeNumbers, applyToLabel, useSections, labelColor);
        }
    }

    /// <summary>
    /// No mod flag is taken or passed for target values, unlike the InitFullStat and InitStat
    /// calls.
    /// </summary>
    public void InitTargetStat(int statID, float min, float max, float value, string formattedString = null, bool wholeNumbers = false, bool applyToLabel = false, Color? labelColor = null) {        
        if (_statList != null) {
            _statList.InitStatTarget(statID, min, max, value, formattedString, wholeNumbers, applyToLabel, labelColor);
        }
    }

    public void SetFullStat(int statID, bool isModItem, float value = 0, float totalValue = 0f, string formattedString = null) {
        if (_statList != null) {
            _statList.SetFullStat(statID, isModItem, value, totalValue, formattedString);
        }
    }

    public void SetStatValue(int statID, bool isModItem, float value, string formattedString = null) {        
        if (_statList != null) {
            _statList.SetStat(statID, isModItem, value, formattedString);
        }
    }

    public void SetTargetStatValue(int statID, float value, string formattedString = null, bool applyToLabel = false, Color? labelColor = null) {        
        if (_statList != null) {
            _statList.SetStatTarget(statID, value, formattedString, applyToLabel, labelColor);
        }
    }

    /// <summary>
    /// Activates exactly one of the two faces, so the front shows when showBack is false.
    /// </summary>
    public void ShowBack(bool showBack) {
        if (_cardFront != null) {
            _cardFront.SetActive(!showBack);
        }

        if (_cardBack != null) {
            _cardBack.SetActive(showBack);
        }
    }

    /// <summary>
    /// Flips each face on its own, so two faces that start in the same state end in the same state.
    /// Use ShowBack to force one face.
    /// </summary>
    public void ShowReverse() {
        if (_cardFront != null) {
            _cardFront.SetActive(!_cardFront.activeSelf);
        }

        if (_cardBack != null) {
            _cardBack.SetActive(!_cardBack.activeSelf);
        }
    }

    public void ShowStat(int statID, bool show) {
        if (_statList != null) {
            _statList.ShowStat(statID, show);
        }
    }
}
