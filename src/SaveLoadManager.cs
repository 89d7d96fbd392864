/*
 * Keeps the player's account record in one AccountData object behind a lazily created singleton.
 * Its fields are exposed through pass-through properties, and item, inventory and achievement
 * calls are forwarded to it. LoadData replaces the record with JSON read from the save file
 * through the SaveLoad base, and SaveData writes it back only when the record reports itself
 * dirty. On quit, achievement progress is first pulled from TaskManager into the record and then
 * the record is saved, so progress changes reach disk in the same write.
 */
using System.Collections.Generic;
using UnityEngine;
using AlvaRa;

public class SaveLoadManager : SaveLoad
{
	static SaveLoadManager _instance;

	/// <summary>
	/// Starts as a fresh AccountData so every property works before LoadData runs; a successful
	/// load swaps in the loaded object.
	/// </summary>
	AccountData _accountData = new AccountData();

	public static SaveLoadManager instance
	{
		get
		{
			if(_instance == null)
			{
				// Created on first access as a new GameObject and kept across scene loads by
				// DontDestroyOnLoad, so every scene shares one record.
				_instance = new GameObject("SaveLoadManager").AddComponent<SaveLoadManager>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	void OnApplicationQuit()
	{
		// Must come before the save: TaskManager writes each achievement's progress into
		// _accountData through SaveAchievementProgress, and saving first would leave that progress
		// out of the file.
		TaskManager.instance.SaveAchievementProgress();
		if(_accountData.GetIsDirty())
		{
			SaveData();
			// SaveData does not reset the flag itself, so it is cleared here once the write has
			// been made.
			_accountData.SetIsDirty(false);
		}
		// Clearing the static reference lets a later access to instance build a new object instead
		// of returning this destroyed one.
		_instance = null;
		Destroy(gameObject);
	}

	//
	// Start - AccountData getters and setters
	//
	public long accountCreationDate { get { return _accountData.accountCreationDate; } set { _accountData.accountCreationDate = value; } }
	public long currency { get { return _accountData.currency; } set { _accountData.currency = value; } }
	public long diamonds  { get { return _accountData.diamonds; } set { _accountData.diamonds = value; } }
	public int currentBallId { get { return _accountData.currentBallId; } set { _accountData.currentBallId = value; } }
	public string currentCabinet { get { return _accountData.currentCabinet; } set { _accountData.currentCabinet = value; } }
	public GameType currentMode { get { return _accountData.currentMode; } set { _accountData.currentMode = value; } }
	public CabinetMode currentCabinetMode { get { return _accountData.currentCabinetMode; } set { _accountData.currentCabinetMode = value; } }

	public List<string> unlockedItems { get { return _accountData.unlockedItems; } }
	public List<InventoryItemData> inventory { get { return _accountData.inventory; } }

	/// <summary>
	/// Lifetime totals live in a nested lifetimeTotalData object; these properties read and write
	/// it directly.
	/// </summary>
	public long gamesPlayed { get { return _accountData.lifetimeTotalData.gamesPlayed; } set { _accountData.lifetimeTotalData.gamesPlayed = value; } }
	public long totalCurrency { get { return _accountData.lifetimeTotalData.totalCurrency; } set { _accountData.lifetimeTotalData.totalCurrency = value; } }
	public long totalScore { get { return _accountData.lifetimeTotalData.totalScore; } set { _accountData.lifetimeTotalData.totalScore = value; } }
	public long totalSwishes { get { return _accountData.lifetimeTotalData.totalSwishes; } set { _accountData.lifetimeTotalData.totalSwishes = value; } }
	public long totalBackboards { get { return _accountData.lifetimeTotalData.totalBackboards; } set { _accountData.lifetimeTotalData.totalBackboards = value; } }
	public long totalAirballs { get { return _accountData.lifetimeTotalData.totalAirballs; } set { _accountData.lifetimeTotalData.totalAirballs = value; } }
	public long totalBricks { get { return _accountData.lifetimeTotalData.totalBricks; } set { _accountData.lifetimeTotalData.totalBricks = value; } }
	public long totalBaskets { get { return _accountData.lifetimeTotalData.totalBaskets; } set { _accountData.lifetimeTotalData.totalBaskets = value; } }
	public long totalMisses { get { return _accountData.lifetimeTotalData.totalMisses; } set { _accountData.lifetimeTotalData.totalMisses = value; } }
	public long totalRimShots { get { return _accountData.lifetimeTotalData.totalRimShots; } set { _accountData.lifetimeTotalData.totalRimShots = value; } }
	public long onlineWins { get { return _accountData.lifetimeTotalData.onlineWins; } set { _accountData.lifetimeTotalData.onlineWins = value; } }
	public long onlineLosses { get { return _accountData.lifetimeTotalData.onlineLosses; } set { _accountData.lifetimeTotalData.onlineLosses = value; } }
	public long onlineTies { get { return _accountData.lifetimeTotalData.onlineTies; } set { _accountData.lifetimeTotalData.onlineTies = value; } }
	public long onlineDisconnects { get { return _accountData.lifetimeTotalData.onlineDisconnects; } set { _accountData.lifetimeTotalData.onlineDisconnects = value; } }
	public long onlineWinStreak { get { return _accountData.lifetimeTotalData.onlineWinStreak; } set { _accountData.lifetimeTotalData.onlineWinStreak = value; } }
	//
	// End - AccountData getters and setters
	//

	public void SetInventoryItem(CollectableItemData itemData)
	{
		if(itemData == null) { return; }
		_accountData.SetInventoryItemData(itemData);
	}

	public void RemoveInventoryItem(int generatedID)
	{
		// A generated ID of 0 is treated as no item and ignored.
		if(generatedID == 0) { return; }
		_accountData.RemoveInventoryItem(generatedID);
	}

	public void UnlockItem(string itemID) { _accountData.UnlockItem(itemID); }
	public void LockItem(string itemID) { _accountData.LockItem(itemID); }
	public bool CheckItemUnlocked(string itemID) 
	{ 
		return _accountData.CheckItemUnlocked(itemID); 
	}

	public void UnlockAchievement(int id) { _accountData.UnlockAchievement(id); }
	public void LockAchievement(int id) { _accountData.LockAchievement(id); }
	public void SaveAchievementProgress(TaskData taskData) { _accountData.SaveAchievementProgress(taskData); }
	public double[] LoadAchievementProgress(int id) { return _accountData.LoadAchievementProgress(id); }
	public bool HasUnlockedAchievement(int id) { return _accountData.HasUnlockedAchievement(id); }

	public void LoadData()
	{
		string[] tags;
		string jsonData;
		
		// The file sits under Application.persistentDataPath; when the read fails, the current
		// record is kept unchanged.
		bool isLoaded = SaveLoad.LoadData(Application.persistentDataPath + "/" + SaveLoad.SAVE_LOAD_FILENAME, out tags, out jsonData);
		if(isLoaded) 
		{
			_accountData = JsonUtil.FromJson<AccountData>(jsonData, ref isLoaded);
		}
	}

	public void SaveData()
	{
		// Returns without writing while the record is not dirty.
		if(!_accountData.GetIsDirty()) return;

		string jsonData = JsonUtil.ToJson(_accountData);
		SaveLoad.SaveData(jsonData, Application.persistentDataPath + "/" + SaveLoad.SAVE_LOAD_FILENAME);
	}

	public byte[] GetBytesFromData()
	{
		// Serialises the record whatever its dirty flag, so callers always get the current state
		// as bytes.
		string jsonData = JsonUtil.ToJson(_accountData);
		return SaveLoad.GetBytesFromData(jsonData);
	}
}
