/*
 * Holds one player's saved account state: UTC tick dates, currency and diamonds, the current ball,
 * cabinet and mode, unlocked item ids, inventory snapshots and achievement state. Each scalar
 * setter raises _isDirty only when the value actually changes. GetIsDirty also reports the
 * lifetime totals' own flag, and SetIsDirty writes both flags, so a saver can check the state and
 * then reset it with one call. Inventory entries are matched on generatedID. Achievements move
 * from the progress list to the unlocked list, and an id stays out of the progress list once it is
 * unlocked.
 */
using System.Collections.Generic;

public class AccountData
{
    /// <summary>
    /// Both dates are DateTime tick counts (100 ns units) in UTC and default to the moment the
    /// object is built.
    /// </summary>
    private long _accountCreationDate = System.DateTime.Now.ToUniversalTime().Ticks;
    private long _previousDailyRewardDate = System.DateTime.Now.ToUniversalTime().Ticks;
    private long _currency;
    private long _diamonds;
    private int _currentBallId;
    private string _currentCabinet = string.Empty;
    /// <summary>
    /// The default mode ORs two GameType values together; Clear restores the same combination.
    /// </summary>
    private GameType _currentMode = GameType.STATIC_HOOP | GameType.TIME_BASED;
    private CabinetMode _currentCabinetMode;
    /// <summary>
    /// Stays false until a tracked change happens; assigning a value equal to the current one
    /// leaves it unchanged.
    /// </summary>
    private bool _isDirty;

    private LifeTimeTotalData _lifetimeTotalData = new LifeTimeTotalData();
    private List<string> _unlockedItems = new List<string>();
    private List<InventoryItemData> _inventory = new List<InventoryItemData>();
    private List<TaskSaveData> _achievementProgress = new List<TaskSaveData>();
    private List<int> _unlockedAchievements = new List<int>();

    public long accountCreationDate
    {
        get{ return _accountCreationDate;  }
        set
        {
            if(_accountCreationDate != value)
            {
                _accountCreationDate = value;
                _isDirty = true;
            }
        }
    }

    public long previousDailyRewardDate
    {
        get { return _previousDailyRewardDate; }
        set
        {
            if (_previousDailyRewardDate != value)
            {
                _previousDailyRewardDate = value;
                _isDirty = true;
            }
        }
    }

    public long currency
    {
        get { return _currency; }
        set
        {
            if (_currency != value)
            {
                _currency = value;
                _isDirty = true;
            }
        }
    }

    public long diamonds
    {
        get { return _diamonds; }
        set
        {
            if (_diamonds != value)
            {
                _diamonds = value;
                _isDirty = true;
            }
        }
    }

    public int currentBallId
    {
        get { return _currentBallId; }
        set
        {
            if (_currentBallId != value)
            {
                _currentBallId = value;
                _isDirty = true;
            }
        }
    }

    public string currentCabinet
    {
        get { return _currentCabinet; }
        set
        {
            if (_currentCabinet != value)
            {
                _currentCabinet = value;
                _isDirty = true;
            }
        }
    }

    public GameType currentMode
    {
        get { return _currentMode; }
        set
        {
            if (_currentMode != value)
            {
                _currentMode = value;
                _isDirty = true;
            }
        }
    }

    public CabinetMode currentCabinetMode
    {
        get { return _currentCabinetMode; }
        set
        {
            if (_currentCabinetMode != value)
            {
                _currentCabinetMode = value;
                _isDirty = true;
            }
        }
    }

    public LifeTimeTotalData lifetimeTotalData
    {
        get { return _lifetimeTotalData;  }
        set
        {
            // Copies into the existing instance instead of swapping the reference, so anyone
            // holding the getter's result keeps seeing current data. It marks the account dirty
            // even if nothing differs.
            _lifetimeTotalData.CopyFrom(value);
            _isDirty = true;
        }
    }

    /// <summary>
    /// The list setters replace the reference and do not raise _isDirty. The item-unlock methods
    /// below tolerate a null list; the other list methods do not check.
    /// </summary>
    public List<string> unlockedItems
    {
        get{ return _unlockedItems; }
        set{ _unlockedItems = value; }
    }
    public List<InventoryItemData> inventory
    {
        get { return _inventory; }
        set { _inventory = value; }
    }
    public List<TaskSaveData> achievementProgress
    {
        get { return _achievementProgress; }
        set { _achievementProgress = value; }
    }
    public List<int> unlockedAchievements
    {
        get { return _unlockedAchievements; }
        set { _unlockedAchievements = value; }
    }

