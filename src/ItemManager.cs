/*
 * Holds the game's item catalog and the player's collectable inventory in a lazily created
 * singleton that survives scene loads. LoadItemData starts a coroutine that downloads a
 * comma-separated tester list and loads the catalog from resources. It then indexes each cabinet,
 * cabinet mode, premium item and card pack by id, and only after that rebuilds the inventory from
 * save data and sets inventoryLoaded. Lock states live on the catalog objects and are re-derived
 * from the saved unlocked-id list whenever an item is locked or unlocked. Inventory changes are
 * pushed to the save manager, the UI models and task and leaderboard reporting.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class ItemManager : MonoBehaviour {
  private static ItemManager _instance;
  /// <summary>
  /// Only this getter assigns _instance. On first access it creates a new GameObject marked
  /// DontDestroyOnLoad, so the manager persists across scene changes.
  /// </summary>
  public static ItemManager instance {
    get {
      if (_instance == null) {
        _instance = new GameObject("ItemManager").AddComponent<ItemManager>();
		DontDestroyOnLoad (_instance.gameObject);
      }
      return _instance;
    }
  }

  /// <summary>
  /// The catalog is filled by LoadItemDataCoroutine. The catalog accessors below dereference it
  /// without a null check, so they may only be used after loading.
  /// </summary>
  private ItemDataList _itemDataList = null;
  /// <summary>
  /// Owned collectables keyed by generatedID. LoadInventory rebuilds it, and AddInventoryItem
  /// creates it if an item is added first.
  /// </summary>
  private Dictionary<int, CollectableItemData> _inventoryDictionary = null;
  /// <summary>
  /// Holds every purchasable catalog entry keyed by its string id: cabinets, their moving and
  /// special mode entries, premium items and card packs. Any id repeated across these lists makes
  /// Dictionary.Add throw during loading.
  /// </summary>
  private Dictionary<string, PurchasableItemData> _purchasableItemDictionary = null;
  /// <summary>
  /// Account names parsed from the downloaded tester file. It stays null when the download returned
  /// no text, and then every tester check fails.
  /// </summary>
  private List<string> _testAccounts = null;

  /// <summary>
  /// Holds the running tester-reward coroutine, or null when none runs. CheckTesterRewards tests it
  /// so that only one check runs at a time.
  /// </summary>
  private IEnumerator _checkRewardsCoroutine = null;

  /// <summary>
  /// Set false when loading starts and true only at the end of LoadInventory. The tester reward
  /// coroutine polls it.
  /// </summary>
  public bool inventoryLoaded { get; private set; }
  
  /// <summary>
  /// Filters the inventory values into a new list on each access. Callers may change the list, but
  /// each call allocates, and it throws if the inventory was never created.
  /// </summary>
  public List<BallItemData> ballInventory {
    get { return _inventoryDictionary.Values.OfType<BallItemData>().ToList<BallItemData>(); }
  }
  
  public List<ModItemData> modInventory {
	get { return _inventoryDictionary.Values.OfType<ModItemData>().ToList<ModItemData>(); }
  }
  
  public List<CabinetItemData> cabinetItems {
    get { return _itemDataList.cabinetItemDataList; }
  }
  
  public List<PremiumItemData> premiumItems {
    get { return _itemDataList.premiumItemDataList; }
  }
  
  public List<CardPackData> cardPacks {
    get { return _itemDataList.cardPackItemList; }
  }

  /// <summary>
  /// Derived from saved unlocks during the lock-verification passes rather than stored directly.
  /// </summary>
  public bool removeAdsPurchased { get; private set; }

  void Awake() {
    // Tester rewards are checked each time the user signs in.
    SocialPlatforms.onSignInStatusChangedEvent += OnSignInStatusChanged;
  }

  /// <summary>
  /// Handles the sign in status changed event.
  /// </summary>
  /// <param name="signedIn">If set to <c>true</c> signed in.</param>
  void OnSignInStatusChanged(bool signedIn) {
    if (signedIn) {
      CheckTesterRewards();
    }
  }
  
  /// <summary>
  /// Releases the dictionaries and the catalog on quit, then destroys the manager's GameObject.
  /// </summary>
  void OnApplicationQuit() {
    if (_inventoryDictionary != null) {
      _inventoryDictionary.Clear();
      _inventoryDictionary = null;
    }
    
    if (_purchasableItemDictionary != null) {
      _purchasableItemDictionary.Clear();
      _purchasableItemDictionary = null;
    }
    
    if (_itemDataList != null) {
      _itemDataList.Destroy();
      _itemDataList = null;
    }

    Destroy(gameObject);
  }

  #region Premium Items
  public int GetRewardVideoAmount() {
    return _itemDataList.videoRewardAmount;
  }
  
  /// <summary>
  /// Adds the reward to the saved currency, animates the display from the old total to the new one,
  /// then persists. Example: with currency 500 and a reward of 50, the display animates from 500 to
  /// 550 and 550 is saved.
  /// </summary>
  public void RewardVideo(int rewardValue) {
    long currentCurrency = SaveLoadManager.instance.currency;
    long newCurrency = currentCurrency + rewardValue;

    CurrencyTabModel.instance.UpdateCurrencyOverTime(currentCurrency, newCurrency, 1.0f, 1.0f);
    SaveLoadManager.instance.currency = newCurrency;
    SaveLoadManager.instance.SaveData();
  }
  
  /// <summary>
  /// Looks up the premium item by store SKU and lets that item apply its own reward. An unknown SKU
  /// is ignored.
  /// </summary>
  public void RewardPremiumItem(string sku) {
    PremiumItemData itemData = GetPremiumItemFromSku(sku);
    if (itemData != null) {
      itemData.RewardItem();
    }
  }
  
  public void RevokePremiumItem(string sku) {
    PremiumItemData itemData = GetPremiumItemFromSku(sku);
    if (itemData != null) {
      itemData.RevokeItem();
    }
  }

  /// <summary>
  /// Linear search comparing googlePlayID. It returns the first match, or null if none matches.
  /// </summary>
  private PremiumItemData GetPremiumItemFromSku(string sku) {
    for (int i = 0, count = premiumItems.Count; i < count; i++) {
      if (premiumItems[i].googlePlayID == sku) {
        return premiumItems[i];
      }
    }
    
    return null;
  }
  #endregion

  #region Inventory
  /// <summary>
  /// Returns null both before the inventory exists and when the id is absent.
  /// </summary>
  public CollectableItemData GetInventoryItemFromGeneratedID(int id) {
    if (_inventoryDictionary != null) {
      if (_inventoryDictionary.ContainsKey(id)) {
        return _inventoryDictionary[id];
      }
    }
    return null;
  }
  
  /// <summary>
  /// Falls back to the default ball when the saved selection is not in the inventory. If the saved
  /// id belongs to a non-ball item, the as-cast returns null.
  /// </summary>
  public BallItemData GetSelectedBall() {
    int selectedBallID = SaveLoadManager.instance.currentBallId;
    if (_inventoryDictionary == null || !_inventoryDictionary.ContainsKey(selectedBallID)) {
      return GetDefaultBall();
    }
    return (_inventoryDictionary[selectedBallID] as BallItemData);
  }
  
  /// <summary>
  /// The default is the first ball found in dictionary enumeration order. Only when the inventory
  /// holds no ball is a new one generated, added and saved, so later calls find that ball.
  /// </summary>
  public BallItemData GetDefaultBall() {
    BallItemData defaultBallData = null; 
    if (_inventoryDictionary != null) {
      foreach (CollectableItemData itemData in _inventoryDictionary.Values) {
        if (itemData is BallItemData) {
          defaultBallData = itemData as BallItemData;
          break;
        } 
      }
    }

    if (defaultBallData == null) {
      defaultBallData = _itemDataList.itemGenerationData.GenerateDefaultBall();
      AddInventoryItem(defaultBallData, true);
    }
    
    return defaultBallData;
  }
  
  public CollectableItemData GetRandomCollectableFromItemGrade(CollectableItemData.ITEM_GRADE itemGrade, System.Type itemType) {
    return _itemDataList.itemGenerationData.GenerateRandomItem(itemGrade, itemType);
  }
  
  public CollectableItemData[] GetRandomCollectablesFromItemGrade(CollectableItemData.ITEM_GRADE itemGrade, int numItems) {
    return _itemDataList.itemGenerationData.GenerateRandomItems(itemGrade, numItems);
  }
  #endregion
  #region Cabinet
  /// <summary>
  /// Returns null before loading, the first free cabinet for a null or empty id, and otherwise the
  /// mapped entry cast to CabinetItemData.
  /// </summary>
  public CabinetItemData GetCabinetFromID(string id) {
    if (_purchasableItemDictionary == null) {
      return null;
    }

    if (id == null || id.Length == 0) {
      return GetDefaultCabinet();
    }

    if (_purchasableItemDictionary.ContainsKey(id)) {
      return _purchasableItemDictionary[id] as CabinetItemData;
    }

    return null;
  }

  /// <summary>
  /// Returns the first cabinet whose purchaseType equals Free exactly, or null.
  /// VerifyLockedStateHelper instead tests the Free bit.
  /// </summary>
  public CabinetItemData GetDefaultCabinet() {
    foreach (CabinetItemData itemData in cabinetItems) {
      if (itemData.purchaseType == PurchaseType.Free) {
        return itemData;
      }
    }
    return null;
  }

  /// <summary>
  /// Scans cabinets in order and classifies the id by which of a cabinet's three ids it matches:
  /// the cabinet's own id gives Static, its moving mode gives Moving and its special mode gives
  /// Special. Unknown, null or empty ids and an unloaded catalog all fall back to Static.
  /// </summary>
  public CabinetMode GetCabinetModeFromID(string modeID) {
    if (_purchasableItemDictionary == null || modeID == null || modeID.Length == 0) {
      return CabinetMode.Static;
    }
    
    foreach (CabinetItemData item in cabinetItems) {
      if (item.id.Equals(modeID)) {
        return CabinetMode.Static;
      } else if (item.modeMovingItemData.id.Equals(modeID)) {
        return CabinetMode.Moving;
      } else if (item.modeSpecialItemData.id.Equals(modeID)) {
        return CabinetMode.Special;
      }
    }

    return CabinetMode.Static;
  }
  #endregion
  
  /// <summary>
  /// Linear scan of all purchasable items for a matching resourceID. It returns an empty string
  /// when none matches and needs the catalog loaded.
  /// </summary>
  public string GetItemIDFromResourceString(string resourceString) {
    foreach (PurchasableItemData itemData in _purchasableItemDictionary.Values) {
      if (itemData.resourceID == resourceString) {
        return itemData.id;
      }
    }
    return string.Empty;
  }
  
  public PurchasableItemData GetItemFromID(string id) {
    if (_purchasableItemDictionary != null && id != null) {
      if (_purchasableItemDictionary.ContainsKey(id)) {
        return _purchasableItemDictionary[id];
      }
    }
    return null;
  }
  
  /// <summary>
  /// Unlocks by id. For game items it then refreshes the mode and cabinet selection models.
  /// </summary>
  public void UnlockPurchasableItem(PurchasableItemData itemData) {
    UnlockPurchasableItem(itemData.id); 
    if (itemData is GameItemData) {
      ModeSelectModel.instance.UpdateModes(itemData as GameItemData);
      CabinetSelectModel.instance.UpdateCabinets(itemData as GameItemData);
    }
  }
  
  /// <summary>
  /// Marks the entry unlocked, records it in the save data, then re-derives lock states from the
  /// saved list. A null or unknown id does nothing.
  /// </summary>
  public void UnlockPurchasableItem(string id) {
    if (_purchasableItemDictionary != null && id != null) {
      if (_purchasableItemDictionary.ContainsKey(id)) {
        _purchasableItemDictionary[id].isLocked = false;
        SaveLoadManager.instance.UnlockItem(id);
        VerifyLockStates();
      }
    }
  }
  
  /// <summary>
  /// Mirror of UnlockPurchasableItem: marks the entry locked, updates the save data and re-runs
  /// verification.
  /// </summary>
  public void LockPurchasableItem(string id) {
    if (_purchasableItemDictionary != null && id != null) {
      if (_purchasableItemDictionary.ContainsKey(id)) {
        _purchasableItemDictionary[id].isLocked = true;
        SaveLoadManager.instance.LockItem(id);
        VerifyLockStates();
      }
    }
  }
  
  /// <summary>
  /// Reads the saved unlocked-id list once and applies it first to premium items, then to cabinets
  /// and their modes.
  /// </summary>
  public void VerifyLockStates() {
    List<string> unlockedItems = SaveLoadManager.instance.unlockedItems;
    VerifyPremiumLockStates(unlockedItems);
    VerifyCabinetLockStates(unlockedItems);
  }
  
  /// <summary>
  /// Only clears locks. Premium items whose id is in the saved list become unlocked, and an
  /// unlocked RemoveAds item sets removeAdsPurchased. Items not in the list keep their current
  /// state.
  /// </summary>
  public void VerifyPremiumLockStates(List<string> savedUnlockedItems) {
    foreach (PremiumItemData itemData in premiumItems) {
      if (savedUnlockedItems.Contains(itemData.id)) {
        itemData.isLocked = false;
        
        if (itemData.purchaseType == PurchaseType.RemoveAds) {
          removeAdsPurchased = !itemData.isLocked;
        }
      }
    }
  }
  
  /// <summary>
  /// Each cabinet and both of its mode entries are re-evaluated from a locked start.
  /// </summary>
  public void VerifyCabinetLockStates(List<string> savedUnlockedItems) {
    foreach (CabinetItemData itemData in cabinetItems) {
      VerifyLockedStateHelper(itemData, savedUnlockedItems);
      VerifyLockedStateHelper(itemData.modeMovingItemData, savedUnlockedItems);
      VerifyLockedStateHelper(itemData.modeSpecialItemData, savedUnlockedItems);
    }
  }
  
  /// <summary>
  /// Starts from locked, then unlocks when the id was saved as unlocked or the purchaseType has the
  /// Free bit set. Otherwise it unlocks when any saved premium item's purchaseType shares a bit
  /// with this item's, so one premium purchase can unlock every entry that carries its flag.
  /// </summary>
  private void VerifyLockedStateHelper(PurchasableItemData itemData, List<string> savedUnlockedItems) {
    itemData.isLocked = true;
    
    // Bitwise test, so a combined purchase type that includes Free counts as free.
    if (savedUnlockedItems.Contains(itemData.id) || ((int)itemData.purchaseType & (int)PurchaseType.Free) > 0) {
      itemData.isLocked = false;
    } else {
      foreach (PremiumItemData premiumItemData in premiumItems) {
        if (savedUnlockedItems.Contains(premiumItemData.id) && 
            ((int)premiumItemData.purchaseType & (int)itemData.purchaseType) > 0) {
          itemData.isLocked = false;
        }
        
        if (itemData.purchaseType == PurchaseType.RemoveAds) {
          removeAdsPurchased = !itemData.isLocked;
        }
      }
    }
  }
  
  #region Loading
  /// <summary>
  /// Clears inventoryLoaded before the coroutine starts, so waiters such as the tester reward check
  /// hold until the reload finishes.
  /// </summary>
  public void LoadItemData() {
    inventoryLoaded = false;
    StartCoroutine(LoadItemDataCoroutine());
  }
  
  public IEnumerator LoadItemDataCoroutine() {
    WWW request = new WWW("https://files.example/UltimateArcadeBasketball/GameData/Testers.dat");

    // All catalog loading below waits on this download.
    yield return request;

    // The tester list is parsed only once per session, and later reloads keep the first list.
    if (_testAccounts == null) {
      if (request.text != null && request.text.Length > 0) {
	  // The downloaded text goes through ReverseEncodeString and is then split on commas into
	  // account names.
	  string[] testers = AlvaRa.StringExtensions.ReverseEncodeString(request.text).Split(',');
        
	  _testAccounts = new List<string>();
        
        for (int i = 0, count = testers.Length; i < count; i++) {
          _testAccounts.Add(testers[i]);
        }
      }
    }

    if (_purchasableItemDictionary == null) {
      _purchasableItemDictionary = new Dictionary<string, PurchasableItemData>(); 
    }
    // Cleared so a reload does not hit duplicate-key exceptions from Add.
    _purchasableItemDictionary.Clear();
    
    _itemDataList = AlvaRa.Utilities.LoadJDFObjectFromResources<ItemDataList>("ItemDataList");
    _itemDataList.itemGenerationData.Init();
    
    if (_itemDataList != null) {
      List<CabinetItemData> cabinetItemList = _itemDataList.cabinetItemDataList;
      if (cabinetItemList != null) {
        for (int i = 0, count = cabinetItemList.Count; i < count; i++) {
          // Each cabinet adds three entries: itself and its moving and special mode data. Mode ids
          // can then be looked up like any other item.
          _purchasableItemDictionary.Add(cabinetItemList[i].id, cabinetItemList[i]);
          _purchasableItemDictionary.Add(cabinetItemList[i].modeMovingItemData.id, cabinetItemList[i].modeMovingItemData);
          _purchasableItemDictionary.Add(cabinetItemList[i].modeSpecialItemData.id, cabinetItemList[i].modeSpecialItemData);
        }
      }
      
      List<PremiumItemData> premiumItemList = _itemDataList.premiumItemDataList;
      if (premiumItemList != null) {
        for (int i = 0, count = premiumItemList.Count; i < count; i++) {
          _purchasableItemDictionary.Add(premiumItemList[i].id, premiumItemList[i]);
        }
      }

      List<CardPackData> cardPackList = _itemDataList.cardPackItemList;
      if (cardPackList != null) {
        for (int i = 0, count = cardPackList.Count; i < count; i++) {
          _purchasableItemDictionary.Add(cardPackList[i].id, cardPackList[i]);
        }
      }
      
      // Load invetory last since some will undoubtedly reference item data
      LoadInventory();
    }
  }
  
  /// <summary>
  /// Rebuilds the inventory from save entries through the item generator without saving them again,
  /// ensures there is at least one ball, and repairs installed mod ids on every ball. It then
  /// dispatches counts and sets inventoryLoaded.
  /// </summary>
  public void LoadInventory() {
    if (_inventoryDictionary == null) {
      _inventoryDictionary = new Dictionary<int, CollectableItemData>();
    }
    _inventoryDictionary.Clear();
    
    bool hasDefaultBall = false;
    List<InventoryItemData> inventoryItemsFromSave = SaveLoadManager.instance.inventory;
    
    for (int i = 0, count = inventoryItemsFromSave.Count; i < count; i++) {
      CollectableItemData itemData = _itemDataList.itemGenerationData.GenerateItemData(inventoryItemsFromSave[i]);
      AddInventoryItem(itemData, false);
      
      // Set when any saved item is a ball, not only a default one.
      if (itemData is BallItemData) {
        hasDefaultBall = true;
      }
    }
    
    if (!hasDefaultBall) {
      // Only this generated ball is saved. Because saveItem is true, this also dispatches
      // inventory events before the final dispatch.
      AddInventoryItem(ItemGenerationData.instance.GenerateDefaultBall(), true);
    }

    List<BallItemData> ballList = ballInventory;
    for (int i = 0, count = ballList.Count; i < count; i++) {
      BallItemData ball = ballList[i];
      ball.ValidateInstalledModIDs(); // Fix any incorrectly installed mods
    }

    DispatchInventoryEvents();
    inventoryLoaded = true;
  }
  #endregion

  #region Reward for Testers
  
  /// <summary>
  /// Does nothing while a check is running. The coroutine clears the field when it ends, so the
  /// next sign-in can check again.
  /// </summary>
  public void CheckTesterRewards() {
	if (_checkRewardsCoroutine == null) {
       _checkRewardsCoroutine = CheckTesterRewardsCoroutine();
       StartCoroutine(_checkRewardsCoroutine);
	}
  }
  
  private IEnumerator CheckTesterRewardsCoroutine() {
    // Wait until loaded.
    while (!inventoryLoaded) {
      yield return null;
    }
    
    // Clears the running marker and exits when the tester list is missing or the signed-in user
    // name is not in it.
    if (_testAccounts == null || !_testAccounts.Contains(SocialPlatforms.instance.GetUserName())) {
      _checkRewardsCoroutine = null;
      yield break;
    }

    // A reward ball is generated on each check but kept only if no owned item has the same id. The
    // test is on id, not generatedID, so any existing copy counts.
    BallItemData testerRewardBall = ItemGenerationData.instance.GenerateTesterRewardBall();
    bool rewardBallFound = false;
    foreach (CollectableItemData data in _inventoryDictionary.Values) {
      if (data.id == testerRewardBall.id) {
        rewardBallFound = true;
      }
    }
    
    if (!rewardBallFound) {
      AddInventoryItem(testerRewardBall, true);
      // Queues an award dialog entry for the new ball before ShowRewards is called below.
      AwardDialogModel.AddQueuedReward(new QueuedReward() { rewardType = TaskReward.REWARD_TYPE.ITEM, aspect = 0.715f, reward = testerRewardBall });
    } else {
      testerRewardBall = null;
    }
    
    // Waits one frame, then clears the marker and shows rewards. ShowRewards is called even when
    // no reward was queued.
    yield return null;
    _checkRewardsCoroutine = null;
    
    MainModel.instance.ShowRewards();
  }
  #endregion
  
  #region Modify

  /// <summary>
  /// Unknown ids are ignored. Removing a ball updates the ball selector. Removing any other item
  /// strips it from every ball's installed mods, re-verifies each ball, refreshes the UI and saves
  /// each ball again.
  /// </summary>
  public void RemoveInventoryItem(int generatedID) {
    if (_inventoryDictionary.ContainsKey(generatedID)) {
      CollectableItemData itemToRemove = _inventoryDictionary[generatedID];
      _inventoryDictionary.Remove(generatedID);
      
      SaveLoadManager.instance.RemoveInventoryItem(generatedID);
      InventoryModel.instance.RemoveItem(itemToRemove);

      if (itemToRemove is BallItemData) {
        BallSelectModel.instance.RemoveBall(itemToRemove as BallItemData);
      } else {
        List<BallItemData> ballList = ballInventory;
        for (int i = 0, count = ballList.Count; i < count; i++) {
          ballList[i].RemoveMod(itemToRemove as ModItemData);
          ballList[i].VerifyInstalledMods();
          
          BallSelectModel.instance.UpdateBall(ballList[i]);
          InventoryModel.instance.UpdateItem(ballList[i]);
          SaveLoadManager.instance.SetInventoryItem(ballList[i]);
        }
      }
    }
  }
  
  /// <summary>
  /// Events are dispatched once after the whole batch, because RemoveInventoryItem does not
  /// dispatch.
  /// </summary>
  public void RemoveInventoryItems(int[] generatedIDs) {
    if (generatedIDs == null || generatedIDs.Length == 0) {
      return;
    }
    
    for (int i = 0, count = generatedIDs.Length; i < count; i++) {
      RemoveInventoryItem(generatedIDs[i]);
    }

    DispatchInventoryEvents();
  }
  
  /// <summary>
  /// A duplicate generatedID keeps the existing entry, but the ball selector and the save are still
  /// given the passed object.
  /// </summary>
  public void AddInventoryItem(CollectableItemData item, bool saveItem) {
    if (_inventoryDictionary == null) {
      _inventoryDictionary = new Dictionary<int, CollectableItemData>();
    }
    
    if (!_inventoryDictionary.ContainsKey(item.generatedID)) {
      _inventoryDictionary.Add(item.generatedID, item);
    }
    
    // Skipped when BallSelectModel.instance is null.
    if (item is BallItemData && BallSelectModel.instance != null) {
      BallSelectModel.instance.AddBall(item as BallItemData);
    }
    
    // Unsaved adds, as used when rebuilding from save data, skip both persistence and event
    // dispatch. LoadInventory dispatches once at the end.
    if (saveItem) {
      SaveLoadManager.instance.SetInventoryItem(item);
      DispatchInventoryEvents();
    }
  }
  
  /// <summary>
  /// Publishes total and ball counts to task tracking, and reports the total inventory count as the
  /// career collection-count leaderboard score.
  /// </summary>
  public void DispatchInventoryEvents() {
    TaskEventDispatcher.UpdateInventoryCount(this, _inventoryDictionary.Count);
    TaskEventDispatcher.UpdateBallInventoryCount(this, ballInventory.Count);
    SocialPlatforms.instance.ReportScore(_inventoryDictionary.Count, TaskManager.instance.GetLeaderboardID(TaskData.GAME_TYPE.CAREER, TaskData.TASK_TRACK_TYPE.ACCUMULATIVE, TaskRequirement.TASK_REQUIREMENT.COLLECTION_COUNT));
  }
  #endregion
}
