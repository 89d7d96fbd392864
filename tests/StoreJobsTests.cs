/*
 * Drives the main menu screens by tapping named objects, and checks both the live managers and the
 * account reread from the save file. Boot(currency) starts the host and then fixes the balance.
 * Saved decodes the save file through SaveLoad and JsonUtil, so assertions see what persisted and
 * not only what is in memory. Add puts random bronze items into the inventory. Active, Background
 * and Stat read the visible UI.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Issue 4's collection and store jobs, each from the main menu through the example's title scene.
public class StoreJobsTests : HostTest
{
	static SaveLoadManager Save { get { return SaveLoadManager.instance; } }
	static ItemManager Items { get { return ItemManager.instance; } }

	void Boot(long currency)
	{
		Boot();
		// Setting currency after Boot overrides whatever balance the boot loaded.
		Save.currency = currency;
	}

	AccountData Saved()
	{
		// Each call rereads the file, so consecutive calls see the latest write.
		Assert.True(SaveLoad.LoadData(Path.Combine(folder, SaveLoad.SAVE_LOAD_FILENAME), out _, out string json));
		bool ok = true;
		return AlvaRa.JsonUtil.FromJson<AccountData>(json, ref ok);
	}

	static T Add<T>(string id = null) where T : CollectableItemData
	{
		T item;
		// With an id, generation repeats until an item with that id comes up. Without one, the
		// first generated item is used.
		do item = (T) ItemGenerationData.instance.GenerateRandomItem(CollectableItemData.ITEM_GRADE.BRONZE, typeof(T));
		while(id != null && item.id != id);
		Items.AddInventoryItem(item, true);
		return item;
	}

	/// <summary>
	/// Only active objects match, so inactive copies with the same name are skipped.
	/// </summary>
	static GameObject Active(string name) { return EngineHost.AllObjects.First(o => o.name == name && o.activeInHierarchy); }
	static Color Background(string button) { return Active(button).GetComponent<Image>().color; }
	static string Stat(string window, string row)
	{
		// Finds the stat row by object name under the window and reads its private value label
		// through Build.Get.
		return Build.Get<Text>(Active(window).transform.GetComponentsInChildren<BallCardStat>().First(s => s.name == row), "_statValueLabel").text;
	}
	static string Name(ItemDataBase item) { return LocalizationManager.GetLocalizedString(item.stringNameID); }

	[Fact]
	public void CabinetSelectListsUnlocksAndSavesTheChosenCabinet()
	{
		Boot(2500);
		Tap("Cabinets");
		Assert.Contains("[SelectableItem 0] Arcade", host.Describe());
		Tap("SelectableItem 1");
		Assert.Contains("x 2000", host.Describe());
		// The street cabinet costs 2000, so 2500 drops to 500. Both the unlock and the new balance
		// must reach the saved account.
		Tap("Unlock");
		Assert.Equal(500, Save.currency);
		Assert.False(Items.GetCabinetFromID("cabinet_street").isLocked);
		Assert.Contains("cabinet_street", Saved().unlockedItems);
		Assert.Equal(500, Saved().currency);

		// Reselecting the cabinet after the unlock must no longer show its price.
		Tap("SelectableItem 0", "SelectableItem 1");
		Assert.DoesNotContain("x 2000", host.Describe());
		host.Back();
		Assert.Equal("cabinet_street", MainModel.instance.selectedCabinetData.id);
		Application.Quit();
		// The chosen cabinet is checked in the file only after Application.Quit.
		Assert.Equal("cabinet_street", Saved().currentCabinet);
	}

	[Fact]
	public void LockedItemCannotBeUnlockedWithTooLittleCurrency()
	{
		Boot(100);
		Tap("Cabinets", "SelectableItem 1");
		// With 100 coins the Unlock button shows as off and grey, and tapping it changes neither
		// currency nor lock state.
		Assert.Contains("[Unlock (off)]", host.Describe());
		Assert.Equal(Globals.GREY_BACKGROUND, Background("Unlock"));
		Tap("Unlock");
		Assert.Equal(100, Save.currency);
		Assert.True(Items.GetCabinetFromID("cabinet_street").isLocked);
		host.Back();
		Assert.Equal("cabinet_arcade", Save.currentCabinet);
	}

	[Fact]
	public void ModeSelectUnlocksAndKeepsTheChosenMode()
	{
		Boot(600);
		Tap("Modes");
		string shown = host.Describe();
		Assert.Contains("Static Hoop", shown);
		Assert.Contains("Moving Hoop", shown);
		Assert.Contains("Special", shown);
		Tap("SelectableItem 1");
		// The moving mode costs 500, so 600 becomes 100. Its unlock id is the cabinet id followed
		// by the mode.
		Assert.Contains("x 500", host.Describe());
		Tap("Unlock");
		Assert.Equal(100, Save.currency);
		Assert.Contains("cabinet_arcade_moving", Saved().unlockedItems);
		host.Back();
		Assert.Equal(CabinetMode.Moving, Save.currentCabinetMode);
		Assert.Equal(CabinetMode.Moving, MainModel.instance.selectedCabinetMode);
	}

	[Fact]
	public void BallSelectEquipsSellsAndOpensModify()
	{
		Boot(0);
		BallItemData extra = Add<BallItemData>();
		Tap("Balls");
		Assert.Contains("[Sell (off)]", host.Describe());
		Tap("SelectableItem 1");
		// Tapping a ball equips it: both the saved ball id and MainModel's selected ball object
		// change.
		Assert.Equal(extra.generatedID, Save.currentBallId);
		Assert.Same(extra, MainModel.instance.selectedBallData);
		Tap("Sell");
		Assert.Contains("Sell Item", host.Describe());
		Tap("OK");
		// Starting from 0 makes the balance equal to the sell value. The ball must also be gone
		// from ItemManager and from the saved inventory.
		Assert.Equal(extra.GetSellValue(), Save.currency);
		Assert.Null(Items.GetInventoryItemFromGeneratedID(extra.generatedID));
		Assert.DoesNotContain(Saved().inventory, i => i.uniqueId == extra.generatedID);
		Assert.Contains("[Sell (off)]", host.Describe());
		Tap("Modify");
		Assert.True(ModifyModel.instance._isActive);
	}

	[Fact]
	public void ModifyInstallsModsWithinThePointCostAndClearsThem()
	{
		Boot(0);
		BallItemData ball = Items.GetSelectedBall();
		ModItemData score = Add<ModItemData>("mod_score"), other = Add<ModItemData>("mod_aim"), same = Add<ModItemData>("mod_score");
		// The ball's budget is 5. After the score mod (3), the aim mod would make 6 and is
		// refused. The second score mod would make only 4, so refusing it shows that a duplicate
		// mod is rejected even within budget.
		ball.pointCost = 5;
		score.pointCost = other.pointCost = 3;
		same.pointCost = 1;
		Tap("Balls", "Modify", "SelectableItem 0");
		Assert.Equal(new[] { score }, ball.GetInstalledMods());
		Assert.Equal(BallCardStatList.BallPercentString(ball.GetScoreMultiplier() + score.GetTotalScoreMultiplier()), Stat("BallStats", "ScoreMultiplier"));
		Tap("SelectableItem 1", "SelectableItem 2");
		Assert.Equal(new[] { score }, ball.GetInstalledMods());
		host.Back();
		// Backing out stores the installed mod's generated id in the ball's saved equippedMods.
		Assert.Equal(new[] { score.generatedID }, Save.inventory.First(i => i.uniqueId == ball.generatedID).equippedMods);
		Tap("Modify", "Clear");
		Assert.Empty(ball.GetInstalledMods());
		Assert.Equal(BallCardStatList.BallPercentString(ball.GetScoreMultiplier()), Stat("BallStats", "ScoreMultiplier"));
		// The saved equippedMods is checked only after Apply.
		Tap("Apply");
		Assert.Empty(Save.inventory.First(i => i.uniqueId == ball.generatedID).equippedMods);
	}

	[Fact]
	public void InventoryListsSellsAndFusesItems()
	{
		Boot(0);
		BallItemData extra = Add<BallItemData>();
		ModItemData target = Add<ModItemData>(), b = Add<ModItemData>(), c = Add<ModItemData>(), d = Add<ModItemData>();
		target.maxLevel = 3;
		Tap("Inventory");
		string shown = host.Describe();
		foreach(CollectableItemData item in new CollectableItemData[] { extra, target, b, c, d }) Assert.Contains(Name(item), shown);
		Tap("SelectableItem 1");
		Assert.Equal(BallCardStatList.BallPercentString(extra.GetTotalAssistedAim()), Stat("ItemStats", "Aim"));
		Tap("Sell", "OK");
		Assert.Equal(extra.GetSellValue(), Save.currency);
		Assert.DoesNotContain(Saved().inventory, i => i.uniqueId == extra.generatedID);

		// Picks entry 2 as the fuse target, then entries 3 to 5 as material. The level row shows 1
		// / 3 against maxLevel 3 before the fuse runs.
		Tap("SelectableItem 2", "Fuse", "SelectableItem 3", "SelectableItem 4", "SelectableItem 5");
		Assert.Equal("1 / 3", Stat("ItemStats", "Level"));
		ScrollableItemSelectionModel list = Build.Get<ScrollableItemSelectionModel>(InventoryModel.instance, "_itemScrollComponent");
		Assert.Equal(3, list.ValidateSelection().Length);
		Assert.Equal(list.selectedItems, list.ValidateSelection());
		Tap("FuseSelected");
		// Fusing three items raises the target to level 1 with levelProgress 100. The consumed
		// items leave ItemManager and the save.
		Assert.Equal(1, target.itemLevel);
		Assert.Equal(100, target.levelProgress);
		int[] saved = Saved().inventory.Select(i => i.uniqueId).ToArray();
		Assert.Contains(target.generatedID, saved);
		foreach(ModItemData fused in new[] { b, c, d })
		{
			Assert.Null(Items.GetInventoryItemFromGeneratedID(fused.generatedID));
			Assert.DoesNotContain(fused.generatedID, saved);
		}
		list.RemoveItems(list.selectableItemList);
		Assert.Empty(list.selectableItemList);
	}

	[Fact]
	public void CardPackIsBoughtOpenedAndCollected()
	{
		Boot(1000);
		int owned = Save.inventory.Count;
		Tap("Store");
		Assert.Contains("Bronze Pack", host.Describe());
		Tap("SelectableItem 0");
		Assert.Contains("250 Coins", host.Describe());
		Tap("Buy");
		Assert.Equal(750, Save.currency);
		// The pack costs 250, so 1000 becomes 750. Its three cards are saved at once, each with
		// normalizedScale between 0 and 1.
		Assert.Equal(owned + 3, Saved().inventory.Count);
		Assert.All(Saved().inventory, i => Assert.InRange(i.normalizedScale, 0, 1));
		Assert.True(OpenPackModel.instance._isActive);
		Tap("Pack");
		Assert.DoesNotContain(EngineHost.AllObjects, o => o.name == "CardPack(Clone)");
		// For each of the three cards, the first tap reveals its name and the second moves on.
		// Continue stays hidden until all three are done.
		for(int i = 0; i < 3; i++)
		{
			Assert.DoesNotContain("[Continue]", host.Describe());
			string name = Name(Active("Card(Clone)").GetComponent<CollectableSelectableItem>().itemData);
			Assert.DoesNotContain(name, host.Describe());
			Tap("Card(Clone)");
			Assert.Contains(name, host.Describe());
			Tap("Card(Clone)");
		}
		Tap("Continue");
		Assert.False(OpenPackModel.instance._isActive);
		Assert.True(StorePurchaseModel.instance._isActive);
	}

	[Fact]
	public void CardPackGivesItsGuaranteedTypesFirst()
	{
		Boot(2000);
		Tap("Store", "SelectableItem 3", "Buy");
		CollectableItemData[] cards = Active("Cards").transform.GetComponentsInChildren<CollectableSelectableItem>().Select(c => c.itemData).ToArray();
		// The fourth pack gives six platinum cards: the first two are balls and the third is a
		// mod.
		Assert.Equal(6, cards.Length);
		Assert.IsType<BallItemData>(cards[0]);
		Assert.IsType<BallItemData>(cards[1]);
		Assert.IsType<ModItemData>(cards[2]);
		Assert.All(cards, c => Assert.Equal(CollectableItemData.ITEM_GRADE.PLATINUM, c.itemGrade));
	}

	[Fact]
	public void CardPackCannotBeBoughtWithTooLittleCurrency()
	{
		Boot(100);
		int owned = Save.inventory.Count;
		Tap("Store", "SelectableItem 0");
		Assert.Equal(Globals.GREY_BACKGROUND, Background("Buy"));
		Tap("Buy");
		Assert.Equal(100, Save.currency);
		Assert.Equal(owned, Save.inventory.Count);
		Assert.False(OpenPackModel.instance._isActive);
	}

	[Fact]
	public void PremiumItemsGrantNothingUnpaidAndRewardWhenPaid()
	{
		Boot(0);
		Tap("Store", "PremiumTab");
		Assert.Contains("Store Unavailable", host.Describe());
		Tap("OK", "PacksTab", "PremiumTab", "SelectableItem 0", "Buy");
		Assert.Contains("Coin Pack", host.Describe());
		Assert.Equal(0, Save.currency);

		// Purchases are rewarded by calling RewardPurchase with product ids. After 2.5 seconds
		// both the 5000 coins and the ad removal must be in memory and in the save.
		MainModel.instance.RewardPurchase("currency_pack");
		MainModel.instance.RewardPurchase("remove_ads");
		host.Wait(2.5f);
		Assert.Equal(5000, Save.currency);
		Assert.True(Items.removeAdsPurchased);
		Assert.Contains("premium_remove_ads", Saved().unlockedItems);
		Assert.Equal(5000, Saved().currency);
	}

	[Fact]
	public void FreeCurrencyVideoAddsTheRewardCountingUp()
	{
		Boot(0);
		Tap("Store", "FreeCoins");
		Assert.Equal(200, Save.currency);
		long shown = long.Parse(Active("Coins").GetComponent<Text>().text);
		// The balance is 200 at once, but the label counts up, so it shows a value from 1 to 199
		// until half a second has passed.
		Assert.InRange(shown, 1, 199);
		host.Wait(0.5f);
		Assert.Equal("200", Active("Coins").GetComponent<Text>().text);
		Assert.Equal(200, Saved().currency);

		CurrencyTabModel.instance.UpdateCurrencyOverTime(200, 300, 0);
		host.Wait(2);
		// The label is found without the active filter because the currency tab has gone inactive
		// by then.
		Assert.Equal("300", EngineHost.AllObjects.First(o => o.name == "Coins").GetComponent<Text>().text);
		Assert.False(CurrencyTabModel.instance._isActive);
	}
}
