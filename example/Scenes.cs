// The scenes and prefabs that the editor would have saved, built in code: 0 boot, 1 loading,
// 2 title (menus), 3 game. The menu screens of the store and collection live in Menu*.cs, the
// game scene in Game*.cs; the item card that the instructions and the award dialog show is
// Scenes.ItemCard, in MenuItems.cs.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Scene builders are only stored here and run when EngineHost loads their index, while each
	/// BuildPrefab call runs its builder at once, so every prefab exists before the first scene is
	/// built.
	/// </summary>
	public static void Register()
	{
		EngineHost.RegisterScene(0, Boot);
		EngineHost.RegisterScene(1, Loading);
		EngineHost.RegisterScene(2, Title);
		EngineHost.RegisterScene(3, GameScene);
		DialogPrefabs();
		// Each effect becomes a prefab holding just a ParticleSystem, stored under its path, for
		// example "VFX/Particles/Basket_OnFire_FX".
		foreach(string effect in new[] { "Basket_Regular_FX", "Basket_OnFire_FX", "Basket_Upgrade_FX" })
			EngineHost.BuildPrefab("VFX/Particles/" + effect, () => Build.Add<ParticleSystem>(Build.Node(effect)).gameObject);
		// One item list feeds both the menu and the game prefabs.
		ItemDataList items = AlvaRa.Utilities.LoadJDFObjectFromResources<ItemDataList>("ItemDataList");
		MenuPrefabs(items);
		GamePrefabs(items);
	}

	static void Boot()
	{
		// The name matters: the AndroidNativeHelper stub finds this object with
		// GameObject.Find("MainModel") to deliver its billing messages.
		GameObject boot = Build.Node("MainModel");
		boot.AddComponent<MainModel>();
		boot.AddComponent<GoogleAnalyticsV4>();
	}

	static void Loading()
	{
		GameObject root = Build.UI("LoadingScreen");
		LoadingModel model = root.AddComponent<LoadingModel>();
		// The names after the component pair with values, so LoadingView gets the slider as
		// _progress and the model as _model.
		Build.Add<LoadingView>(root, "_progress", Build.Slider("Progress", root.transform), "_model", model);
		Build.Label("Title", root.transform, "Loading");
	}

	/// <summary>A screen: its model on an object that stays active, its view on a panel under it, with a Back button unless told.</summary>
	public static Transform Screen<M, V>(string name, Transform canvas, out M model, out V view, bool back = true) where M : ScreenBaseModel where V : ScreenBaseView
	{
		model = Build.UI(name, canvas).AddComponent<M>();
		// The view panel is parented to the model's object, so the model must be made first, and
		// _observedModel points the view back at that model.
		view = Build.Add<V>(Build.UI(name + "View", model.transform), "_observedModel", model);
		// Back calls the model's PreviousScreen; screens built with back set to false, such as
		// Title and MainMenu, get none.
		if(back) Build.Button("Back", view.transform, model.PreviousScreen, "Back");
		return view.transform;
	}

	static void Title()
	{
		Transform canvas = Build.UI("Canvas").transform;
		Build.Add<Camera>(Build.Node("Main Camera"));
		// Only the objects are wanted here; the model and view are discarded and no Back button is
		// made.
		Screen("Title", canvas, out TitleModel _, out TitleView _, false);

		Transform menuView = Screen("MainMenu", canvas, out MainMenuModel menu, out MainMenuView _, false);
		Build.Set(menu, "_isStartScreen", true);
		Build.Set(menu, "overrideBackButton", true);
		Build.Button("Play", menuView, menu.Play, "Play");
		GameObject popup = Build.UI("SocialPopup", menuView, false);
		// The PopupButton is given the popup's transform, so the Social button's TogglePopup call
		// acts on that panel.
		PopupButton social = Build.Add<PopupButton>(Build.UI("SocialButtons", menuView), "_popupTransform", popup.transform);
		Build.Button("Social", menuView, social.TogglePopup, "Social");
		// The Text added to the SignIn button is the one handed to the menu as _lbl_signInLabel
		// below.
		Text signIn = Build.Button("SignIn", popup.transform, menu.HandleSignIn).gameObject.AddComponent<Text>();
		Build.Button("Leaderboards", popup.transform, menu.ShowLeaderboards, "Leaderboards");
		Build.Button("Achievements", popup.transform, menu.ShowAchievements, "Achievements");
		Build.Set(menu, "_lbl_signInLabel", signIn);
		Build.Set(menu, "_socialButtons", social);

		Transform optionsPanel = Screen("Options", canvas, out OptionsModel options, out OptionsView optionsView);
		Build.Set(optionsView, "_musicSlider", Build.Slider("MusicVolume", optionsPanel, options.SetMusicVolume));
		Build.Set(optionsView, "_soundSlider", Build.Slider("SoundVolume", optionsPanel, options.SetSoundVolume));
		// Options opens from the main menu, while Credits and Instructions below open from the
		// Options panel instead.
		Build.Button("Options", menuView, () => options.ShowScreen(), "Options");

		Transform creditsPanel = Screen("Credits", canvas, out CreditsModel credits, out CreditsView creditsView);
		GameObject contents = Build.UI("Contents", creditsPanel);
		Build.Label("CreditsText", contents.transform, LocalizationManager.GetLocalizedString(LocalizationManager.CREDITS_STING_ID));
		Build.Set(creditsView, "_contents", contents.transform);
		Build.Set(creditsView, "_scrollSpeed", 40f);
		Build.Button("Credits", optionsPanel, () => credits.ShowScreen(), "Credits");

		Transform instructionsPanel = Screen("Instructions", canvas, out InstructionsModel instructions, out InstructionsView _);
		Build.Set(instructions, "_cardItem", ItemCard(instructionsPanel));
		Build.Button("Instructions", optionsPanel, () => instructions.ShowScreen(), "Instructions");

		MenuScreens(canvas, menuView);
	}

	static void DialogPrefabs()
	{
		// Unlike Screen, the dialog's model object and its view panel are siblings under one root,
		// and that root is what the prefab holds.
		EngineHost.BuildPrefab("UI/CustomDialog", () =>
		{
			GameObject root = Build.UI("CustomDialog");
			ConfirmDialogModel model = Build.UI("Dialog", root.transform).AddComponent<ConfirmDialogModel>();
			Build.Set(model, "isOverlay", true);
			GameObject view = Build.UI("DialogView", root.transform);
			// OK and Cancel are wired to the model's OnClickOK and OnClickCancel; the labels,
			// images and buttons fill the view's fields by name.
			Build.Add<ConfirmDialogView>(view, "_observedModel", model,
				"_titleLabel", Build.Label("Title", view.transform), "_descriptionLabel", Build.Label("Description", view.transform),
				"_windowBorder", Build.Image("Border", view.transform), "_windowBackround", Build.Image("Background", view.transform),
				"_confirmButton", Colored("OK", view.transform, model.OnClickOK), "_cancelButton", Colored("Cancel", view.transform, model.OnClickCancel));
			return root;
		});
		EngineHost.BuildPrefab("UI/AwardDialog", () =>
		{
			GameObject root = Build.UI("AwardDialog");
			AwardDialogModel model = Build.UI("Award", root.transform).AddComponent<AwardDialogModel>();
			Build.Set(model, "isOverlay", true);
			Build.Set(model, "keepInStack", false);
			// The card prefab is built inside this builder: the nested BuildPrefab restores the
			// building flag and drops only the objects made since its own call, so the outer call
			// still removes exactly the dialog's objects afterwards.
			Build.Set(model, "_cardPrefab", EngineHost.BuildPrefab("UI/AwardCard", () => ItemCard(null).gameObject));
			GameObject view = Build.UI("AwardView", root.transform);
			Build.Add<AwardDialogView>(view, "_observedModel", model, "_aspectContainer", Build.UI("Content", view.transform).AddComponent<AspectRatioFitter>());
			Build.Button("Continue", view.transform, model.OnClickContinue, "Continue");
			return root;
		});
	}
}
