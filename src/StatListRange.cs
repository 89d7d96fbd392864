/*
 * Holds the min, max and default range for each item stat and looks the ranges up by stat hash.
 * Init must run first, because it clears a map from stat hash to range field and refills it. Every
 * getter goes through that map and returns 0 for a hash the map does not hold, which is every hash
 * before Init has run. After Destroy the map is null, so neither Init nor any getter may be called
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatListRange{
	public IntRange				ballCountRange = new IntRange();
	public FloatRange			aimAssistRange = new FloatRange();
	public FloatRange			scoreMultiplierRange = new FloatRange();
	public FloatRange			currencyMultiplierRange = new FloatRange();
	public FloatRange			freezeDurationRange = new FloatRange();
	public FloatRange			itemScaleRange = new FloatRange();
	public FloatRange			itemWeightRange = new FloatRange();
	public IntRange				itemLevelRange = new IntRange();

	private Dictionary<int, NumRange> _statRangeMap = new Dictionary<int, NumRange>();

	public StatListRange(){
	}//StatListRange()

	/// <summary>
	/// Clearing first lets Init run more than once without Add throwing on a key that is already
	/// present.
	/// </summary>
	public void Init(){
		_statRangeMap.Clear();

		_statRangeMap.Add(BallCardStatList.BALL_COUNT_STAT_HASH, ballCountRange);
		_statRangeMap.Add(BallCardStatList.AIM_STAT_HASH, aimAssistRange);
		_statRangeMap.Add(BallCardStatList.SCORE_MULTIPLIER_STAT_HASH, scoreMultiplierRange);
		_statRangeMap.Add(BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH, currencyMultiplierRange);
		_statRangeMap.Add(BallCardStatList.FREEZE_TIME_STAT_HASH, freezeDurationRange);
		_statRangeMap.Add(BallCardStatList.ITEM_SCALE_STAT_HASH, itemScaleRange);
		_statRangeMap.Add(BallCardStatList.ITEM_WEIGHT_STAT_HASH, itemWeightRange);
		_statRangeMap.Add(BallCardStatList.LEVEL_STAT_HASH, itemLevelRange);
	}//Init()

	public void Destroy(){
		if(_statRangeMap != null){
			_statRangeMap.Clear();
			_statRangeMap = null;
		}
	}//Destroy()
	
	public float GetRandom(int statID){
		if (_statRangeMap.ContainsKey(statID)){
			return _statRangeMap[statID].GetRandom();
		}else{
			return 0;
		}
	}//GetRandom()
	
	/// <summary>
	/// Converts a 0-to-1 value into the stat's range through the range's GetValue. The zero-based
	/// and normalized variants below delegate to the range in the same way, and each returns 0 for
	/// an unknown id.
	/// </summary>
	public float GetStat(int statID, float normalizedvalue){
		if(_statRangeMap.ContainsKey(statID)){
			return _statRangeMap[statID].GetValue(normalizedvalue);
		}else{
			return 0;
		}
	}//GetStat()

	public float GetZeroBasedStat(int statID, float normalizedValue){
		if(_statRangeMap.ContainsKey(statID)){
			return _statRangeMap[statID].GetZeroBasedValue(normalizedValue);
		}else{
			return 0;
		}
	}//GetZeroBasedStat()

	public float GetNormalizedStat(int statID, float val){
		if(_statRangeMap.ContainsKey(statID)){
			return _statRangeMap[statID].GetNormalizedValue(val);
		}else{
			return 0;
		}
	}//GetNormalizedStat()

	public float GetZeroBasedNormalizedStat(int statID, float val){
		if(_statRangeMap.ContainsKey(statID)){
			return _statRangeMap[statID].GetZeroBasedNormalizedValue(val);
		}else{
			return 0;
		}
	}//GetZeroBasedNormalizedStat()
	
	public float GetMinStat(int statID){
		if(_statRangeMap.ContainsKey(statID)){
			return _statRangeMap[statID].min;
		}else{
			return 0;
		}
	}//GetMinStat()
	
	public float GetMaxStat(int statID){
		if(_statRangeMap.ContainsKey(statID)){
			return _statRangeMap[statID].max;
		}else{
			return 0;
		}
	}//GetMaxStat()

	public float GetDefaultStat(int statID){
		if(_statRangeMap.ContainsKey(statID)){
			return _statRangeMap[statID].defaultValue;
		}else{
			return 0;
		}
	}//GetDefaultStat()

}//StatListRange
