// The game scene (build index 3) and the prefabs it loads: a cabinet per cabinet in the data and a
// ball per ball type. Metres; the player looks along +z. The camera's viewWidth of 3 maps the screen's
// centre to (0, 2.2, 0). The ball follows the pointer and leaves at the swipe's speed; a fast upward
// swipe of about 350 px or more, ending at y 400 to 750 px (such as 384 112 384 512), throws it so
// that its aim assist drops it through the hoop 4 ahead and 1.8 high. BallManager and the input
// manager are made by their own instance getters, so the scene holds no second copy of them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static readonly Vector3 PlayCamera = new Vector3(0, 2.2f, -1.5f), Hoop = new Vector3(0, 1.8f, 4), Board = new Vector3(0, 2.4f, 4.35f);

	static void GameScene()
	{
		Build.Add<Camera>(Build.Node("Main Camera", null, PlayCamera), "viewWidth", 3f);
		Build.Add<UITweenTransform>(Build.Node("CameraPos_Play", null, PlayCamera));
		Build.Add<UITweenTransform>(Build.Node("CameraPos_Screen", null, new Vector3(0, 2.6f, -3)));
		Build.Node("Game").AddComponent<Game>();

		Transform canvas = Build.UI("Canvas").transform;
		UITweenable panel = Build.Add<UITweenRectTransform>(Build.UI("UI_Panel_Active_Trans", canvas));
		Transform hudPanel = Screen("HUD", canvas, out HUDModel hud, out HUDView hudView, false);
		Build.Set(hud, "_isStartScreen", true);
		Build.Set(hud, "overrideBackButton", true);
		Build.Set(hudView, "_btnPause", Build.Button("Pause", hudPanel, hud.PauseGame, "Pause"));
		GameObject icons = Build.UI("BallIndicator", hudPanel);
		Build.Set(hud, "_ballIndicator", Build.Add<BallIndicator>(icons, "_indicatorIcons", Enumerable.Range(1, 8).Select(i => Build.Image("Ball" + i, icons.transform)).ToArray(),
			"_availableColor", Color.white, "_unavailableColor", new Color(0.3f, 0.3f, 0.3f)));

		GameObject hud3D = Build.UI("HUD3D"), start = Build.UI("GameStart", hud3D.transform), active = Build.UI("GameActive", hud3D.transform);
		Build.Label("Ready", start.transform, "Get ready");
		Build.Label("ScoreCaption", active.transform, "Score");
		Text score = Build.Label("Score", active.transform);
		Build.Label("TimeCaption", active.transform, "Time");
		Build.Add<HUD3DView>(hud3D, "_gameStartRoot", start, "_gameActiveRoot", active, "_txtScore", score, "_txtRoundStatus", Build.Label("Time", active.transform));

		Transform overPanel = Screen("GameOver", canvas, out GameOverModel _, out GameOverView overView, false);
		Build.Label("Title", overPanel, "Game Over");
		Build.Label("ScoreCaption", overPanel, "Score");
		Text overScore = Build.Label("Score", overPanel);
		Build.Label("CurrencyCaption", overPanel, "Coins");
		Build.Set(overView, "_txtScore", overScore);
		Build.Set(overView, "_txtCurrency", Build.Label("Currency", overPanel));
		Build.Set(overView, "_btnPlayAgain", Build.Button("PlayAgain", overPanel, null, "Play again"));
		Build.Set(overView, "_btnMainMenu", Build.Button("MainMenu", overPanel, null, "Main menu"));

		Transform pausePanel = Screen("Pause", canvas, out PauseModel pause, out PauseView pauseView, false);
		// The pause panel slides in, as the game over panel does (its wait in scaled time holds while paused).
		Build.Set(pause, "_onActivateMoveableItems", new List<MoveableUIItem> { new MoveableUIItem(pause.gameObject, panel, 0.2f, true) });
		Build.Label("Title", pausePanel, "Paused");
		Build.Set(pauseView, "_musicSlider", Build.Slider("MusicVolume", pausePanel, pause.SetMusicVolume));
		Build.Set(pauseView, "_soundSlider", Build.Slider("SoundVolume", pausePanel, pause.SetSoundVolume));
		Build.Button("Resume", pausePanel, pause.Resume, "Resume");
		Build.Button("Restart", pausePanel, pause.Restart, "Restart");
		Build.Button("Quit", pausePanel, pause.QuitToTitle, "Quit");
	}

	static void GamePrefabs(ItemDataList data)
	{
		foreach(CabinetItemData cabinet in data.cabinetItemDataList)
			EngineHost.BuildPrefab("Cabinets/Game/Cabinet_" + cabinet.resourceID, () => Cabinet("Cabinet_" + cabinet.resourceID));
		ItemGenerationData items = data.itemGenerationData;
		foreach(string ball in items.ballItemResourceList.Select(b => b.resourceID).Append(items.testerRewardBall.resourceData.resourceID))
			EngineHost.BuildPrefab("Balls/Game/Ball_" + ball, () => Ball("Ball_" + ball));
	}

	static GameObject Ball(string name)
	{
		GameObject ball = Build.Node(name);
		ball.layer = LayerMask.NameToLayer("Ball");
		ball.AddComponent<Rigidbody>();
		Build.Add<BoxCollider>(ball, "size", Vector3.one * 0.24f);
		string[] hits = { "Rim", "Backboard", "HoopNet", "Netting", "Ball", "Cabinet", "Frame" };
		Build.Add<Ball>(ball, "_thrownBallLayerMask", (LayerMask) LayerMask.GetMask(hits.Concat(new[] { "HoopTrigger", "RegisterShotTrigger", "StartShotTrigger" }).ToArray()),
			"_scoredBallLayerMask", (LayerMask) LayerMask.GetMask(hits.Append("BallTray").ToArray()));
		return ball;
	}

	/// <summary>A box collider on the object, on the named layer.</summary>
	static GameObject Box(GameObject go, string layer, Vector3 size, bool trigger)
	{
		go.layer = LayerMask.NameToLayer(layer);
		Build.Add<BoxCollider>(go, "size", size, "isTrigger", trigger);
		return go;
	}

	static RoundSettings Round(string name, int score, float time, RoundSettings.TransitionType next = RoundSettings.TransitionType.Type_None, float target = 0, params GameObject[] active)
	{
		return new RoundSettings { modeSettingName = name, scoreAmount = score, roundTime = time, roundTransitionType = next, roundTransitionTarget = target, modeActiveObjects = active, modeAnimations = new Animation[0] };
	}

	/// <summary>
	/// Eight ball positions in the tray before the player; the backboard (which the moving modes move)
	/// holds the hoop trigger and the rim; a missed or scored ball falls through the register-shot
	/// trigger and then the ball tray trigger, which hands it back.
	/// </summary>
	static GameObject Cabinet(string name)
	{
		GameObject root = Build.Node(name);
		Transform t = root.transform;
		GameObject positions = Build.Node("BallPositions", t);
		for(int i = 0; i < 8; i++) Build.Node("BallPosition" + (i + 1), positions.transform, new Vector3(-1.05f + 0.3f * i, 0.5f, 0.4f));
		Transform board = Box(Build.Node("Backboard", Build.Node("BackboardMount", t, Board).transform), "Backboard", new Vector3(1.2f, 0.9f, 0.4f), false).transform;
		GameObject hoop = Box(Build.Node("HoopTrigger", board, Hoop - Board), "HoopTrigger", new Vector3(0.56f, 0.3f, 0.56f), true);
		hoop.AddComponent<ScoreDetector>();
		Box(Build.Node("RimFront", board, Hoop - Board + new Vector3(0, 0.15f, -0.27f)), "Rim", new Vector3(0.56f, 0.14f, 0.08f), false);
		Box(Build.Node("RimLeft", board, Hoop - Board + new Vector3(-0.3f, 0.15f, 0)), "Rim", new Vector3(0.08f, 0.14f, 0.56f), false);
		Box(Build.Node("RimRight", board, Hoop - Board + new Vector3(0.3f, 0.15f, 0)), "Rim", new Vector3(0.08f, 0.14f, 0.56f), false);
		Box(Build.Node("FrameLeft", t, new Vector3(-1.6f, 1.5f, 3)), "Frame", new Vector3(0.1f, 3, 6), false);
		Box(Build.Node("FrameRight", t, new Vector3(1.6f, 1.5f, 3)), "Frame", new Vector3(0.1f, 3, 6), false);
		Box(Build.Node("RegisterShotTrigger", t, new Vector3(0, 0.6f, 5)), "RegisterShotTrigger", new Vector3(6, 0.4f, 6), true);
		Box(Build.Node("BallTray", t, new Vector3(0, 0.15f, 5)), "BallTray", new Vector3(6, 0.4f, 6), true);
		GameObject special = Build.Node("SpecialLights", t);
		special.SetActive(false);
		var type = RoundSettings.TransitionType.Type_Score;
		Build.Add<Cabinet>(root, "_ballPositionContainer", positions.transform, "_hoopTrigger", hoop.transform, "_backboardTransform", board,
			"_modeStaticSettings", new ModeSettings { gameType = GameType.STATIC_HOOP | GameType.TIME_BASED, roundSettings = new[] { Round("Regular", 10, 30, type, 100), Round("Bonus", 20, 10) } },
			"_modeMovingSettings", new ModeSettings { gameType = GameType.MOVING_HOOP | GameType.TIME_BASED, roundSettings = new[] { Round("Slow", 10, 30, RoundSettings.TransitionType.Type_Time, 10), Round("Fast", 20, 5) } },
			"_modeSpecialSettings", new ModeSettings { gameType = GameType.SPECIAL | GameType.TIME_BASED, roundSettings = new[] { Round("Special", 15, 45, RoundSettings.TransitionType.Type_None, 0, special) } });
		return root;
	}
}