    /// <summary>
    /// Goes through the property setters, so only fields that really change raise _isDirty.
    /// previousDailyRewardDate is left as it is. The four lists are emptied in place, and emptying
    /// them does not by itself mark the account dirty.
    /// </summary>
    public void Clear()
    {
        accountCreationDate = System.DateTime.Now.ToUniversalTime().Ticks;
        currency = 0;
        diamonds = 0;
        currentBallId = 0;
        currentCabinet = string.Empty;
        currentMode = GameType.STATIC_HOOP | GameType.TIME_BASED;
        currentCabinetMode = CabinetMode.Static;

        // The lifetime totals track their own dirty state, which GetIsDirty reads.
        lifetimeTotalData.Clear();

        _unlockedItems.Clear();
        _inventory.Clear();
        _achievementProgress.Clear();
        _unlockedAchievements.Clear();
    }

    public bool GetIsDirty()
    {
        // True if this object or the lifetime totals changed since the last SetIsDirty(false).
        return _isDirty || lifetimeTotalData.GetIsDirty();
    }

    public void SetIsDirty(bool dirty)
    {
        _isDirty = dirty;
        // Propagating the flag means one SetIsDirty(false) after a save resets both levels.
        lifetimeTotalData.SetIsDirty(dirty);
    }

    public void UnlockItem(string itemID)
    {
        // Duplicates are ignored: unlocking an id that is already present changes nothing and does
        // not mark the account dirty.
        if (_unlockedItems != null && !_unlockedItems.Contains(itemID))
        {
            _unlockedItems.Add(itemID);
            _isDirty = true;
        }
    }

    public void LockItem(string itemID)
    {
        if (_unlockedItems != null && _unlockedItems.Contains(itemID))
        {
            _unlockedItems.Remove(itemID);
            _isDirty = true;
        }
    }

    public bool CheckItemUnlocked(string itemID)
    {
        return _unlockedItems != null && _unlockedItems.Contains(itemID);
    }

    /// <summary>
    /// Upserts by generatedID. A linear search looks for an entry whose uniqueId matches; if none
    /// exists, a new entry is appended. Every field is then overwritten from the live item, and the
    /// account is always marked dirty.
    /// </summary>
    public void SetInventoryItemData(CollectableItemData data)
    {
        int generatedID = data.generatedID;
        InventoryItemData inventoryItem = null;
        for(int i = 0, count = _inventory.Count; i < count; ++i)
        {
            if(_inventory[i].uniqueId == generatedID)
            {
                inventoryItem = _inventory[i];
                break;
            }
        }

        if (inventoryItem == null)
        {
            inventoryItem = new InventoryItemData();
            _inventory.Add(inventoryItem);
        }

        // The shared generation data turns a raw stat into a normalized value for the given item
        // type and grade.
        ItemGenerationData gen = ItemGenerationData.instance;

        inventoryItem.itemId = data.id;
        inventoryItem.uniqueId = data.generatedID;
        inventoryItem.itemGrade = data.itemGrade;
        inventoryItem.normalizedLevelProgress = data.GetNormalizedLevelProgress();
        inventoryItem.isSellable = data.isSellable;

        // Any item that is not a BallItemData is normalized with ModItemData's tables.
        System.Type type = data is BallItemData ? typeof(BallItemData) : typeof(ModItemData);

        // InverseLerp maps itemLevel into 0..1 over 0..maxLevel and clamps the result; for
        // example, level 3 of max 6 gives 0.5.
        inventoryItem.normalizedLevel = UnityEngine.Mathf.InverseLerp(0, data.maxLevel, data.itemLevel);
        inventoryItem.normalizedMaxLevel = gen.GetNormalizedStat(type, BallCardStatList.LEVEL_STAT_HASH, data.maxLevel, data.itemGrade);
        inventoryItem.normalizedBallCount = gen.GetNormalizedStat(type, BallCardStatList.BALL_COUNT_STAT_HASH, data.GetBallCount(), data.itemGrade);
        inventoryItem.normalizedAimAssist = gen.GetNormalizedStat(type, BallCardStatList.AIM_STAT_HASH, data.GetAssistedAim(), data.itemGrade);
        inventoryItem.normalizedScoreMult = gen.GetNormalizedStat(type, BallCardStatList.SCORE_MULTIPLIER_STAT_HASH, data.GetScoreMultiplier(), data.itemGrade);
        inventoryItem.normalizedCurrencyMult = gen.GetNormalizedStat(type, BallCardStatList.CURRENCY_MULTIPLIER_STAT_HASH, data.GetCurrencyMultiplier(), data.itemGrade);
        inventoryItem.normalizedFreezeDuration = gen.GetNormalizedStat(type, BallCardStatList.FREEZE_TIME_STAT_HASH, data.GetFreezeDuration(), data.itemGrade);

        // Scale, weight and mods are recorded only for balls. A mod entry keeps its existing
        // values, which are 1 for scale and weight on a new entry.
        if (data is BallItemData)
        {
            BallItemData ballData = data as BallItemData;

            inventoryItem.normalizedScale = gen.GetNormalizedStat(type, BallCardStatList.ITEM_SCALE_STAT_HASH, ballData.ballScale, data.itemGrade);
            inventoryItem.normalizedWeight = gen.GetNormalizedStat(type, BallCardStatList.ITEM_WEIGHT_STAT_HASH, ballData.ballWeight, data.itemGrade);

            // The list is replaced rather than merged, so it always mirrors the ball's current
            // installed-mod ids.
            inventoryItem.equippedMods.Clear();
            inventoryItem.equippedMods.AddRange(ballData.GetInstalledModIDs());
        }

        _isDirty = true;
    }

