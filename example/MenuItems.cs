// The item cards, list items, card pack, 3D cabinet root and cabinet/mode displays that the menu
// screens and dialogs load or clone.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static readonly string[] statRows = { "BallCount", "Aim", "ScoreMultiplier", "CoinMultiplier", "Freeze", "Level", "Experience", "PointCost" };
	static readonly string[] statFields = { "_ballCountStat", "_aimStat", "_scoreMultiplierStat", "_currencyMultiplierStat", "_freezeTimeStat", "_levelStat", "_experienceStat", "_pointCostStat" };

	/// <summary>A display card (instructions, award dialog, selected item windows).</summary>
	public static CollectableSelectableItem ItemCard(Transform parent) { return Card("ItemCard", parent, false); }

	static void MenuPrefabs(ItemDataList data)
	{
		EngineHost.BuildPrefab("UI/Cards/CollectableCard", () => Card("Card", null, true).gameObject);
		EngineHost.BuildPrefab("UI/Cards/PurchasableItem", () =>
		{
			GameObject root = Build.UI("PurchasableItem");
			var item = Build.Add<PurchasableSelectableItemData>(root, "_selectedImage", Build.Image("Selected", root.transform), "_lockedImage", Build.Image("Locked", root.transform),
				"_itemImage", Build.Image("Icon", root.transform), "_itemText", Build.Label("Name", root.transform), "_resizeOnSelection", false);
			root.AddComponent<Button>().onClick.AddPersistentListener(item.SelectItem);
			return root;
		});
		EngineHost.BuildPrefab("UI/Cards/CardPackItem", () =>
		{
			GameObject root = Build.UI("CardPackItem");
			var item = Build.Add<CardPackSelectableItem>(root, "_itemName", Build.Label("Name", root.transform), "_colorModifiedGraphic", Build.Image("PackColor", root.transform), "_itemImage", Build.Image("Icon", root.transform));
			root.AddComponent<Button>().onClick.AddPersistentListener(item.SelectItem);
			return root;
		});
		EngineHost.BuildPrefab("UI/CardPack", () =>
		{
			Image pack = Build.Image("CardPack", null);
			Build.Add<CardPack>(pack.gameObject, "_packImage", pack, "_itemImage", Build.Image("Icon", pack.transform));
			return pack.gameObject;
		});
		EngineHost.BuildPrefab("UI/UIGame3DRoot", () => { GameObject root = Build.UI("UIGame3DRoot"); Build.UI("CabinetScreen", root.transform); return root; });
		foreach(CabinetItemData cabinet in data.cabinetItemDataList)
		{
			string id = cabinet.resourceID;
			EngineHost.BuildPrefab($"Cabinets/UI/{id}/Cabinet", () => Build.Node($"Cabinet_{id}"));
			foreach(GameItemData mode in new[] { cabinet.modeStaticItemData, cabinet.modeMovingItemData, cabinet.modeSpecialItemData })
				EngineHost.BuildPrefab($"Cabinets/UI/{id}/Mode_{id}_{mode.resourceID}", () => Build.Node($"Mode_{id}_{mode.resourceID}"));
		}
	}

	static BallCardStatList StatList(string name, Transform parent)
	{
		GameObject list = Build.UI(name, parent);
		object[] fields = new object[statRows.Length * 2];
		for(int i = 0; i < statRows.Length; i++)
		{
			GameObject row = Build.UI(statRows[i], list.transform);
			fields[2 * i] = statFields[i];
			fields[2 * i + 1] = Build.Add<BallCardStat>(row, "_statLabel", Build.Label("Label", row.transform, statRows[i]), "_statValueLabel", Build.Label("Value", row.transform));
		}
		return Build.Add<BallCardStatList>(list, fields);
	}

	/// <summary>An item card with its small and large faces (a display card shows the large one); a list card is a button with flip and collect animations.</summary>
	static CollectableSelectableItem Card(string name, Transform parent, bool listCard)
	{
		GameObject root = Build.UI(name, parent);
		CollectableSelectableItem card = Build.Add<CollectableSelectableItem>(root, "_smallCard", Face("SmallCard", root.transform, listCard), "_largeCard", Face("LargeCard", root.transform, true),
			"_selectedBorder", Build.Image("SelectedBorder", root.transform));
		if(!listCard) return card;
		Animation animation = root.AddComponent<Animation>();
		animation.AddClip(Clip("CardFlip_anim", 1f, (0.5f, "ShowReverse"), (1f, "FlipComplete")), "CardFlip_anim");
		animation.AddClip(Clip("CardCollect_anim", 1f, (0.5f, "CollectComplete"), (1f, "CollectedAnimComplete")), "CardCollect_anim");
		Build.Set(card, "_animation", animation);
		root.AddComponent<Button>().onClick.AddPersistentListener(card.SelectItem);
		return card;
	}

	static CollectablesCard Face(string name, Transform parent, bool active)
	{
		GameObject face = Build.UI(name, parent, active), front = Build.UI("CardFront", face.transform), back = Build.UI("CardBack", face.transform);
		return Build.Add<CollectablesCard>(face, "_gradeBaseGraphic", Build.Image("Grade", front.transform), "_itemImage", Build.Image("Icon", front.transform), "_itemName", Build.Label("Name", front.transform),
			"_pointCount", Build.Label("PointCount", front.transform), "_statList", StatList("Stats", front.transform), "_cardFront", front, "_cardBack", back);
	}

	static AnimationClip Clip(string name, float length, params (float time, string function)[] events)
	{
		var clip = new AnimationClip { name = name, length = length };
		foreach(var e in events) clip.events.Add(new AnimationEvent { time = e.time, functionName = e.function });
		return clip;
	}
}
