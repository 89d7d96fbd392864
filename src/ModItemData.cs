/*
 * Specializes collectable item data for mods: it picks a random stat to modify, writes a value
 * into the matching base trait, and derives stat values for a given level. Each FromLevel method
 * grows the unleveled value with the level and caps the result at a BallTraits maximum.
 * GetModValuesForLevel gathers these level values for every trait whose base is positive.
 * SetUpgradedTraitsFromLvl stores, for each trait, the gap between the level value and the
 * unleveled value in the upgraded traits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModItemData : CollectableItemData{

	public ModItemData(){
	}//ModItemData()

	/// <summary>
	/// Chooses a stat from bands of one uniform draw: above 0.9 gives freeze time, above 0.7
	/// currency multiplier, above 0.5 aim, above 0.3 score multiplier, above 0.15 ball count, and
	/// anything lower gives level. For example, a draw of 0.42 falls in the score multiplier band.
	/// </summary>
	override public int GetRandomModifyableStat(){
		int stat = BallCardStatList.INVALID_STAT_HASH;
		while(stat == BallCardStatList.INVALID_STAT_HASH){
			// Reseeds Unity's global generator before each draw, using the current tick count plus
			// a random int. Because the generator is global, this also changes the sequence seen
			// by any other code that uses UnityEngine.Random.
			UnityEngine.Random.seed = (int)(DateTime.Now.Ticks + UnityEngine.Random.Range(int.MinValue, int.MaxValue));
			float rnd = UnityEngine.Random.value;
			if(rnd > 0.9f){
				stat = BallCardStatList.FREEZE_TIME_STAT_HASH;	
			}else if(rnd > 0.7f){
				stat = BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH;	
			}else if(rnd > 0.5f){
				stat = BallCardStatList.AIM_STAT_HASH;	
			}else if(rnd > 0.3f){
				stat = BallCardStatList.SCORE_MULTIPLIER_STAT_HASH;	
			}else if(rnd > 0.15f){
				stat = BallCardStatList.BALL_COUNT_STAT_HASH;	
			}else{
				stat = BallCardStatList.LEVEL_STAT_HASH;	
			}
		}

		return stat;
	}//GetRandomModifyableStat()

	/// <summary>
	/// Stat ids other than the six handled here are ignored. Ball count and level values are
	/// truncated toward zero, so 2.9 becomes 2, and a level value is written to maxLevel rather
	/// than to a trait.
	/// </summary>
	override public void SetTraitFromStatID(int statID, float value){
		if(statID == BallCardStatList.BALL_COUNT_STAT_HASH){
			baseTraits.ballCount = (int)value;
		} else if(statID == BallCardStatList.AIM_STAT_HASH){
			baseTraits.assistedAim = value;
		} else if(statID == BallCardStatList.SCORE_MULTIPLIER_STAT_HASH){
			baseTraits.scoreMultiplier = value;
		} else if(statID == BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH){
			baseTraits.currencyMultiplier = value;
		} else if(statID == BallCardStatList.FREEZE_TIME_STAT_HASH){
			baseTraits.freezeDuration = value;
		}else if(statID == BallCardStatList.LEVEL_STAT_HASH){
			maxLevel = (int)value;
		}
	}//SetTraitFromStatID()

	/// <summary>
	/// Includes only traits whose base is positive, keyed by stat hash, and never includes level.
	/// An item with no positive trait therefore yields an empty dictionary.
	/// </summary>
	public Dictionary<int, float> GetModValues(){
		Dictionary<int, float> values = new Dictionary<int, float>();
		
		if(baseTraits.ballCount > 0){
			values.Add(BallCardStatList.BALL_COUNT_STAT_HASH, GetTotalBallCount());
		}
		
		if(baseTraits.assistedAim > 0){
			values.Add(BallCardStatList.AIM_STAT_HASH, GetTotalAssistedAim());
		}
		
		if(baseTraits.scoreMultiplier > 0){
			values.Add(BallCardStatList.SCORE_MULTIPLIER_STAT_HASH, GetTotalScoreMultiplier());
		}
		
		if(baseTraits.currencyMultiplier > 0){
			values.Add(BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH, GetTotalCurrencyMultiplier());
		}

		if(baseTraits.freezeDuration > 0){
			values.Add(BallCardStatList.FREEZE_TIME_STAT_HASH, GetTotalFreezeDuration());
		}
		
		return values;
	}//GetModValues()
	
	public Dictionary<int, float> GetModValuesForLevel(int lvl){
		Dictionary<int, float> values = new Dictionary<int, float>();
		
		if(baseTraits.ballCount > 0){
			values.Add(BallCardStatList.BALL_COUNT_STAT_HASH, GetBallCountFromLevel(lvl));
		}
		
		if(baseTraits.assistedAim > 0){
			values.Add(BallCardStatList.AIM_STAT_HASH, GetAssistedAimFromLevel(lvl));
		}
		
		if(baseTraits.scoreMultiplier > 0){
			values.Add(BallCardStatList.SCORE_MULTIPLIER_STAT_HASH, GetScoreMultFromLevel(lvl));
		}
		
		if(baseTraits.currencyMultiplier > 0){
			values.Add(BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH, GetCurrencyMultFromLevel(lvl));
		}

		if(baseTraits.freezeDuration > 0){
			values.Add(BallCardStatList.FREEZE_TIME_STAT_HASH, GetFreezeDurationFromLevel(lvl));
		}
		
		return values;
	}//GetModValuesForLevel()

	/// <summary>
	/// Each upgraded trait is the level value minus the unleveled value. A base aim of 0.1 at lvl 2
	/// stores 0.2, or less when the cap clips the level value.
	/// </summary>
	public void SetUpgradedTraitsFromLvl(int lvl){
		_upgradedTraits.ballCount = GetBallCountFromLevel(lvl) - GetBallCount();
		_upgradedTraits.assistedAim = GetAssistedAimFromLevel(lvl) - GetAssistedAim();
		_upgradedTraits.scoreMultiplier = GetScoreMultFromLevel(lvl) - GetScoreMultiplier();
		_upgradedTraits.currencyMultiplier = GetCurrencyMultFromLevel(lvl) - GetCurrencyMultiplier();
		_upgradedTraits.freezeDuration = GetFreezeDurationFromLevel(lvl) - GetFreezeDuration();
		_upgradedTraits.ballCount = GetBallCountFromLevel(lvl) - GetBallCount();
	}//SetUpgradedTraitsFromLvl()

	/// <summary>
	/// Adds one ball per level to the base count and caps the sum at MAX_BALL_COUNT. A base of 2 at
	/// lvl 3 gives 5 if the cap allows it, and a base of 0 stays 0.
	/// </summary>
	public int GetBallCountFromLevel(int lvl){
		int baseValue = GetBallCount();
		
		return baseValue > 0 ? Mathf.Min(GetBallCount() + lvl, BallTraits.MAX_BALL_COUNT) : 0;
	}//GetBallCountFromLevel()
	
	/// <summary>
	/// Multiplies the base by (1 + lvl) before applying the cap, so a base of 0.1 at lvl 2 gives
	/// 0.3. The score, currency and freeze methods below use the same rule with their own caps.
	/// </summary>
	public float GetAssistedAimFromLevel(int lvl){
		float baseValue = GetAssistedAim();
		
		return Mathf.Min(baseValue + (baseValue * lvl), BallTraits.MAX_AIM_ASSIST);
	}//GetAssistedAimFromLevel()
	
	public float GetScoreMultFromLevel(int lvl){
		float baseValue = GetScoreMultiplier();
		
		return Mathf.Min(baseValue + (baseValue * lvl), BallTraits.MAX_SCORE_MULTIPLIER);
	}//GetScoreMultFromLevel()
	
	public float GetCurrencyMultFromLevel(int lvl){
		float baseValue = GetCurrencyMultiplier();
		
		return Mathf.Min(baseValue + (baseValue * lvl), BallTraits.MAX_CURRENCY_MULTIPLIER);
	}//GetCurrencyMultFromLevel()

	public float GetFreezeDurationFromLevel(int lvl){
		float baseValue = GetFreezeDuration();
		
		return Mathf.Min(baseValue + (baseValue * lvl), BallTraits.MAX_FREEZE_DURATION);
	}//GetFreezeDurationFromLevel()
	
}//ModItemData