    public void RemoveInventoryItem(int generatedID)
    {
        // Removes only the first matching entry. An id that is not found changes nothing and does
        // not mark the account dirty.
        for (int i = 0, count = _inventory.Count; i < count; ++i)
        {
            if (_inventory[i].uniqueId == generatedID)
            {
                _inventory.RemoveAt(i);
                _isDirty = true;
                break;
            }
        }
    }

    /// <summary>
    /// Moves an achievement from in progress to unlocked: it drops the first progress entry with
    /// that id, then adds the id once. No achievement method here sets _isDirty.
    /// </summary>
    public void UnlockAchievement(int id)
    {
        for (int i = 0, count = _achievementProgress.Count; i < count; ++i)
        {
            if (_achievementProgress[i].id == id)
            {
                _achievementProgress.RemoveAt(i);
                break;
            }
        }

        if (!_unlockedAchievements.Contains(id))
        {
            _unlockedAchievements.Add(id);
        }
    }

    public void LockAchievement(int id)
    {
        if (_unlockedAchievements.Contains(id))
        {
            _unlockedAchievements.Remove(id);
        }
    }

    public void SaveAchievementProgress(TaskData taskData)
    {
        // Unlocked achievements are skipped, so no progress entry comes back after an unlock.
        if (HasUnlockedAchievement(taskData.id))
        {
            return;
        }

        TaskSaveData saveData = null;

        for (int i = 0, count = _achievementProgress.Count; i < count; ++i)
        {
            if(_achievementProgress[i].id == taskData.id)
            {
                saveData = _achievementProgress[i];
                break;
            }
        }

        // On the first save for this task id, a new entry is created and appended.
        if (saveData == null)
        {
            saveData = new TaskSaveData();
            saveData.id = taskData.id;
            _achievementProgress.Add(saveData);
        }

        // The stored progress is replaced wholesale by the task's current full progress.
        saveData.progress.Clear();
        saveData.progress.AddRange(taskData.GetFullProgress()); 
    }

    /// <summary>
    /// Returns a new array copied from the saved progress. It returns null when the id has never
    /// been saved or was removed on unlock.
    /// </summary>
    public double[] LoadAchievementProgress(int id)
    {
        for (int i = 0, count = _achievementProgress.Count; i < count; ++i)
        {
            if(_achievementProgress[i].id == id)
            {
                return _achievementProgress[i].progress.ToArray();
            }
        }

        return null;
    }

    public bool HasUnlockedAchievement(int id)
    {
        return _unlockedAchievements.Contains(id);
    }
}
