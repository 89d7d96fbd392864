/*
 * Builds ball and mod items, either rolled fresh at a grade or rebuilt from saved inventory
 * records, and prices them in points. Init must run first: it publishes the object through the
 * static instance accessor and fills two grade-keyed maps of stat ranges that most generators,
 * pricing and stat lookups read. Rebuilding maps each saved normalized value through the grade's
 * range, while rolling starts from grade defaults and then rerolls a number of distinct stats. The
 * resource lists supply the id, resource and string ids, and GenerateUniqueID gives each new item
 * an id. Destroy clears and nulls the maps and lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemGenerationData
{
	//-- Ball Data
	public int bronzeBallPoints = 5;

	public int silverBallPoints = 7;

	public int goldBallPoints = 9;

	public int platinumBallPoints = 11;

	/// <summary>
	/// Chance that GenerateRandomItem yields a ball rather than a mod; Random.value lies in [0,1],
	/// so 0.8 gives roughly four balls in five.
	/// </summary>
	public float normalizedBallPercentage = 0.8f;

	public float defaultBallMass = 0.6236900091171265f;

	public float defaultBallScale = 1f;

	/// <summary>
	/// Assigned directly as a default ball's base traits, whereas the tester reward ball's traits
	/// go through BallTraits.CopyFrom.
	/// </summary>
	public BallTraits defaultBallTraits = new BallTraits();

	/// <summary>
	/// Index into ballItemResourceList for the default ball; a value past the end is clamped to the
	/// last entry.
	/// </summary>
	public int defaultBallResourceIndex;

	/// <summary>
	/// Traits and resource entry of the one legendary ball the code can rebuild; its
	/// resourceData.id is the item id that routes inventory records to GenerateTesterRewardBall.
	/// </summary>
	public LegendaryBallData testerRewardBall = new LegendaryBallData();

	/// <summary>
	/// Per-grade ball ranges; Init calls Init on each and registers it in _ballStatListMap under
	/// its grade.
	/// </summary>
	public StatListRange bronzeBallStatRanges = new StatListRange();

	public StatListRange silverBallStatRanges = new StatListRange();

	public StatListRange goldBallStatRanges = new StatListRange();

	public StatListRange platinumBallStatRanges = new StatListRange();

	/// <summary>
	/// Must hold at least one entry for random and default ball generation, which index into it;
	/// inventory records are matched against it by id.
	/// </summary>
	public List<ItemDataBase> ballItemResourceList = new List<ItemDataBase>();

	/// <summary>
	/// Cost a mod pays for each of these stats that is above its grade default; GetBallStatPoints
	/// instead adds aimAssistPointCost minus these for balls.
	/// </summary>
	public int ballCountPointCost = 2;

	public int aimAssistPointCost = 4;

	public int scoreMultPointCost = 2;

	public int currencyMultPointCost = 3;

	public int timePointCost = 4;

	//-- Mod Data
	public int bronzePointCost = 1;

	public int silverPointCost = 2;

	public int goldPointCost = 3;

	public int platinumPointCost = 4;

	public int legendaryPointCost = 5;

	public BallTraits defaultModTraits = new BallTraits();

	public StatListRange bronzeModStatRanges = new StatListRange();

	public StatListRange silverModStatRanges = new StatListRange();

	public StatListRange goldModStatRanges = new StatListRange();

	public StatListRange platinumModStatRanges = new StatListRange();

	/// <summary>
	/// Order matters for rolled mods: GetResourceIndex maps the first rolled stat to entries 0 to 4
	/// (ball count, aim, score, currency, freeze).
	/// </summary>
	public List<ItemDataBase> modItemResourceList = new List<ItemDataBase>();

	public int defaultModResourceIndex;

	/// <summary>
	/// Init fills only bronze, silver, gold and platinum, so indexing with legendary throws
	/// KeyNotFoundException; the lookup helpers below check ContainsKey and return 0 instead.
	/// </summary>
	private Dictionary<CollectableItemData.ITEM_GRADE, StatListRange> _ballStatListMap = new Dictionary<CollectableItemData.ITEM_GRADE, StatListRange>();

	private Dictionary<CollectableItemData.ITEM_GRADE, StatListRange> _modStatListMap = new Dictionary<CollectableItemData.ITEM_GRADE, StatListRange>();

	/// <summary>
	/// Set by Init; null until Init has run.
	/// </summary>
	private static ItemGenerationData _instance = null;

	/// <summary>
	/// Incremented for every new id so two ids built in the same tick from otherwise equal fields
	/// still hash different strings.
	/// </summary>
	private static uint UNIQUEID_OFFSET = 0u;

	public static ItemGenerationData instance
	{
		get
		{
			return _instance;
		}
	}

	public ItemGenerationData()
	{
	}

	public void Init()
	{
		// Publishing first means instance points here even if a range Init below throws.
		_instance = this;
		// Clearing makes a repeat Init safe, since Add throws ArgumentException on a grade already
		// present.
		_ballStatListMap.Clear();
		bronzeBallStatRanges.Init();
		_ballStatListMap.Add(CollectableItemData.ITEM_GRADE.BRONZE, bronzeBallStatRanges);
		silverBallStatRanges.Init();
		_ballStatListMap.Add(CollectableItemData.ITEM_GRADE.SILVER, silverBallStatRanges);
		goldBallStatRanges.Init();
		_ballStatListMap.Add(CollectableItemData.ITEM_GRADE.GOLD, goldBallStatRanges);
		platinumBallStatRanges.Init();
		_ballStatListMap.Add(CollectableItemData.ITEM_GRADE.PLATINUM, platinumBallStatRanges);
		_modStatListMap.Clear();
		bronzeModStatRanges.Init();
		_modStatListMap.Add(CollectableItemData.ITEM_GRADE.BRONZE, bronzeModStatRanges);
		silverModStatRanges.Init();
		_modStatListMap.Add(CollectableItemData.ITEM_GRADE.SILVER, silverModStatRanges);
		goldModStatRanges.Init();
		_modStatListMap.Add(CollectableItemData.ITEM_GRADE.GOLD, goldModStatRanges);
		platinumModStatRanges.Init();
		_modStatListMap.Add(CollectableItemData.ITEM_GRADE.PLATINUM, platinumModStatRanges);
	}

	/// <summary>
	/// After this the maps and lists are null, so generators, pricing and a second Init on this
	/// object would throw NullReferenceException.
	/// </summary>
	public void Destroy()
	{
		if (_ballStatListMap != null)
		{
			_ballStatListMap.Clear();
			_ballStatListMap = null;
		}
		bronzeBallStatRanges = null;
		silverBallStatRanges = null;
		goldBallStatRanges = null;
		platinumBallStatRanges = null;
		if (ballItemResourceList != null)
		{
			ballItemResourceList.Clear();
			ballItemResourceList = null;
		}
		if (_modStatListMap != null)
		{
			_modStatListMap.Clear();
			_modStatListMap = null;
		}
		bronzeModStatRanges = null;
		silverModStatRanges = null;
		goldModStatRanges = null;
		platinumModStatRanges = null;
		if (modItemResourceList != null)
		{
			modItemResourceList.Clear();
			modItemResourceList = null;
		}
	}

	/// <summary>
	/// Bronze, max level 1, level 0 and not sellable; the price is bronzeBallPoints plus any bonus
	/// of defaultBallTraits over the bronze defaults.
	/// </summary>
	public BallItemData GenerateDefaultBall()
	{
		BallItemData ballItemData = new BallItemData();
		ballItemData.itemGrade = CollectableItemData.ITEM_GRADE.BRONZE;
		ballItemData.maxLevel = 1;
		ballItemData.itemLevel = 0;
		ballItemData.SetPreviousProjectedLevel(0);
		ballItemData.SetNormalizedLevelProgress(0f);
		ballItemData.baseTraits = defaultBallTraits;
		ballItemData.SetUpgradedTraits(BallTraits.Zero());
		ballItemData.pointCost = GetBallItemPointValue(ballItemData);
		// Clamps the configured index, e.g. index 7 with 3 entries picks entry 2.
		ItemDataBase itemDataBase = ballItemResourceList[Mathf.Min(defaultBallResourceIndex, ballItemResourceList.Count - 1)];
		ballItemData.id = itemDataBase.id;
		ballItemData.resourceID = itemDataBase.resourceID;
		ballItemData.stringNameID = itemDataBase.stringNameID;
		ballItemData.stringDescID = itemDataBase.stringDescID;
		// GenerateUniqueID makes a new id only while generatedID is still 0.
		ballItemData.generatedID = ItemGenerationData.GenerateUniqueID(ballItemData);
		ballItemData.isSellable = false;
		return ballItemData;
	}

	/// <summary>
	/// Fully levelled legendary (level 1 of 1, progress 1) with a point cost of 0 and not sellable.
	/// </summary>
	public BallItemData GenerateTesterRewardBall(InventoryItemData data = null)
	{
		BallItemData ballItemData = new BallItemData();
		ballItemData.itemGrade = CollectableItemData.ITEM_GRADE.LEGENDARY;
		ballItemData.maxLevel = 1;
		ballItemData.itemLevel = 1;
		ballItemData.SetPreviousProjectedLevel(1);
		ballItemData.SetNormalizedLevelProgress(1f);
		ballItemData.baseTraits = BallTraits.CopyFrom(testerRewardBall.ballTraits);
		ballItemData.SetUpgradedTraits(BallTraits.Zero());
		ballItemData.pointCost = 0;
		ballItemData.id = testerRewardBall.resourceData.id;
		ballItemData.resourceID = testerRewardBall.resourceData.resourceID;
		ballItemData.stringNameID = testerRewardBall.resourceData.stringNameID;
		ballItemData.stringDescID = testerRewardBall.resourceData.stringDescID;
		// A rebuilt inventory item keeps its saved unique id; a fresh one gets a new id.
		ballItemData.generatedID = ((data != null) ? data.uniqueId : ItemGenerationData.GenerateUniqueID(ballItemData));
		ballItemData.isSellable = false;
		return ballItemData;
	}

	public BallItemData GenerateBallItemData()
	{
		return GenerateBallItemData(CollectableItemData.GetRandomItemGrade());
	}

	/// <summary>
	/// Dispatches on the saved grade, since legendary has no stat ranges to rebuild from.
	/// </summary>
	public BallItemData GenerateBallItemData(InventoryItemData itemData)
	{
		if (itemData.itemGrade == CollectableItemData.ITEM_GRADE.LEGENDARY)
		{
			return GenerateLegendaryBallItemData(itemData);
		}
		return GenerateRegularBallItemData(itemData);
	}

	public BallItemData GenerateLegendaryBallItemData(InventoryItemData itemData)
	{
		// Only the tester reward ball's id is rebuilt; any other legendary id yields a
		// BallItemData with no fields set.
		if (itemData.itemId == testerRewardBall.resourceData.id)
		{
			return GenerateTesterRewardBall(itemData);
		}
		return new BallItemData();
	}

	/// <summary>
	/// Turns saved normalized values back into stats through the ranges of the saved grade.
	/// </summary>
	public BallItemData GenerateRegularBallItemData(InventoryItemData itemData)
	{
		Type itemType = typeof(BallItemData);
		BallItemData ballItemData = new BallItemData();
		ballItemData.itemGrade = itemData.itemGrade;
		ballItemData.maxLevel = (int)GetStatValue(itemType, BallCardStatList.LEVEL_STAT_HASH, itemData.normalizedMaxLevel, itemData.itemGrade);
		// Mathf.Lerp clamps its factor to [0,1] and the cast truncates, e.g. maxLevel 10 and
		// normalizedLevel 0.55 give 5.
		ballItemData.itemLevel = (int)Mathf.Lerp(0f, ballItemData.maxLevel, itemData.normalizedLevel);
		ballItemData.SetPreviousProjectedLevel(ballItemData.itemLevel);
		ballItemData.SetNormalizedLevelProgress(itemData.normalizedLevelProgress);
		ballItemData.baseTraits = GetTraitsFromInventoryData(itemType, itemData);
		ballItemData.SetUpgradedTraits(BallTraits.Zero());
		ballItemData.AddInstalledModIDs(itemData.equippedMods);
		// Priced after baseTraits is set, because the price reads those traits.
		ballItemData.pointCost = GetBallItemPointValue(ballItemData);
		// An id absent from ballItemResourceList gives null here, and the next line then throws
		// NullReferenceException.
		ItemDataBase resourceData = GetResourceData(itemType, itemData.itemId);
		ballItemData.id = resourceData.id;
		ballItemData.resourceID = resourceData.resourceID;
		ballItemData.stringNameID = resourceData.stringNameID;
		ballItemData.stringDescID = resourceData.stringDescID;
		ballItemData.generatedID = itemData.uniqueId;
		ballItemData.isSellable = itemData.isSellable;
		return ballItemData;
	}

	public BallItemData GenerateBallItemData(CollectableItemData.ITEM_GRADE itemGrade)
	{
		if (itemGrade == CollectableItemData.ITEM_GRADE.LEGENDARY)
		{
			return GenerateLegendaryBallItemData();
		}
		// Non-legendary grades must be in _ballStatListMap, which Init guarantees for the four
		// regular grades.
		return GenerateRegularBallItemData(_ballStatListMap[itemGrade], itemGrade);
	}

	private BallItemData GenerateLegendaryBallItemData()
	{
		return new BallItemData
		{
			itemGrade = CollectableItemData.ITEM_GRADE.LEGENDARY
		};
	}

	/// <summary>
	/// Starts from the grade's default stats, then rerolls distinct stats within the grade's
	/// ranges.
	/// </summary>
	private BallItemData GenerateRegularBallItemData(StatListRange listRange, CollectableItemData.ITEM_GRADE itemGrade)
	{
		Type itemType = typeof(BallItemData);
		BallItemData ballItemData = new BallItemData();
		ballItemData.itemGrade = itemGrade;
		// maxLevel is the level range's default for the grade, not a random value.
		ballItemData.maxLevel = (int)GetDefaultStat(itemType, BallCardStatList.LEVEL_STAT_HASH, itemGrade);
		ballItemData.itemLevel = 0;
		ballItemData.SetPreviousProjectedLevel(0);
		ballItemData.SetNormalizedLevelProgress(0f);
		// Ball count is truncated; the float stats below are rounded to four decimals.
		ballItemData.baseTraits.ballCount = (int)GetDefaultStat(itemType, BallCardStatList.BALL_COUNT_STAT_HASH, itemGrade);
		ballItemData.baseTraits.assistedAim = (float)Math.Round(GetDefaultStat(itemType, BallCardStatList.AIM_STAT_HASH, itemGrade), 4);
		ballItemData.baseTraits.scoreMultiplier = (float)Math.Round(GetDefaultStat(itemType, BallCardStatList.SCORE_MULTIPLIER_STAT_HASH, itemGrade), 4);
		ballItemData.baseTraits.currencyMultiplier = (float)Math.Round(GetDefaultStat(itemType, BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH, itemGrade), 4);
		ballItemData.baseTraits.freezeDuration = (float)Math.Round(GetDefaultStat(itemType, BallCardStatList.FREEZE_TIME_STAT_HASH, itemGrade), 4);
		ballItemData.SetUpgradedTraits(BallTraits.Zero());
		// A List built with capacity n reports Capacity n, so the grade's numeric enum value sets
		// how many distinct stats are rerolled, e.g. a value of 2 rerolls two.
		List<int> chosenStats = new List<int>((int)itemGrade);
		int i = 0;
		for (int capacity = chosenStats.Capacity; i < capacity; i++)
		{
			int randomModifyableStat = ballItemData.GetRandomModifyableStat();
			// Retries until a stat not yet chosen turns up; if the grade value exceeds the number
			// of distinct stats GetRandomModifyableStat can return, this never ends.
			while (chosenStats.Contains(randomModifyableStat))
			{
				randomModifyableStat = ballItemData.GetRandomModifyableStat();
			}
			// Overwrites the default for this stat with a random value from the grade's range.
			ballItemData.SetTraitFromStatID(randomModifyableStat, GetStatInRange(itemType, randomModifyableStat, itemGrade));
			chosenStats.Add(randomModifyableStat);
		}
		// Random.Range with ints excludes the upper bound, so any entry can be picked uniformly.
		ItemDataBase itemDataBase = ballItemResourceList[UnityEngine.Random.Range(0, ballItemResourceList.Count)];
		ballItemData.id = itemDataBase.id;
		ballItemData.resourceID = itemDataBase.resourceID;
		ballItemData.stringNameID = itemDataBase.stringNameID;
		ballItemData.stringDescID = itemDataBase.stringDescID;
		ballItemData.generatedID = ItemGenerationData.GenerateUniqueID(ballItemData);
		// Priced last because rerolled stats can change the bonus.
		ballItemData.pointCost = GetBallItemPointValue(ballItemData);
		ballItemData.isSellable = true;
		return ballItemData;
	}

	/// <summary>
	/// Unlike rolled mods, maxLevel here is the bronze level range's maximum, and the price is
	/// bronzePointCost plus any stat cost of defaultModTraits over the bronze defaults.
	/// </summary>
	public ModItemData GenerateDefaultMod()
	{
		Type itemType = typeof(ModItemData);
		ModItemData modItemData = new ModItemData();
		modItemData.itemGrade = CollectableItemData.ITEM_GRADE.BRONZE;
		modItemData.maxLevel = (int)GetMaxStat(itemType, BallCardStatList.LEVEL_STAT_HASH, CollectableItemData.ITEM_GRADE.BRONZE);
		modItemData.itemLevel = 0;
		modItemData.SetPreviousProjectedLevel(0);
		modItemData.SetNormalizedLevelProgress(0f);
		modItemData.baseTraits = defaultModTraits;
		modItemData.SetUpgradedTraits(BallTraits.Zero());
		modItemData.pointCost = GetTotalModCost(modItemData);
		// Clamps the configured index to the last entry, as for the default ball.
		ItemDataBase itemDataBase = modItemResourceList[Mathf.Min(defaultModResourceIndex, modItemResourceList.Count - 1)];
		modItemData.id = itemDataBase.id;
		modItemData.resourceID = itemDataBase.resourceID;
		modItemData.stringNameID = itemDataBase.stringNameID;
		modItemData.stringDescID = itemDataBase.stringDescID;
		modItemData.generatedID = GenerateUniqueID(modItemData);
		return modItemData;
	}

	public ModItemData GenerateModItemData()
	{
		return GenerateModItemData(CollectableItemData.GetRandomItemGrade());
	}

	public ModItemData GenerateModItemData(CollectableItemData.ITEM_GRADE itemGrade)
	{
		// Legendary is not a key in _modStatListMap, so passing it here throws
		// KeyNotFoundException.
		return GenerateModItemData(_modStatListMap[itemGrade], itemGrade);
	}

	/// <summary>
	/// Rebuilds a saved mod; unlike balls, upgraded traits are derived from the level instead of
	/// zeroed.
	/// </summary>
	public ModItemData GenerateModItemData(InventoryItemData itemData)
	{
		Type itemType = typeof(ModItemData);
		ModItemData modItemData = new ModItemData();
		modItemData.generatedID = itemData.uniqueId;
		modItemData.itemGrade = itemData.itemGrade;
		modItemData.maxLevel = (int)GetStatValue(itemType, BallCardStatList.LEVEL_STAT_HASH, itemData.normalizedMaxLevel, itemData.itemGrade);
		modItemData.itemLevel = (int)Mathf.Lerp(0f, modItemData.maxLevel, itemData.normalizedLevel);
		modItemData.SetPreviousProjectedLevel(modItemData.itemLevel);
		modItemData.SetNormalizedLevelProgress(itemData.normalizedLevelProgress);
		modItemData.baseTraits = GetTraitsFromInventoryData(itemType, itemData);
		modItemData.SetUpgradedTraitsFromLvl(modItemData.itemLevel);
		// An id missing from modItemResourceList gives null, and the next line throws
		// NullReferenceException.
		ItemDataBase resourceData = GetResourceData(itemType, itemData.itemId);
		modItemData.id = resourceData.id;
		modItemData.resourceID = resourceData.resourceID;
		modItemData.stringNameID = resourceData.stringNameID;
		modItemData.stringDescID = resourceData.stringDescID;
		// Priced last because the cost reads the grade and base traits set above.
		modItemData.pointCost = GetTotalModCost(modItemData);
		return modItemData;
	}

	/// <summary>
	/// Starts from zero traits and rolls distinct stats, with the first rolled stat also choosing
	/// the mod's resource entry.
	/// </summary>
	private ModItemData GenerateModItemData(StatListRange listRange, CollectableItemData.ITEM_GRADE itemGrade)
	{
		Type itemType = typeof(ModItemData);
		ModItemData modItemData = new ModItemData();
		modItemData.itemGrade = itemGrade;
		modItemData.maxLevel = (int)GetDefaultStat(itemType, BallCardStatList.LEVEL_STAT_HASH, itemGrade);
		modItemData.itemLevel = 0;
		modItemData.SetPreviousProjectedLevel(0);
		modItemData.SetNormalizedLevelProgress(0f);
		modItemData.baseTraits = BallTraits.Zero();
		modItemData.SetUpgradedTraits(BallTraits.Zero());
		List<int> chosenStats = new List<int>((int)itemGrade);
		// 0 means no stat has been picked yet.
		int firstStat = 0;
		int i = 0;
		for (int capacity = chosenStats.Capacity; i < capacity; i++)
		{
			int stat = 0;
			bool statFound = false;
			while (!statFound)
			{
				stat = modItemData.GetRandomModifyableStat();
				// The level stat may be picked only after the first stat, so the first stat is
				// always one GetResourceIndex can map.
				if (!chosenStats.Contains(stat) && (firstStat != 0 || stat != BallCardStatList.LEVEL_STAT_HASH))
				{
					statFound = true;
				}
			}
			firstStat = ((firstStat == 0) ? stat : firstStat);
			modItemData.SetTraitFromStatID(stat, GetStatInRange(itemType, stat, itemGrade));
			chosenStats.Add(stat);
		}
		// E.g. a first stat of aim picks entry 1; the index is clamped to the list's bounds.
		ItemDataBase itemDataBase = modItemResourceList[Mathf.Clamp(GetResourceIndex(firstStat), 0, modItemResourceList.Count - 1)];
		modItemData.id = itemDataBase.id;
		modItemData.resourceID = itemDataBase.resourceID;
		modItemData.stringNameID = itemDataBase.stringNameID;
		modItemData.stringDescID = itemDataBase.stringDescID;
		modItemData.generatedID = GenerateUniqueID(modItemData);
		modItemData.pointCost = GetTotalModCost(modItemData);
		return modItemData;
	}

	/// <summary>
	/// Any stat other than the five listed maps to 0.
	/// </summary>
	private int GetResourceIndex(int statID)
	{
		int result = 0;
		if (statID == BallCardStatList.BALL_COUNT_STAT_HASH)
		{
			result = 0;
		}
		else if (statID == BallCardStatList.AIM_STAT_HASH)
		{
			result = 1;
		}
		else if (statID == BallCardStatList.SCORE_MULTIPLIER_STAT_HASH)
		{
			result = 2;
		}
		else if (statID == BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH)
		{
			result = 3;
		}
		else if (statID == BallCardStatList.FREEZE_TIME_STAT_HASH)
		{
			result = 4;
		}
		return result;
	}

	/// <summary>
	/// Grade base cost plus stat cost; e.g. a silver mod with aim and currency above silver
	/// defaults costs 2 + 4 + 3 = 9. Any grade not listed, such as legendary, costs 0.
	/// </summary>
	public int GetTotalModCost(ModItemData itemData)
	{
		int totalCost = 0;
		switch (itemData.itemGrade)
		{
		case CollectableItemData.ITEM_GRADE.PLATINUM:
			totalCost = GetModStatPointCost(itemData.baseTraits, platinumModStatRanges) + platinumPointCost;
			break;
		case CollectableItemData.ITEM_GRADE.GOLD:
			totalCost = GetModStatPointCost(itemData.baseTraits, goldModStatRanges) + goldPointCost;
			break;
		case CollectableItemData.ITEM_GRADE.SILVER:
			totalCost = GetModStatPointCost(itemData.baseTraits, silverModStatRanges) + silverPointCost;
			break;
		case CollectableItemData.ITEM_GRADE.BRONZE:
			totalCost = GetModStatPointCost(itemData.baseTraits, bronzeModStatRanges) + bronzePointCost;
			break;
		}
		return totalCost;
	}

	/// <summary>
	/// Each stat adds its cost only when strictly above the grade default; equal or lower adds
	/// nothing.
	/// </summary>
	private int GetModStatPointCost(BallTraits ballTraits, StatListRange listRange)
	{
		int pointCost = 0;
		if (ballTraits.ballCount > listRange.ballCountRange.defaultValue)
		{
			pointCost += ballCountPointCost;
		}
		if (ballTraits.assistedAim > listRange.aimAssistRange.defaultValue)
		{
			pointCost += aimAssistPointCost;
		}
		if (ballTraits.scoreMultiplier > listRange.scoreMultiplierRange.defaultValue)
		{
			pointCost += scoreMultPointCost;
		}
		if (ballTraits.currencyMultiplier > listRange.currencyMultiplierRange.defaultValue)
		{
			pointCost += currencyMultPointCost;
		}
		if (ballTraits.freezeDuration > listRange.freezeDurationRange.defaultValue)
		{
			pointCost += timePointCost;
		}
		return pointCost;
	}

	/// <summary>
	/// Only ball count, score and currency count; each adds aimAssistPointCost minus its own cost,
	/// by default 4 - 2 = 2, 4 - 2 = 2 and 4 - 3 = 1.
	/// </summary>
	private int GetBallStatPoints(BallTraits ballTraits, StatListRange listRange)
	{
		int points = 0;
		if (ballTraits.ballCount > listRange.ballCountRange.defaultValue)
		{
			points += aimAssistPointCost - ballCountPointCost;
		}
		if (ballTraits.scoreMultiplier > listRange.scoreMultiplierRange.defaultValue)
		{
			points += aimAssistPointCost - scoreMultPointCost;
		}
		if (ballTraits.currencyMultiplier > listRange.currencyMultiplierRange.defaultValue)
		{
			points += aimAssistPointCost - currencyMultPointCost;
		}
		return points;
	}

	/// <summary>
	/// E.g. a gold ball with only score above default is worth 9 + 2 = 11; any grade not listed
	/// returns 0 without reading the map.
	/// </summary>
	public int GetBallItemPointValue(BallItemData itemData)
	{
		int pointValue = 0;
		switch (itemData.itemGrade)
		{
		case CollectableItemData.ITEM_GRADE.PLATINUM:
			pointValue = platinumBallPoints + GetBallStatPoints(itemData.baseTraits, _ballStatListMap[itemData.itemGrade]);
			break;
		case CollectableItemData.ITEM_GRADE.GOLD:
			pointValue = goldBallPoints + GetBallStatPoints(itemData.baseTraits, _ballStatListMap[itemData.itemGrade]);
			break;
		case CollectableItemData.ITEM_GRADE.SILVER:
			pointValue = silverBallPoints + GetBallStatPoints(itemData.baseTraits, _ballStatListMap[itemData.itemGrade]);
			break;
		case CollectableItemData.ITEM_GRADE.BRONZE:
			pointValue = bronzeBallPoints + GetBallStatPoints(itemData.baseTraits, _ballStatListMap[itemData.itemGrade]);
			break;
		}
		return pointValue;
	}

	/// <summary>
	/// Ball ids are checked before mod ids; null means neither list holds the id.
	/// </summary>
	public CollectableItemData GenerateItemData(InventoryItemData inventoryData)
	{
		int i = 0;
		for (int count = ballItemResourceList.Count; i < count; i++)
		{
			if (ballItemResourceList[i].id == inventoryData.itemId)
			{
				return GenerateBallItemData(inventoryData);
			}
			// This check sits inside the ball loop, so it runs only when the ball list has
			// entries, and is reached on the first pass unless entry 0 matches.
			if (inventoryData.itemId == testerRewardBall.resourceData.id)
			{
				return GenerateTesterRewardBall(inventoryData);
			}
		}
		int j = 0;
		for (int count2 = modItemResourceList.Count; j < count2; j++)
		{
			if (modItemResourceList[j].id == inventoryData.itemId)
			{
				return GenerateModItemData(inventoryData);
			}
		}
		return null;
	}

	public CollectableItemData GenerateRandomItem(CollectableItemData.ITEM_GRADE itemGrade)
	{
		// Reseeds Unity's global generator with a random int plus the current ticks, truncated to
		// int; this also changes every later Random call elsewhere.
		UnityEngine.Random.seed = (int)(UnityEngine.Random.Range(int.MinValue, int.MaxValue) + DateTime.Now.Ticks);
		if (UnityEngine.Random.value < normalizedBallPercentage)
		{
			return GenerateBallItemData(itemGrade);
		}
		return GenerateModItemData(itemGrade);
	}

	/// <summary>
	/// Returns null for any type other than the two item types.
	/// </summary>
	public CollectableItemData GenerateRandomItem(CollectableItemData.ITEM_GRADE itemGrade, Type itemType)
	{
		if (itemType == typeof(BallItemData))
		{
			return GenerateBallItemData(itemGrade);
		}
		if (itemType == typeof(ModItemData))
		{
			return GenerateModItemData(itemGrade);
		}
		return null;
	}

	/// <summary>
	/// Each slot is independently a ball or a mod and reseeds the generator; a negative count
	/// throws OverflowException when the array is created.
	/// </summary>
	public CollectableItemData[] GenerateRandomItems(CollectableItemData.ITEM_GRADE itemGrade, int numItems)
	{
		CollectableItemData[] items = new CollectableItemData[numItems];
		for (int i = 0; i < numItems; i++)
		{
			items[i] = GenerateRandomItem(itemGrade);
		}
		return items;
	}

	/// <summary>
	/// A nonzero generatedID is returned unchanged; otherwise the id is the hash of a string
	/// joining id, ticks, grade, a random int, runtime type and the incremented counter.
	/// </summary>
	public static int GenerateUniqueID(CollectableItemData itemData)
	{
		if (itemData.generatedID == 0)
		{
			long ticks = DateTime.Now.Ticks;
			UnityEngine.Random.seed = (int)(UnityEngine.Random.Range(int.MinValue, int.MaxValue) + DateTime.Now.Ticks);
			return string.Format("{0}|{1}|{2}|{3}|{4}|{5}", itemData.id, ticks, itemData.itemGrade, UnityEngine.Random.Range(int.MinValue, int.MaxValue), itemData.GetType(), ++UNIQUEID_OFFSET).GetHashCode();
		}
		return itemData.generatedID;
	}

	/// <summary>
	/// Each stat is the saved normalized value mapped through the grade's range; ball count is
	/// truncated and the float stats are rounded to four decimals.
	/// </summary>
	public BallTraits GetTraitsFromInventoryData(Type itemType, InventoryItemData data)
	{
		return new BallTraits
		{
			ballCount = (int)GetStatValue(itemType, BallCardStatList.BALL_COUNT_STAT_HASH, data.normalizedBallCount, data.itemGrade),
			assistedAim = (float)Math.Round(GetStatValue(itemType, BallCardStatList.AIM_STAT_HASH, data.normalizedAimAssist, data.itemGrade), 4),
			scoreMultiplier = (float)Math.Round(GetStatValue(itemType, BallCardStatList.SCORE_MULTIPLIER_STAT_HASH, data.normalizedScoreMult, data.itemGrade), 4),
			currencyMultiplier = (float)Math.Round(GetStatValue(itemType, BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH, data.normalizedCurrencyMult, data.itemGrade), 4),
			freezeDuration = (float)Math.Round(GetStatValue(itemType, BallCardStatList.FREEZE_TIME_STAT_HASH, data.normalizedFreezeDuration, data.itemGrade), 4)
		};
	}

	/// <summary>
	/// Like the lookups below, this selects the ball or mod map by item type and returns 0 for any
	/// other type or a grade with no ranges, such as legendary.
	/// </summary>
	public float GetZeroBasedStatValue(Type itemType, int statID, float normalizedValue, CollectableItemData.ITEM_GRADE itemGrade)
	{
		if (itemType == typeof(BallItemData))
		{
			if (_ballStatListMap.ContainsKey(itemGrade))
			{
				return _ballStatListMap[itemGrade].GetZeroBasedStat(statID, normalizedValue);
			}
		}
		else if (itemType == typeof(ModItemData) && _modStatListMap.ContainsKey(itemGrade))
		{
			return _modStatListMap[itemGrade].GetZeroBasedStat(statID, normalizedValue);
		}
		return 0f;
	}

	public float GetStatValue(Type itemType, int statID, float normalizedValue, CollectableItemData.ITEM_GRADE itemGrade)
	{
		if (itemType == typeof(BallItemData))
		{
			if (_ballStatListMap.ContainsKey(itemGrade))
			{
				return _ballStatListMap[itemGrade].GetStat(statID, normalizedValue);
			}
		}
		else if (itemType == typeof(ModItemData) && _modStatListMap.ContainsKey(itemGrade))
		{
			return _modStatListMap[itemGrade].GetStat(statID, normalizedValue);
		}
		return 0f;
	}

	public float GetNormalizedStat(Type itemType, int statID, float value, CollectableItemData.ITEM_GRADE itemGrade)
	{
		if (itemType == typeof(BallItemData))
		{
			if (_ballStatListMap.ContainsKey(itemGrade))
			{
				return _ballStatListMap[itemGrade].GetNormalizedStat(statID, value);
			}
		}
		else if (itemType == typeof(ModItemData) && _modStatListMap.ContainsKey(itemGrade))
		{
			return _modStatListMap[itemGrade].GetNormalizedStat(statID, value);
		}
		return 0f;
	}

	public float GetZeroBasedNormalizedStat(Type itemType, int statID, float value, CollectableItemData.ITEM_GRADE itemGrade)
	{
		if (itemType == typeof(BallItemData))
		{
			if (_ballStatListMap.ContainsKey(itemGrade))
			{
				return _ballStatListMap[itemGrade].GetZeroBasedNormalizedStat(statID, value);
			}
		}
		else if (itemType == typeof(ModItemData) && _modStatListMap.ContainsKey(itemGrade))
		{
			return _modStatListMap[itemGrade].GetZeroBasedNormalizedStat(statID, value);
		}
		return 0f;
	}

	/// <summary>
	/// Linear search by id in the list for the item type; null if nothing matches or the type is
	/// neither item type.
	/// </summary>
	public ItemDataBase GetResourceData(Type itemType, string id)
	{
		if (itemType == typeof(BallItemData))
		{
			int i = 0;
			for (int count = ballItemResourceList.Count; i < count; i++)
			{
				if (ballItemResourceList[i].id == id)
				{
					return ballItemResourceList[i];
				}
			}
		}
		else if (itemType == typeof(ModItemData))
		{
			int j = 0;
			for (int count2 = modItemResourceList.Count; j < count2; j++)
			{
				if (modItemResourceList[j].id == id)
				{
					return modItemResourceList[j];
				}
			}
		}
		return null;
	}

	public float GetMinStat(Type itemType, int statID, CollectableItemData.ITEM_GRADE itemGrade)
	{
		if (itemType == typeof(BallItemData))
		{
			if (_ballStatListMap.ContainsKey(itemGrade))
			{
				return _ballStatListMap[itemGrade].GetMinStat(statID);
			}
		}
		else if (itemType == typeof(ModItemData) && _modStatListMap.ContainsKey(itemGrade))
		{
			return _modStatListMap[itemGrade].GetMinStat(statID);
		}
		return 0f;
	}

	public float GetMaxStat(Type itemType, int statID, CollectableItemData.ITEM_GRADE itemGrade)
	{
		if (itemType == typeof(BallItemData))
		{
			if (_ballStatListMap.ContainsKey(itemGrade))
			{
				return _ballStatListMap[itemGrade].GetMaxStat(statID);
			}
		}
		else if (itemType == typeof(ModItemData) && _modStatListMap.ContainsKey(itemGrade))
		{
			return _modStatListMap[itemGrade].GetMaxStat(statID);
		}
		return 0f;
	}

	public float GetDefaultStat(Type itemType, int statID, CollectableItemData.ITEM_GRADE itemGrade)
	{
		if (itemType == typeof(BallItemData))
		{
			if (_ballStatListMap.ContainsKey(itemGrade))
			{
				return _ballStatListMap[itemGrade].GetDefaultStat(statID);
			}
		}
		else if (itemType == typeof(ModItemData) && _modStatListMap.ContainsKey(itemGrade))
		{
			return _modStatListMap[itemGrade].GetDefaultStat(statID);
		}
		return 0f;
	}

	/// <summary>
	/// Random value within the grade's range for the stat, used when rolling items.
	/// </summary>
	public float GetStatInRange(Type itemType, int statID, CollectableItemData.ITEM_GRADE itemGrade)
	{
		if (itemType == typeof(BallItemData))
		{
			if (_ballStatListMap.ContainsKey(itemGrade))
			{
				return _ballStatListMap[itemGrade].GetRandom(statID);
			}
		}
		else if (itemType == typeof(ModItemData) && _modStatListMap.ContainsKey(itemGrade))
		{
			return _modStatListMap[itemGrade].GetRandom(statID);
		}
		return 0f;
	}
}
