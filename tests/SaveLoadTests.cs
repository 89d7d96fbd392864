using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveLoadTests : HostTest
{
	string SaveFile { get { return Path.Combine(folder, SaveLoad.SAVE_LOAD_FILENAME); } }

	static SaveLoadManager NewManager()
	{
		UnityEngine.Object.DestroyImmediate(SaveLoadManager.instance.gameObject);
		return SaveLoadManager.instance;
	}

	static void SaveAccount()
	{
		SaveLoadManager manager = NewManager();
		manager.currency = 1234;
		manager.inventory.Add(new InventoryItemData { uniqueId = 77, itemId = "ball_red" });
		manager.UnlockItem("cabinet_city");
		manager.SaveData();
	}

	[Fact]
	public void SavedAccountLoadsBackInANewManager()
	{
		SaveAccount();
		Assert.DoesNotContain("ball_red", File.ReadAllText(SaveFile));

		SaveLoadManager manager = NewManager();
		manager.LoadData();
		Assert.Equal(1234, manager.currency);
		Assert.Equal("ball_red", Assert.Single(manager.inventory).itemId);
		Assert.Equal(77, manager.inventory[0].uniqueId);
		Assert.True(manager.CheckItemUnlocked("cabinet_city"));
	}

	[Fact]
	public void AccountAsBytesLoadsBack()
	{
		SaveAccount();
		Assert.True(SaveLoad.LoadDataFromBytes(SaveLoadManager.instance.GetBytesFromData(), out _, out string json));
		Assert.Contains("ball_red", json);
	}

	[Theory]
	[InlineData("wrong checksum")]
	[InlineData("empty")]
	[InlineData("missing")]
	public void UnreadableSaveFileLeavesTheRecordAsItWas(string damage)
	{
		SaveAccount();
		string[] lines = File.ReadAllLines(SaveFile);
		if(damage == "wrong checksum") File.WriteAllLines(SaveFile, new[] { AlvaRa.StringExtensions.Md5Sum("other"), lines[1] });
		if(damage == "empty") File.WriteAllText(SaveFile, "");
		if(damage == "missing") File.Delete(SaveFile);

		SaveLoadManager manager = NewManager();
		manager.currency = 5;
		manager.LoadData();
		Assert.Equal(5, manager.currency);
		Assert.Empty(manager.inventory);
	}
}
