/*
 * A ball collectable that adds scale, weight and a set of installed mods to the base item. Mods
 * are kept as two parallel lists, one of objects and one of generatedIDs. When loading,
 * AddInstalledModIDs supplies the ids, ValidateInstalledModIDs resolves them through ItemManager
 * into objects, and VerifyInstalledMods sums the mods' totals into _upgradedTraits. The base
 * class's GetTotal* methods add _upgradedTraits to the base traits.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallItemData : CollectableItemData
{
    public float ballScale = 1f;
    public float ballWeight = 0.62369f;
    
    /// <summary>
    /// InstallMod, RemoveMod and ClearInstalledMods keep the two lists in step. AddInstalledModIDs
    /// fills only the ids, so the object list lags until ValidateInstalledModIDs runs.
    /// </summary>
    private List<ModItemData> _installedMods = new List<ModItemData>();
    private List<int> _installedModIDs = new List<int>();

    public override int GetRandomModifyableStat()
    {
        int statID = BallCardStatList.INVALID_STAT_HASH;
        
        while (statID == BallCardStatList.INVALID_STAT_HASH)
        {
            // Reseeds Unity's global random generator from the current ticks plus a random int,
            // which affects every later UnityEngine.Random call. The cast truncates the long sum
            // to int.
            UnityEngine.Random.seed = (int)(System.DateTime.Now.Ticks + UnityEngine.Random.Range(int.MinValue, int.MaxValue));

            float percentile = UnityEngine.Random.value;

            // The percentile bands give about 10% freeze time, 20% each for currency multiplier,
            // aim and score multiplier, and 15% each for ball count and level.
            if (percentile > 0.9f)
            {
                statID = BallCardStatList.FREEZE_TIME_STAT_HASH;
            }
            else if (percentile > 0.7f)
            {
                statID = BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH;
            }
            else if (percentile > 0.5f)
            {
                statID = BallCardStatList.AIM_STAT_HASH;
            }
            else if (percentile > 0.3f)
            {
                statID = BallCardStatList.SCORE_MULTIPLIER_STAT_HASH;
            }
            else if (percentile > 0.15f)
            {
                statID = BallCardStatList.BALL_COUNT_STAT_HASH;
            }
            else
            {
                statID = BallCardStatList.LEVEL_STAT_HASH;
            }
        }

        return statID;
    }

    /// <summary>
    /// Ball count and max level are truncated to int, so 3.7 becomes 3. Any hash not listed leaves
    /// the item unchanged.
    /// </summary>
    public override void SetTraitFromStatID(int statID, float value)
    {
        if (statID == BallCardStatList.BALL_COUNT_STAT_HASH)
        {
            baseTraits.ballCount = (int)value;
        }
        else if (statID == BallCardStatList.AIM_STAT_HASH)
        {
            baseTraits.assistedAim = value;
        }
        else if (statID == BallCardStatList.SCORE_MULTIPLIER_STAT_HASH)
        {
            baseTraits.scoreMultiplier = value;
        }
        else if (statID == BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH)
        {
            baseTraits.currencyMultiplier = value;
        }
        else if (statID == BallCardStatList.FREEZE_TIME_STAT_HASH)
        {
            baseTraits.freezeDuration = value;
        }
        else if (statID == BallCardStatList.LEVEL_STAT_HASH)
        {
            maxLevel = (int)value;
        }
        else if (statID == BallCardStatList.ITEM_SCALE_STAT_HASH)
        {
            ballScale = value;
        }
    }

    public void InstallMod(ModItemData modItemData)
    {
        // Deduplicates by generatedID, so the same mod instance cannot be installed twice. Trait
        // totals are not refreshed until VerifyInstalledMods is called.
        if (!_installedModIDs.Contains(modItemData.generatedID))
        {
            _installedMods.Add(modItemData);
            _installedModIDs.Add(modItemData.generatedID);
        }
    }

    public void RemoveMod(ModItemData modItemData)
    {
        if (_installedModIDs.Contains(modItemData.generatedID))
        {
            _installedMods.Remove(modItemData);
            _installedModIDs.Remove(modItemData.generatedID);
        }
    }

    /// <summary>
    /// Compares the definition id, not generatedID, so it is true if any installed mod is the same
    /// kind as the given one.
    /// </summary>
    public bool ContainsModType(ModItemData modItemData)
    {
        if (modItemData == null)
        {
            return false;
        }

        for (int i = 0, count = _installedMods.Count; i < count; ++i)
        {
            if (_installedMods[i].id == modItemData.id)
            {
                return true;
            }
        }

        return false;
    }

    public void ClearInstalledMods()
    {
        _installedMods.Clear();
        _installedModIDs.Clear();
    }

    /// <summary>
    /// Returns the live list, so changes made by the caller alter the installed state directly.
    /// </summary>
    public List<ModItemData> GetInstalledMods()
    {
        return _installedMods;
    }

    public List<int> GetInstalledModIDs()
    {
        return _installedModIDs;
    }

    /// <summary>
    /// Appends without deduplication; a null list is ignored.
    /// </summary>
    public void AddInstalledModIDs(List<int> installedIDs)
    {
        if(installedIDs == null)
        {
            return;
        }

        _installedModIDs.AddRange(installedIDs);
    }

    public void ValidateInstalledModIDs()
    {
        _installedMods.Clear();

        ItemManager itemManager = ItemManager.instance;

        // Ids that ItemManager cannot resolve are skipped but stay in the id list, so the two
        // lists can then differ in length.
        for (int i = 0, count = _installedModIDs.Count; i < count; ++i)
        {
            CollectableItemData itemData = itemManager.GetInventoryItemFromGeneratedID(_installedModIDs[i]);

            if (itemData != null)
            {
                _installedMods.Add(itemData as ModItemData);
            }
        }

        VerifyInstalledMods();
    }

    public void VerifyInstalledMods()
    {
        // Only these five upgrade fields are reset and summed. Each mod's total is already capped
        // on its own, but the sum is not capped until a GetTotal* call reads it. For example, mods
        // with aim 0.3 and 0.4 give an upgrade of 0.7.
        _upgradedTraits.ballCount = 0;
        _upgradedTraits.assistedAim = 0;
        _upgradedTraits.scoreMultiplier = 0;
        _upgradedTraits.currencyMultiplier = 0;
        _upgradedTraits.freezeDuration = 0;

        for (int i = 0, count = _installedMods.Count; i < count; ++i)
        {
            _upgradedTraits.ballCount += _installedMods[i].GetTotalBallCount();
            _upgradedTraits.assistedAim += _installedMods[i].GetTotalAssistedAim();
            _upgradedTraits.scoreMultiplier += _installedMods[i].GetTotalScoreMultiplier();
            _upgradedTraits.currencyMultiplier += _installedMods[i].GetTotalCurrencyMultiplier();
            _upgradedTraits.freezeDuration += _installedMods[i].GetTotalFreezeDuration();
        }
    }

    public int GetInstalledModPoints()
    {
        int points = 0;

        for (int i = 0, count = _installedMods.Count; i < count; ++i)
        {
            // Each mod costs its pointCost plus one point per level.
            points += _installedMods[i].GetTotalPointCost();
        }

        return points;
    }

    public void ApplyExperience(int experience)
    {
        // Does nothing at max level.
        if (itemLevel == maxLevel)
        {
            return;
        }

        // VerifyLevel applies at most one level-up per call, and the surplus stays in
        // levelProgress. With _baseValue 100 and a bronze item at level 0, the target is 200, so
        // 150 plus 100 experience gives level 1 with progress 50, provided maxLevel is at least 2.
        levelProgress += experience;

        int levelProgressTarget = GetLevelProgressTarget();
        bool _;
        VerifyLevel(ref levelProgress, ref levelProgressTarget, ref itemLevel, out _);
    }
}
