// The scenes and prefabs that the editor would have saved, built in code: 0 boot, 1 loading,
// 2 title (menus), 3 game. The menu screens of the store and collection live in Menu*.cs, the
// game scene in Game*.cs; the item card that the instructions and the award dialog show is
// Scenes.ItemCard, in MenuItems.cs.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene(0, Boot);
		EngineHost.RegisterScene(1, Loading);
		EngineHost.RegisterScene(2, Title);
		EngineHost.RegisterScene(3, GameScene);
		DialogPrefabs();
		foreach(string effect in new[] { "Basket_Regular_FX", "Basket_OnFire_FX", "Basket_Upgrade_FX" })
			EngineHost.BuildPrefab("VFX/Particles/" + effect, () => Build.Add<ParticleSystem>(Build.Node(effect)).gameObject);
		MenuPrefabs();
		GamePrefabs();
	}

	static void Boot()
	{
		GameObject boot = Build.Node("MainModel");
		boot.AddComponent<MainModel>();
		boot.AddComponent<GoogleAnalyticsV4>();
	}

	static void Loading()
	{
		GameObject root = Build.UI("LoadingScreen");
		LoadingModel model = root.AddComponent<LoadingModel>();
		Build.Add<LoadingView>(root, "_progress", Build.Slider("Progress", root.transform), "_model", model);
		Build.Label("Title", root.transform, "Loading");
	}

	/// <summary>A screen: its model on an object that stays active, its view on a panel of its own.</summary>
	public static (TModel model, Transform view) Screen<TModel, TView>(string name, Transform canvas, params object[] viewFields)
		where TModel : ScreenBaseModel where TView : ScreenBaseView
	{
		TModel model = Build.UI(name, canvas).AddComponent<TModel>();
		GameObject view = Build.UI(name + "View", canvas);
		Build.Set(Build.Add<TView>(view, viewFields), "_observedModel", model);
		return (model, view.transform);
	}

	static void Title()
	{
		Transform canvas = Build.UI("Canvas").transform;
		Build.Add<Camera>(Build.Node("Main Camera"));
		Screen<TitleModel, TitleView>("Title", canvas);

		var menu = Screen<MainMenuModel, MainMenuView>("MainMenu", canvas);
		Build.Set(menu.model, "_isStartScreen", true);
		Build.Set(menu.model, "overrideBackButton", true);
		Build.Button("Play", menu.view, menu.model.Play, "Play");
		GameObject popup = Build.UI("SocialPopup", menu.view, false);
		PopupButton social = Build.Add<PopupButton>(Build.UI("SocialButtons", menu.view), "_popupTransform", popup.transform);
		Build.Button("Social", menu.view, social.TogglePopup, "Social");
		Text signIn = Build.Button("SignIn", popup.transform, menu.model.HandleSignIn).gameObject.AddComponent<Text>();
		Build.Button("Leaderboards", popup.transform, menu.model.ShowLeaderboards, "Leaderboards");
		Build.Button("Achievements", popup.transform, menu.model.ShowAchievements, "Achievements");
		Build.Set(menu.model, "_lbl_signInLabel", signIn);
		Build.Set(menu.model, "_socialButtons", social);

		var options = Screen<OptionsModel, OptionsView>("Options", canvas);
		Build.Set(options.view.GetComponent<OptionsView>(), "_musicSlider", Build.Slider("MusicVolume", options.view, options.model.SetMusicVolume));
		Build.Set(options.view.GetComponent<OptionsView>(), "_soundSlider", Build.Slider("SoundVolume", options.view, options.model.SetSoundVolume));
		Build.Button("Options", menu.view, () => options.model.ShowScreen(), "Options");
		Build.Button("Back", options.view, options.model.PreviousScreen, "Back");

		var credits = Screen<CreditsModel, CreditsView>("Credits", canvas);
		GameObject contents = Build.UI("Contents", credits.view);
		Build.Label("CreditsText", contents.transform, LocalizationManager.GetLocalizedString(LocalizationManager.CREDITS_STING_ID));
		Build.Set(credits.view.GetComponent<CreditsView>(), "_contents", contents.transform);
		Build.Set(credits.view.GetComponent<CreditsView>(), "_scrollSpeed", 40f);
		Build.Button("Credits", options.view, () => credits.model.ShowScreen(), "Credits");
		Build.Button("Back", credits.view, credits.model.PreviousScreen, "Back");

		var instructions = Screen<InstructionsModel, InstructionsView>("Instructions", canvas);
		Build.Set(instructions.model, "_cardItem", ItemCard(instructions.view));
		Build.Button("Instructions", options.view, () => instructions.model.ShowScreen(), "Instructions");
		Build.Button("Back", instructions.view, instructions.model.PreviousScreen, "Back");

		MenuScreens(canvas, menu.view);
	}

	/// <summary>A button with a ColoredButton caption, as the dialogs use.</summary>
	static ColoredButton DialogButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
	{
		Button button = Build.Button(name, parent, onClick);
		Text caption = Build.Label("Caption", button.transform);
		return Build.Add<ColoredButton>(button.gameObject, "_lbl_caption", caption, "_foregroundGraphics", new Graphic[] { caption }, "_backgroundGraphics", new Graphic[] { button.GetComponent<Image>() });
	}

	static void DialogPrefabs()
	{
		EngineHost.BuildPrefab("UI/CustomDialog", () =>
		{
			GameObject root = Build.UI("CustomDialog");
			ConfirmDialogModel model = Build.UI("Dialog", root.transform).AddComponent<ConfirmDialogModel>();
			Build.Set(model, "isOverlay", true);
			GameObject view = Build.UI("DialogView", root.transform);
			Build.Add<ConfirmDialogView>(view, "_observedModel", model,
				"_titleLabel", Build.Label("Title", view.transform), "_descriptionLabel", Build.Label("Description", view.transform),
				"_windowBorder", Build.Image("Border", view.transform), "_windowBackround", Build.Image("Background", view.transform),
				"_confirmButton", DialogButton("OK", view.transform, model.OnClickOK), "_cancelButton", DialogButton("Cancel", view.transform, model.OnClickCancel));
			return root;
		});
		EngineHost.BuildPrefab("UI/AwardDialog", () =>
		{
			GameObject root = Build.UI("AwardDialog");
			AwardDialogModel model = Build.UI("Award", root.transform).AddComponent<AwardDialogModel>();
			Build.Set(model, "isOverlay", true);
			Build.Set(model, "keepInStack", false);
			Build.Set(model, "_cardPrefab", EngineHost.BuildPrefab("UI/AwardCard", () => ItemCard(null).gameObject));
			GameObject view = Build.UI("AwardView", root.transform);
			Build.Add<AwardDialogView>(view, "_observedModel", model, "_aspectContainer", Build.UI("Content", view.transform).AddComponent<AspectRatioFitter>());
			Build.Button("Continue", view.transform, model.OnClickContinue, "Continue");
			return root;
		});
	}
}
