/*
 * The abstract base for collectable items, holding level, progress, grade, base traits and upgrade
 * traits. Sell value is (level+1) × _baseValue × grade, and the progress target for the next level
 * is twice the sell value. Fusing adds other items' sell values as progress. FuseItems applies the
 * result, while ProjectFuse simulates it on copies; both go through VerifyLevel. Both share
 * _previousProjectedLevel, so the preview plays the level-up sound only when the projection rises
 * above the last level shown.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class CollectableItemData : ItemDataBase
{
    public enum ITEM_GRADE
    {
        /// <summary>
        /// The enum's numeric value is used as a multiplier in GetSellValue: NONE is 0 and BRONZE
        /// through LEGENDARY are 1 to 5, so NONE makes the sell value and progress target 0.
        /// </summary>
        NONE,
        BRONZE,
        SILVER,
        GOLD,
        PLATINUM,
        LEGENDARY,
        MAX
    }

    public int itemLevel = 0;
    public int maxLevel = 1;
    public int levelProgress;
    public int pointCost = 0;
    public int generatedID;
    public BallTraits baseTraits = new BallTraits();
    public ITEM_GRADE itemGrade = ITEM_GRADE.BRONZE;
    public bool isSellable = true;
    /// <summary>
    /// The last level shown by a fuse preview. ProjectFuse compares against it before playing the
    /// level-up sound.
    /// </summary>
    private int _previousProjectedLevel = 0;

    protected int _baseValue = 100;
    protected BallTraits _upgradedTraits = BallTraits.Zero();

    public static ITEM_GRADE GetRandomItemGrade()
    {
        // The int Range excludes its maximum, so the result is 1 to 4 (BRONZE to PLATINUM) and
        // never NONE, LEGENDARY or MAX.
        return (ITEM_GRADE)Random.Range(1, (int)ITEM_GRADE.LEGENDARY);
    }

    public abstract void SetTraitFromStatID(int statID, float value);

    public abstract int GetRandomModifyableStat();

    public void SetPreviousProjectedLevel()
    {
        _previousProjectedLevel = itemLevel;
    }
    
    public void SetPreviousProjectedLevel(int level)
    {
        _previousProjectedLevel = level;
    }

    public int GetTotalPointCost()
    {
        return pointCost + itemLevel;
    }

    public int GetSellValue()
    {
        return GetSellValue(itemLevel);
    }

    public int GetSellValue(int lvl)
    {
        // For example, a SILVER item at level 2 with _baseValue 100 is worth 3 × 100 × 2 = 600.
        return ((lvl + 1) * _baseValue) * (int)itemGrade;
    }

    public int GetLevelProgressTarget()
    {
        return GetLevelProgressTarget(itemLevel);
    }

    public int GetLevelProgressTarget(int lvl)
    {
        // Continuing that example, the item needs 1200 progress to reach the next level.
        return GetSellValue(lvl)*2;
    }

    public bool CanFuse()
    {
        // True once the item is at or beyond maxLevel.
        return itemLevel >= maxLevel;
    }

    public float GetNormalizedLevelProgress()
    {
        // Progress as a fraction of the current target. When grade NONE makes the target 0, the
        // float division yields Infinity or NaN rather than throwing.
        return (float)levelProgress / GetLevelProgressTarget();
    }

    public void SetNormalizedLevelProgress(float normalizedProgress)
    {
        // Mathf.Lerp clamps normalizedProgress to 0..1, and the result is truncated toward zero.
        levelProgress = (int)Mathf.Lerp(0f, GetLevelProgressTarget(), normalizedProgress);
    }

    public void FuseItems(CollectableItemData[] itemsToFuse, out CollectableItemData[] fusedItems)
    {
        fusedItems = null;

        // With a null array or an item already at max, fusedItems stays null and nothing changes.
        if (itemsToFuse == null || itemLevel == maxLevel)
        {
            return;
        }

        int target = GetLevelProgressTarget();
        List<CollectableItemData> fusedItemsList = new List<CollectableItemData>();

        for (int i = 0, length = itemsToFuse.Length; i < length; ++i)
        {
            fusedItemsList.Add(itemsToFuse[i]);
            // Each item's sell value is added in order, and VerifyLevel runs once per item, so one
            // large item yields at most one level and its surplus carries forward. After a cap the
            // loop stops, and the remaining items are left out of fusedItems.
            levelProgress += itemsToFuse[i].GetSellValue();

            bool _;
            if (VerifyLevel(ref levelProgress, ref target, ref itemLevel, out _))
            {
                break;
            }
        }

        fusedItems = fusedItemsList.ToArray();
        fusedItemsList.Clear();
        fusedItemsList = null;

        // Sets the new level as the preview baseline, so the next ProjectFuse does not replay the
        // level-up sound.
        _previousProjectedLevel = itemLevel;
    }

    public void ProjectFuse(CollectableItemData[] itemsToFuse, out int projectedLevel, out float projectedNormalizedProgress, out List<CollectableItemData> fusedItems)
    {
        // On an early return the outputs describe the current state, with a null list.
        fusedItems = null;
        projectedLevel = this.itemLevel;
        projectedNormalizedProgress = GetNormalizedLevelProgress();

        if (itemsToFuse == null || itemLevel == maxLevel)
        {
            return;
        }

        // Works on local copies, so the item's real progress and level stay untouched.
        int progress = levelProgress;
        int levelProgressTarget = GetLevelProgressTarget();
        fusedItems = new List<CollectableItemData>();
        bool levelIncreased = false;

        for (int i = 0, length = itemsToFuse.Length; i < length; ++i)
        {
            fusedItems.Add(itemsToFuse[i]);
            progress += itemsToFuse[i].GetSellValue();

            bool increased;
            bool capped = VerifyLevel(ref progress, ref levelProgressTarget, ref projectedLevel, out increased);
            levelIncreased |= increased;
            if (capped)
            {
                break;
            }
        }

        // Plays only if this projection raised the level above the last previewed level, so
        // previewing the same selection again stays silent.
        if (levelIncreased && projectedLevel > _previousProjectedLevel)
        {
            AudioManager.instance.PlayLevelIncreasedSound();
        }

        _previousProjectedLevel = projectedLevel;
        // The fraction is measured against the projected level's target; at the cap, progress
        // equals the target, which gives 1.
        projectedNormalizedProgress = progress/(float)levelProgressTarget;
    }
    
    // Returns true if there is no point checking any future items - the projectLevel or level is going to be capped
    public bool VerifyLevel(ref int progress, ref int target, ref int lvl, out bool levelIncreased)
    {
        // At most one level per call: the target is subtracted, then recomputed for the new level.
        // Reaching maxLevel pins progress to the target. Example: bronze at level 0 with max 2 and
        // progress 450 reaches level 1 with progress 250 and target 400, and returns false.
        levelIncreased = false;

        if (progress >= target)
        {
            if (lvl < maxLevel)
            {
                levelIncreased = true;
                ++lvl;
                progress = progress - target;
                target = GetLevelProgressTarget(lvl);

                if (lvl >= maxLevel)
                {
                    progress = target;
                    return true;
                }
            }
            else
            {
                progress = target;
                return true;
            }
        }

        return false;
    }

    public void SetUpgradedTraits(BallTraits traits)
    {
        // Stores the reference, not a copy.
        _upgradedTraits = traits;
    }

    public int GetTotalBallCount()
    {
        // For example, base 3 balls plus 6 upgraded balls gives 9, which is capped at 8.
        return Mathf.Min(baseTraits.ballCount + _upgradedTraits.ballCount, BallTraits.MAX_BALL_COUNT);
    }

    public int GetBallCount()
    {
        return baseTraits.ballCount;
    }
    
    public float GetTotalAssistedAim()
    {
        return Mathf.Min(baseTraits.assistedAim + _upgradedTraits.assistedAim, BallTraits.MAX_AIM_ASSIST);
    }

    public float GetAssistedAim()
    {
        return baseTraits.assistedAim;
    }

    public float GetTotalScoreMultiplier()
    {
        return Mathf.Min(baseTraits.scoreMultiplier + _upgradedTraits.scoreMultiplier, BallTraits.MAX_SCORE_MULTIPLIER);
    }

    public float GetScoreMultiplier()
    {
        return baseTraits.scoreMultiplier;
    }

    public float GetTotalCurrencyMultiplier()
    {
        return Mathf.Min(baseTraits.currencyMultiplier + _upgradedTraits.currencyMultiplier, BallTraits.MAX_CURRENCY_MULTIPLIER);
    }

    public float GetCurrencyMultiplier()
    {
        return baseTraits.currencyMultiplier;
    }

    public float GetTotalFreezeDuration()
    {
        return Mathf.Min(baseTraits.freezeDuration + _upgradedTraits.freezeDuration, BallTraits.MAX_FREEZE_DURATION);
    }

    public float GetFreezeDuration()
    {
        return baseTraits.freezeDuration;
    }

    public float GetBallTraitFromID(int traitID)
    {
        // Returns only the base trait; level, scale, weight and unknown ids give 0.
        float trait = 0;

        if (traitID == BallCardStatList.BALL_COUNT_STAT_HASH)
        {
            trait = GetBallCount();
        }
        else if (traitID == BallCardStatList.AIM_STAT_HASH)
        {
            trait = GetAssistedAim();
        }
        else if (traitID == BallCardStatList.SCORE_MULTIPLIER_STAT_HASH)
        {
            trait = GetScoreMultiplier();
        }
        else if (traitID == BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH)
        {
            trait = GetCurrencyMultiplier();
        }
        else if (traitID == BallCardStatList.FREEZE_TIME_STAT_HASH)
        {
            trait = GetFreezeDuration();
        }

        return trait;
    }
}
