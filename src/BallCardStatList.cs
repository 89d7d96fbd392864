/*
 * Drives a card's stat panel. Awake registers each serialized BallCardStat row under an integer
 * key taken from the static *_STAT_HASH fields. Every public method looks up a row by that key and
 * forwards the call to it, silently ignoring keys that have no row. Init resets the rows to empty
 * bars with fixed maxima. SetItemData fills them from a CollectableItemData in one of three ways:
 * zeros for null, bonus-only rows for a ModItemData, and base-plus-total rows for any other item.
 * The static helpers build the label strings.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class BallCardStatList : MonoBehaviour {

	/* member vars */
	[SerializeField]
	private BallCardStat _ballCountStat;
	[SerializeField]
	private BallCardStat _aimStat;
	[SerializeField]
	private BallCardStat _scoreMultiplierStat;
	[SerializeField]
	private BallCardStat _currencyMultiplierStat;
	[SerializeField]
	private BallCardStat _freezeTimeStat;
	[SerializeField]
	private BallCardStat _levelStat;
	[SerializeField]
	private BallCardStat _experienceStat;
	[SerializeField]
	private BallCardStat _pointCostStat;

	/// <summary>
	/// Filled only in Awake and emptied in OnDestroy. Calls made before Awake has run find no keys
	/// and do nothing; calls made after OnDestroy reach a null dictionary.
	/// </summary>
	private Dictionary<int,BallCardStat> _statMapping = new Dictionary<int, BallCardStat>();

	/* 
	 * Static vars
	 * 
	 * 
	*/
	public static int BALL_COUNT_STAT_HASH = "BALL_COUNT_STAT".GetHashCode();
	public static int AIM_STAT_HASH = "AIM_STAT".GetHashCode();
	public static int SCORE_MULTIPLIER_STAT_HASH = "SCORE_MULTIPLIER_STAT".GetHashCode();
	public static int CURRENCY_MULTIPLIER_STAT_HASH = "CURRENCY_MULTIPLIER_STAT".GetHashCode();
	public static int FREEZE_TIME_STAT_HASH = "FREEZE_TIME_STAT".GetHashCode();
	/// <summary>
	/// No serialized row is registered under the item scale or item weight keys, so calls using
	/// either fall through the ContainsKey checks.
	/// </summary>
	public static int ITEM_SCALE_STAT_HASH = "ITEM_SCALE_STAT".GetHashCode();
	public static int ITEM_WEIGHT_STAT_HASH = "ITEM_WEIGHT_STAT".GetHashCode();
	public static int LEVEL_STAT_HASH = "LEVEL_STAT".GetHashCode();
	public static int EXPERIENCE_STAT_HASH = "EXPERIENCE_STAT".GetHashCode();
	public static int POINT_COST_STAT_HASH = "POINT_COST_STAT".GetHashCode();

	public static int INVALID_STAT_HASH = "INVALID_STAT".GetHashCode();

	/* Methods and functions */
	void Awake () {
		// Only rows assigned in the inspector are registered. Dictionary.Add throws on a repeated
		// key, so every hash added here must differ from the others.
		if (_ballCountStat != null) {
			_statMapping.Add (BALL_COUNT_STAT_HASH, _ballCountStat);
		}
		if (_aimStat != null) {
			_statMapping.Add (AIM_STAT_HASH, _aimStat);
		}
		if (_scoreMultiplierStat != null) {
			_statMapping.Add (SCORE_MULTIPLIER_STAT_HASH, _scoreMultiplierStat);
		}
		if (_currencyMultiplierStat != null) {
			_statMapping.Add (CURRENCY_MULTIPLIER_STAT_HASH, _currencyMultiplierStat);
		}
		if (_freezeTimeStat != null) {
			_statMapping.Add (FREEZE_TIME_STAT_HASH, _freezeTimeStat);
		}
		if (_levelStat != null) {
			_statMapping.Add (LEVEL_STAT_HASH, _levelStat);
		}
		if (_experienceStat != null) {
			_statMapping.Add (EXPERIENCE_STAT_HASH, _experienceStat);
		}
		if (_pointCostStat != null) {
			_statMapping.Add (POINT_COST_STAT_HASH, _pointCostStat);
		}
	}
	
	/// <summary>
	/// Every row gets value 0 and a target of 0, because totalVal defaults to 0 and InitFullStat
	/// takes its else branch. All rows stay visible because isModItem is false. Level and
	/// experience use a maximum of 1, and point cost keeps the default maximum of 0.
	/// </summary>
	public void Init () {
		InitFullStat (BALL_COUNT_STAT_HASH, false, 0, BallTraits.MAX_BALL_COUNT);
		InitFullStat (AIM_STAT_HASH, false, 0, BallTraits.MAX_AIM_ASSIST);
		InitFullStat (SCORE_MULTIPLIER_STAT_HASH, false, 0, BallTraits.MAX_SCORE_MULTIPLIER);
		InitFullStat (CURRENCY_MULTIPLIER_STAT_HASH, false, 0, BallTraits.MAX_CURRENCY_MULTIPLIER);
		InitFullStat (FREEZE_TIME_STAT_HASH, false, 0, BallTraits.MAX_FREEZE_DURATION);
		InitFullStat (LEVEL_STAT_HASH, false, 0, 1f);
		InitFullStat (EXPERIENCE_STAT_HASH, false, 0, 1.0f, 0, 0, null, false, false);
		InitFullStat (POINT_COST_STAT_HASH, false);
	}

	/// <summary>
	/// Once the dictionary is null, none of the key-based methods may be called.
	/// </summary>
	void OnDestroy() {
		if (_statMapping != null) {
			_statMapping.Clear ();
			_statMapping = null;
		}
	}

	public void SetItemData (CollectableItemData itemData) {
		// A null item zeroes every row but leaves each one visible; the level row is
		// re-initialised with range 0 to 0.
		if (itemData == null) {
			SetFullStat (BALL_COUNT_STAT_HASH, false, 0, 0);
			SetFullStat (AIM_STAT_HASH, false, 0, 0);
			SetFullStat (SCORE_MULTIPLIER_STAT_HASH, false, 0, 0);
			SetFullStat (CURRENCY_MULTIPLIER_STAT_HASH, false, 0, 0);
			SetFullStat (FREEZE_TIME_STAT_HASH, false, 0, 0);
			InitFullStat (LEVEL_STAT_HASH, false);
			SetFullStat (EXPERIENCE_STAT_HASH, false, 0, 0);
			SetFullStat (POINT_COST_STAT_HASH, false, 0, 0);
		
		} else if (itemData is ModItemData) {
			// Mod items show only their bonuses: isModItem hides any row whose value is 0 or less,
			// targets stay at 0, and labels carry a plus sign. For example, a total aim of 0.25
			// reads "+25%".
			SetFullStat (BALL_COUNT_STAT_HASH, true, itemData.GetTotalBallCount ());
			SetFullStat (AIM_STAT_HASH, true, itemData.GetTotalAssistedAim (), 0, ModPercentString (itemData.GetTotalAssistedAim ()));
			SetFullStat (SCORE_MULTIPLIER_STAT_HASH, true, itemData.GetTotalScoreMultiplier (), 0f, ModPercentString (itemData.GetTotalScoreMultiplier ()));
			SetFullStat (CURRENCY_MULTIPLIER_STAT_HASH, true, itemData.GetTotalCurrencyMultiplier (), 0f, ModPercentString (itemData.GetTotalCurrencyMultiplier ()));
			SetFullStat (FREEZE_TIME_STAT_HASH, true, itemData.GetTotalFreezeDuration (), 0f, ModDurationString (itemData.GetTotalFreezeDuration ()));
			// The level row is re-initialised so its maximum follows maxLevel; level 3 of 10 gives
			// the label "3 / 10" with sections drawn.
			InitFullStat (LEVEL_STAT_HASH, true, 0f, itemData.maxLevel, itemData.itemLevel, 0, LevelString (itemData.itemLevel, itemData.maxLevel), false, true);
			SetFullStat (EXPERIENCE_STAT_HASH, true, itemData.GetNormalizedLevelProgress (), 0f);		
			SetFullStat (POINT_COST_STAT_HASH, true, itemData.GetTotalPointCost (), 0f);
				
		} else {
			// Ordinary items pass the base value and the total. When the total is larger, as with
			// a score multiplier of 0.5 raised to 0.75, the target bar goes to 0.75 with a yellow
			// "75%" label. Otherwise the target is set to the total with no label.
			SetFullStat (BALL_COUNT_STAT_HASH, false, itemData.GetBallCount (), itemData.GetTotalBallCount ());
			SetFullStat (AIM_STAT_HASH, false, itemData.GetAssistedAim (), itemData.GetTotalAssistedAim (), BallPercentString (itemData.GetTotalAssistedAim ()));
			SetFullStat (SCORE_MULTIPLIER_STAT_HASH, false, itemData.GetScoreMultiplier (), itemData.GetTotalScoreMultiplier (), BallPercentString (itemData.GetTotalScoreMultiplier ()));
			SetFullStat (CURRENCY_MULTIPLIER_STAT_HASH, false, itemData.GetCurrencyMultiplier (), itemData.GetTotalCurrencyMultiplier (), BallPercentString (itemData.GetTotalCurrencyMultiplier ()));
			SetFullStat (FREEZE_TIME_STAT_HASH, false, itemData.GetFreezeDuration (), itemData.GetTotalFreezeDuration (), BallDurationString (itemData.GetTotalFreezeDuration ()));
			InitFullStat (LEVEL_STAT_HASH, false, 0, itemData.maxLevel, itemData.itemLevel, 0, LevelString (itemData.itemLevel, itemData.maxLevel), false, true);
			SetFullStat (EXPERIENCE_STAT_HASH, false, itemData.GetNormalizedLevelProgress (), 0f);
			SetFullStat (POINT_COST_STAT_HASH, false, itemData.GetTotalPointCost (), 0f);
		}
	}
	
	/// <summary>
	/// The main bar always gets the formatted label in white. A target above the value gets the
	/// same text in yellow; otherwise the target bar sits on the value itself. The wholeNumber flag
	/// reaches only the main bar.
	/// </summary>
	public void InitFullStat (int statID, bool isModItem, float min = 0, float max = 0, float val = 0, float totalVal = 0f, string formattedString = null, bool wholeNumber = false, bool useSections = false) {
		InitStat (statID, isModItem, min, max, val, formattedString, wholeNumber, useSections, true, Color.white);
		
		if (totalVal > val) {
			InitStatTarget (statID, min, max, totalVal, formattedString, false, true, Color.yellow);
			
		} else {
			InitStatTarget (statID, min, max, val);
		}
	}
	
	public void InitStat (int statID, bool isModItem, float min, float max, float value, string formattedString = null, bool wholeNumbers = false, bool useSections = false, bool applyToLabel = false, Color? labelColor = null) {
		if(_statMapping.ContainsKey(statID)){
			_statMapping[statID].InitStat (min, max, value, formattedString, wholeNumbers, useSections, applyToLabel, labelColor);
			// Mod items hide rows whose value is 0 or below; rows for other items stay shown.
			ShowStat (_statMapping[statID], !isModItem || (isModItem && value > 0));
		}
	}
	
	public void InitStatTarget (int statID, float min, float max, float value, string formattedString = null, bool wholeNumbers = false, bool applyToLabel = false, Color? labelColor = null) {
		if(_statMapping.ContainsKey(statID)){
			_statMapping[statID].InitStatTarget (min, max, value, formattedString, wholeNumbers, applyToLabel, labelColor);
		}
	}
	
	/// <summary>
	/// Unlike InitFullStat, the else branch moves the target to totalVal rather than val, so a
	/// totalVal left at 0 puts the target bar at 0 whatever the value.
	/// </summary>
	public void SetFullStat (int statID, bool isModItem, float val = 0, float totalVal = 0f, string formattedString = null) {
		SetStat (statID, isModItem, val, formattedString, true, Color.white);
		
		if (totalVal > val) {
			SetStatTarget (statID, totalVal, formattedString, true, Color.yellow);
			
		} else {
			SetStatTarget (statID, totalVal);
		}
	}
	
	public void SetStat (int statID, bool isModItem, float value, string formattedString = null, bool applyToLabel = false, Color? labelColor = null) {
		if(_statMapping.ContainsKey(statID)){
			_statMapping[statID].SetStatValue (value, formattedString, applyToLabel, color: labelColor);
			ShowStat (_statMapping[statID], !isModItem || (isModItem && value > 0));
		}
	}
	
	public void SetStatTarget (int statID, float value, string formattedString = null, bool applyToLabel = false, Color? labelColor = null) {
		if(_statMapping.ContainsKey(statID)){
			_statMapping[statID].SetStatTargetValue (value, formattedString, applyToLabel, labelColor);
		}
	}
	
	/// <summary>
	/// These bulk toggles reach only rows registered in Awake.
	/// </summary>
	public void ShowStatFrontSliders (bool show) {
		foreach (BallCardStat stat in _statMapping.Values) {
			stat.ShowStatFrontSlider (show);
		}
	}
	
	public void ShowStatFrontSlider(int statID, bool show){
		if(_statMapping.ContainsKey(statID)){
			_statMapping[statID].ShowStatFrontSlider (show);
		}
	}
	
	public void ShowStatBackSliders (bool show) {
		foreach (BallCardStat stat in _statMapping.Values) {
			stat.ShowStatBackSlider (show);
		}
	}
	
	public void ShowStatBackSlider(int statID, bool show){
		if(_statMapping.ContainsKey(statID)){
			_statMapping[statID].ShowStatBackSlider (show);
		}
	}
	
	public void ShowStat (int statID, bool show) {
		if (_statMapping.ContainsKey (statID)) {
			ShowStat (_statMapping [statID], show);
		}
	}
	
	/// <summary>
	/// Deactivating the row's GameObject hides the whole row, label included.
	/// </summary>
	public void ShowStat (BallCardStat stat, bool show) {
		if (stat != null) {
			stat.gameObject.SetActive (show);
		}
	}
	
	public void ShowExperience (bool show) {
		ShowStat (EXPERIENCE_STAT_HASH, show);
	}
	
	/// <summary>
	/// Prints a fraction as an unrounded percentage, so 0.25 gives "25%". string.Format uses the
	/// current culture for decimal marks.
	/// </summary>
	public static string BallPercentString (float val) {
		return string.Format ("{0}%", val * 100);
	}
	
	/// <summary>
	/// Adds a leading plus, so 0.5 gives "+50%".
	/// </summary>
	public static string ModPercentString (float val) {
		return string.Format ("+{0}%", val * 100);
	}
	
	/// <summary>
	/// Rounds to two decimals with Math.Round's default round-half-to-even, so 1.125 gives "1.12
	/// s".
	/// </summary>
	public static string BallDurationString (float val) {
		return string.Format ("{0} s", System.Math.Round (val, 2));
	}
	
	public static string ModDurationString (float val) {
		return string.Format ("+{0} s", System.Math.Round (val, 2));
	}

	public static string LevelString (float val, float max) {
		return string.Format ("{0} / {1}", val, max);
	}
}
