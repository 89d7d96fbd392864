// Scene 2's collection and store screens (cabinets, modes, layouts, balls, modify, inventory, store,
// purchase, open pack, locked, currency tab) and the cabinet UI, with the main menu buttons that open them.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	static void MenuScreens(Transform canvas, Transform mainMenuView)
	{
		GameObject cardPrefab = (GameObject) Resources.Load("UI/Cards/CollectableCard"), itemPrefab = (GameObject) Resources.Load("UI/Cards/PurchasableItem");

		Transform view = Screen("CabinetSelect", canvas, out CabinetSelectModel cabinetSelect, out CabinetSelectView _);
		Build.Label("Title", view, "Cabinets");
		Build.Set(cabinetSelect, "_cabinetScrollComponent", List("CabinetList", view, itemPrefab));
		Build.Set(cabinetSelect, "_cabinetUIParent", Build.Node("CabinetStage", view).transform);

		view = Screen("ModeSelect", canvas, out ModeSelectModel modeSelect, out ModeSelectView _);
		Build.Label("Title", view, "Modes");
		Build.Set(modeSelect, "_modeScrollComponent", List("ModeList", view, itemPrefab));

		view = Screen("LayoutSelect", canvas, out LayoutSelectModel layoutSelect, out LayoutSelectView _);
		Build.Label("Title", view, "Layouts");
		Build.Set(layoutSelect, "_layoutScrollComponent", List("LayoutList", view, itemPrefab));
		Build.Set(layoutSelect, "_layoutGeoParent", Build.Node("LayoutStage", view).transform);

		view = Screen("BallSelect", canvas, out BallSelectModel ballSelect, out BallSelectView _);
		Build.Label("Title", view, "Balls");
		Build.Set(ballSelect, "_ballScrollComponent", List("BallList", view, cardPrefab));
		Build.Set(ballSelect, "_ballGeoParent", Build.Node("BallStage", view).transform);
		Build.Set(ballSelect, "_statWindow", StatList("BallStats", view));
		Build.Set(ballSelect, "_sellButton", Colored("Sell", view, ballSelect.SellSelectedBall));
		Build.Button("Modify", view, ballSelect.ModifySelectedBall, "Modify");

		view = Screen("Modify", canvas, out ModifyModel modify, out ModifyView _, false);
		Build.Label("Title", view, "Modify");
		Build.Set(modify, "_selectedItemWindow", SelectedWindow("SelectedBall", view));
		Build.Set(modify, "_itemStatWindow", StatWindow("BallStats", view));
		Build.Set(modify, "_itemScrollComponent", List("ModList", view, cardPrefab));
		Build.Set(modify, "_removeModsButton", Colored("Clear", view, modify.ClearMods));
		Build.Set(modify, "_applyModsButton", Colored("Apply", view, modify.PreviousScreen));

		view = Screen("Inventory", canvas, out InventoryModel inventory, out InventoryView _);
		Build.Label("Title", view, "Inventory");
		Build.Set(inventory, "_itemScrollComponent", List("ItemList", view, cardPrefab));
		Build.Set(inventory, "_selectedItemWindow", SelectedWindow("SelectedItem", view));
		Build.Set(inventory, "_itemStatWindow", StatWindow("ItemStats", view));
		Build.Set(inventory, "_sellButton", Colored("Sell", view, inventory.SellSelectedItem));
		Build.Set(inventory, "_fuseButton", Colored("Fuse", view, inventory.FuseButtonClicked));
		Build.Set(inventory, "_fuseSelectedButton", Colored("FuseSelected", view, inventory.FuseSelectedItems));

		view = Screen("Store", canvas, out StoreModel store, out StoreView _);
		Build.Label("Title", view, "Store");
		GameObject premium = Build.UI("PremiumItems", view), packs = Build.UI("CardPacks", view);
		TabWindowGroup tabs = Build.Add<TabWindowGroup>(Build.UI("Tabs", view), "_activeColor", Color.white, "_inactiveColor", Globals.GREY_BACKGROUND, "_tabWindows", new[] { premium, packs });
		Button premiumTab = Build.Button("PremiumTab", tabs.transform, () => tabs.OnClickTab(0), "Premium");
		premiumTab.onClick.AddPersistentListener(store.PrepareIAB);
		Build.Set(tabs, "_tabButtons", new[] { Tab(premiumTab), Tab(Build.Button("PacksTab", tabs.transform, () => tabs.OnClickTab(1), "Card Packs")) });
		Build.Set(store, "_tabGroup", tabs);
		Build.Set(store, "_premiumItemScrollComponent", List("PremiumList", premium.transform, itemPrefab));
		Build.Set(store, "_cardPacksScrollComponent", List("PackList", packs.transform, (GameObject) Resources.Load("UI/Cards/CardPackItem")));
		Button free = Build.Button("FreeCoins", view, store.FreeCurrency);
		Build.Set(store, "_freeCurrencyButton", Build.Add<FreeCurrencyButton>(free.gameObject, "_lbl_Caption", Build.Label("Caption", free.transform), "_lbl_CurrencyLabel", Build.Label("FreeCoinsAmount", view)));
		Build.Set(store, "_globalClickShield", Build.UI("ClickShield", view));

		view = Screen("StorePurchase", canvas, out StorePurchaseModel purchase, out StorePurchaseView purchaseView);
		purchase.isOverlay = true;
		Build.Set(purchaseView, "_premiumWindow", Window("PremiumWindow", view));
		Build.Set(purchaseView, "_packWindow", Window("PackWindow", view));
		Build.Set(purchase, "_purchaseButton", Colored("Buy", view, null));

		view = Screen("OpenPack", canvas, out OpenPackModel openPack, out OpenPackView _, false);
		openPack.isOverlay = true;
		GameObject anim = Build.UI("PackAnimation", view);
		Build.Add<Animation>(anim).AddClip(Clip("PackOpen_anim", 1f, (1f, "TriggerEvent")), "PackOpen_anim");
		Build.Add<AnimationEventHelper>(anim, "onEventTriggeredEvent", new UnityEvent()).onEventTriggeredEvent.AddPersistentListener(openPack.PackOpened);
		Build.Set(openPack, "_animationContainer", anim.GetComponent<Animation>());
		Build.Set(openPack, "_cardContainer", Build.UI("Cards", anim.transform).transform);
		Build.Set(openPack, "_packContainer", Build.Button("Pack", anim.transform, openPack.OpenPack).transform);
		Build.Set(openPack, "_continueButton", Build.Button("Continue", view, openPack.Continue, "Continue").gameObject);
		Build.Set(openPack, "_packPrefab", Resources.Load<CardPack>("UI/CardPack"));
		Build.Set(openPack, "_cardPrefab", cardPrefab.GetComponent<CollectableSelectableItem>());

		view = Screen("Locked", canvas, out LockedModel locked, out LockedView lockedView, false);
		locked.isOverlay = true; locked.keepInStack = false;
		Build.Label("Title", view, "Locked");
		Build.Set(lockedView, "_lbl_cost", Build.Label("Cost", view));
		Build.Set(locked, "_unlockButton", Colored("Unlock", view, locked.UnlockButtonClicked));

		view = Screen("CurrencyTab", canvas, out CurrencyTabModel currencyTab, out CurrencyTabView currencyView, false);
		currencyTab.isOverlay = true; currencyTab.keepInStack = false;
		Build.Label("Title", view, "Coins");
		Build.Set(currencyView, "_lbl_currency", Build.Label("Coins", view));

		// The 3D cabinet behind the main menu; its triggers are the main menu's Cabinets and Modes buttons.
		GameObject cabinetUI = Build.UI("CabinetUI", canvas);
		CabinetUIModel cabinetModel = Build.Add<CabinetUIModel>(cabinetUI, "_cabinetGraphicObject", Build.Image("CabinetGraphic", cabinetUI.transform).transform, "_modeSelectObjectContainer", Build.Node("ModeDisplay", cabinetUI.transform).transform);
		cabinetUI.AddComponent<CabinetUI>();
		Build.UI("Cabinet3D", cabinetUI.transform).AddComponent<CabinetUIContainer>();
		Build.Set(cabinetModel, "_cabinetSelectTrigger", Build.Button("Cabinets", mainMenuView, cabinetModel.SelectCabinet, "Cabinets").gameObject);
		Build.Set(cabinetModel, "_modeSelectTrigger", Build.Button("Modes", mainMenuView, cabinetModel.SelectMode, "Modes").gameObject);
		Build.Button("Layouts", mainMenuView, layoutSelect.ShowScreen, "Layouts");
		Build.Button("Balls", mainMenuView, ballSelect.ShowScreen, "Balls");
		Build.Button("Inventory", mainMenuView, inventory.ShowScreen, "Inventory");
		Build.Button("Store", mainMenuView, store.ShowScreen, "Store");
	}

	/// <summary>A scrolling list whose items the model makes from the prefab.</summary>
	static ScrollableItemSelectionModel List(string name, Transform parent, GameObject prefab)
	{
		GameObject list = Build.UI(name, parent), content = Build.UI("Content", list.transform);
		Build.Add<ScrollableItemSelectionView>(list, "_scrollRect", list.AddComponent<ScrollRect>(), "_gridLayout", content.AddComponent<GridLayoutGroup>());
		return Build.Add<ScrollableItemSelectionModel>(list, "_itemSelectComponentPrefab", prefab, "_contentPanel", content.transform);
	}

	static ColoredButton Colored(string name, Transform parent, UnityAction onClick)
	{
		Button button = Build.Button(name, parent, onClick, name);
		Text caption = button.GetComponentInChildren<Text>();
		return Build.Add<ColoredButton>(button.gameObject, "_foregroundGraphicsColor", Color.white, "_foregroundGraphics", new Graphic[] { caption },
			"_backgroundGraphicsColor", Globals.BLUE_BACKGROUND, "_backgroundGraphics", new Graphic[] { button.GetComponent<Image>() }, "_lbl_caption", caption);
	}

	static TabWindowObject Tab(Button button)
	{
		return Build.Add<TabWindowObject>(button.gameObject, "_colorAffectedObjects", new Graphic[] { button.GetComponent<Image>() });
	}

	static ItemStatWindow StatWindow(string name, Transform parent)
	{
		GameObject window = Build.UI(name, parent);
		return Build.Add<ItemStatWindow>(window, "_itemStatData", StatList("Stats", window.transform), "_textNotification", Build.Label("NoItem", window.transform, "Select an item").gameObject);
	}

	static SelectedItemWindow SelectedWindow(string name, Transform parent)
	{
		GameObject window = Build.UI(name, parent);
		return Build.Add<SelectedItemWindow>(window, "_notificationText", Build.Label("NoItem", window.transform, "No item selected").gameObject, "_itemCard", ItemCard(window.transform));
	}

	static PurchaseWindow Window(string name, Transform parent)
	{
		Transform window = Build.UI(name, parent).transform;
		return Build.Add<PurchaseWindow>(window.gameObject, "_itemContainer", Build.UI("ItemSlot", window).transform, "_lbl_title", Build.Label("Title", window),
			"_lbl_name", Build.Label("Name", window), "_lbl_details", Build.Label("Details", window), "_lbl_price", Build.Label("Price", window));
	}
}
