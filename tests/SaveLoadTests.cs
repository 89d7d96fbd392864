/*
 * Checks that an account saved by SaveLoadManager loads back into a fresh manager, that a damaged
 * or absent save file leaves the in-memory record untouched, and that JsonUtil round-trips each
 * member kind whatever the current culture. NewManager destroys the singleton's object and relies
 * on the next instance access building a new manager. SaveAccount uses it to write a known account
 * into the HostTest folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using AlvaRa;
using UnityEngine;
using Xunit;

public class SaveLoadTests : HostTest
{
	string SaveFile { get { return Path.Combine(folder, SaveLoad.SAVE_LOAD_FILENAME); } }

	static SaveLoadManager NewManager()
	{
		// Discarding the old object drops state from earlier steps, so any value checked
		// afterwards can only have come from LoadData.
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
		// The item id must not appear as plain text in the file. The bytes test below shows that
		// decoding recovers it as JSON.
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
		// The file holds two lines. Replacing the first with the MD5 of other text while keeping
		// the second makes the stored checksum disagree with the body.
		if(damage == "wrong checksum") File.WriteAllLines(SaveFile, new[] { AlvaRa.StringExtensions.Md5Sum("other"), lines[1] });
		if(damage == "empty") File.WriteAllText(SaveFile, "");
		if(damage == "missing") File.Delete(SaveFile);

		SaveLoadManager manager = NewManager();
		// Setting currency to 5 marks the record. A failed load must leave it at 5 and the
		// inventory empty.
		manager.currency = 5;
		manager.LoadData();
		Assert.Equal(5, manager.currency);
		Assert.Empty(manager.inventory);
	}

	/// <summary>Members of each kind that the save file and the data files hold.</summary>
	public class Sample
	{
		public string text;
		public float ratio;
		public float[] numbers;
		/// <summary>
		/// The list starts non-empty so the round trip shows that the JSON value replaces the
		/// initializer: the list goes from 1,2,3 to 7, with no appending.
		/// </summary>
		public List<int> kept = new List<int> { 1, 2, 3 };
		public List<bool> flags;
		public List<CollectableItemData.ITEM_GRADE> grades;
		public List<Dictionary<string, int>> tables;
		public InventoryItemData item = new InventoryItemData();
	}

	[Fact]
	public void JsonWrittenOnACommaDecimalMachineReadsBackTheSame()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// A clone of the invariant culture with a comma separator imitates a machine that prints
		// 0.5 as "0,5". The round trip must not depend on this setting.
		CultureInfo.CurrentCulture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator = ",";
		try
		{
			// The text holds a quote, a newline and a backslash to exercise escaping. The item is
			// null to check that a null object stays null.
			var sample = new Sample { text = "say \"hi\"\n\\", ratio = 0.5f, numbers = new[] { 0.25f, 5 }, kept = new List<int> { 7 }, flags = new List<bool> { true, false }, item = null };
			string json = JsonUtil.ToJson(sample);
			bool success = true;
			Sample back = JsonUtil.FromJson<Sample>(json, ref success);
			Assert.True(success, json);
			Assert.Equal(sample.text, back.text);
			Assert.Equal(0.5f, back.ratio);
			Assert.Equal(sample.numbers, back.numbers);
			Assert.Equal(sample.kept, back.kept);
			Assert.Equal(sample.flags, back.flags);
			Assert.Null(back.item);
		}
		finally
		{
			// Restoring in finally keeps later tests on the original culture even when an
			// assertion throws.
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Contains("\"tables\":[{\"a\":1}]", JsonUtil.ToJson(new Sample { tables = new List<Dictionary<string, int>> { new Dictionary<string, int> { { "a", 1 } } } }));
	}

	[Fact]
	public void JsonNullsAndEnumNamesTakeTheirDefaults()
	{
		bool success = true;
		// A null ratio reads as 0 and a null text stays null. The grade named GOLD reads as NONE,
		// while the number 2 reads as SILVER.
		Sample back = JsonUtil.FromJson<Sample>("{\"ratio\":null,\"text\":null,\"grades\":[\"GOLD\",2]}", ref success);
		Assert.True(success);
		Assert.Equal(0, back.ratio);
		Assert.Null(back.text);
		Assert.Equal(new[] { CollectableItemData.ITEM_GRADE.NONE, CollectableItemData.ITEM_GRADE.SILVER }, back.grades);
	}

	[Theory]
	[InlineData("{\"unknown\":1,\"ratio\":2}")]
	[InlineData("{\"ratio\":2")]
	[InlineData("{\"flags\":[true")]
	public void JsonThatDoesNotFitIsReportedAsFailed(string json)
	{
		// Success starts true, so only FromJson can clear it. An unknown member, a missing closing
		// brace or an unfinished array each must do so.
		bool success = true;
		JsonUtil.FromJson<Sample>(json, ref success);
		Assert.False(success);
	}
}
