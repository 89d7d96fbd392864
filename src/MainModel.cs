/*
 * App-wide controller that persists across scenes. It sets up services and device quality, loads
 * saved data and inventory, and resolves the equipped ball, cabinet and mode. It routes every
 * scene change through the loading scene. It also handles pausing, quit confirmation and store
 * purchase rewards, and saves purchases after a short delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;

public class MainModel : MonoBehaviour {
	/// <summary>
	/// Set true only at the end of Init; ShowRewardsCoroutine waits on it.
	/// </summary>
	public static bool IS_INITIALIZED;
	public static string GAME_VERSION = "prototype";
	private static MainModel _instance;
	public bool skipInitialLoad = false;
	private bool _loadingScene;
	private bool _checkRewards = false;
	private int _sceneIndexToLoad = 0;
	private GoogleAnalyticsV4 _analytics;
	private AdNetworkManager _adManager;

	private int _maxWidth = 768;

	public static MainModel instance {
		get {
			// AddComponent runs Awake at once, which sets _instance, so the next line is safe;
			// skipInitialLoad stops Start from loading the title.
			if(_instance == null) {
				new GameObject("MainModel").AddComponent<MainModel>();
				_instance.skipInitialLoad = true;
			}
			return _instance;
		}
	}

	public int sceneIndexToLoad {
		get { return _sceneIndexToLoad; }
	}
	public bool useNetPhysics { get; private set; }

	#region Equipped item references
	public BallItemData selectedBallData { get; set; }
	public CabinetItemData selectedCabinetData { get; set; }
	public CabinetMode selectedCabinetMode { get; set; }

	public GameType selectedGameType { get; set; }
	#endregion
	/// <summary>
	/// Awaken this instance.
	/// </summary>
	void Awake() {
		_instance = this;
		StartCoroutine(Init());
		Init();
	}

	/// <summary>
	/// Init sets selectedGameType from saved data once inventory has loaded, so whichever of Init
	/// and this assignment runs last decides the mode.
	/// </summary>
	void Start() {
		if(!skipInitialLoad) {
			LoadTitle();
			selectedGameType = GameType.STATIC_HOOP | GameType.TIME_BASED;
		}
	}

	private IEnumerator Init() {
		DontDestroyOnLoad(gameObject);

		ConfigureForDevice();
		_analytics = GoogleAnalyticsV4.instance;
		if(_analytics != null) {
			_analytics.StartSession();
		}

		SocialPlatforms.instance.Init();
		ParticleEffectsManager.instance.Reset();
		LeanTween.init ();

		AudioManager.Init();
		// The 64-bit tick count is truncated to int for the seed.
		UnityEngine.Random.seed = (int) System.DateTime.Now.Ticks;
		LocalizationManager.instance.LoadLocalization();

		SaveLoadManager slManager = SaveLoadManager.instance;
		slManager.LoadData();
		TaskManager.instance.LoadTaskData();

		ItemManager im = ItemManager.instance;
		im.LoadItemData();
		// Polls once per frame until inventory finishes loading; everything below waits on it.
		while(!im.inventoryLoaded) {
			yield return null;
		}
		im.VerifyLockStates();
		// Lets a pending CheckRewardsCoroutine go ahead.
		_checkRewards = true;

		selectedBallData = im.GetSelectedBall();
		selectedCabinetData = im.GetCabinetFromID(slManager.currentCabinet);
		selectedCabinetMode = slManager.currentCabinetMode;
		selectedGameType = slManager.currentMode;
		// Writes the resolved selection back into the save manager so saved ids match what is
		// equipped.
		slManager.currentBallId = selectedBallData.generatedID;
		slManager.currentCabinet = selectedCabinetData.id;
		slManager.currentCabinetMode = selectedCabinetMode;

		_adManager = AdNetworkManager.instance;

		IS_INITIALIZED = true;
	}

	public void CheckRewards() {
		StartCoroutine(CheckRewardsCoroutine());
	}
	private IEnumerator CheckRewardsCoroutine() {
		while(!_checkRewards) {
			yield return null;
		}
		ItemManager.instance.CheckTesterRewards();
	}

	public void ShowRewards() {
		StartCoroutine(ShowRewardsCoroutine());
	}
	private IEnumerator ShowRewardsCoroutine() {
		while(!IS_INITIALIZED) {
			yield return null;
		}
		AwardDialogModel.ShowRewards();
	}

	public void OnApplicationQuit() {
		if(_adManager != null) {
			_adManager.Destroy();
			_adManager = null;
		}
	}

	private void ConfigureForDevice() {
		int coreCount = SystemInfo.processorCount;
		int cpuSpeed = SystemInfo.processorFrequency;
		float resolutionScale = 1;

		useNetPhysics = true;
		// Under 4 cores, net physics is off, quality level 0 and scale 0.5. At 4 or more cores, a
		// known speed under 2000 MHz gives level 1 and scale 0.8; otherwise level 2 and scale 1.
		if(coreCount < 4) {
			useNetPhysics = false;
			resolutionScale = 0.5f;
			QualitySettings.SetQualityLevel(0, false);
		}
		else {
			if(cpuSpeed > 0 && cpuSpeed < 2000) {
				resolutionScale = 0.8f;
				QualitySettings.SetQualityLevel(1, false);
			}
			else {
				QualitySettings.SetQualityLevel(2, true);
			}
		}

		Resolution currentResolution = Screen.currentResolution;
		// Scaling applies only above 768 pixels wide: a width of 1536 at scale 0.8 gives 0.5 × 0.8
		// = 0.4, so 614 pixels. Narrower screens ignore resolutionScale.
		if(currentResolution.width > _maxWidth) {
			float resRatio = ((float) _maxWidth) / ((float) currentResolution.width);
			float scale = resRatio * resolutionScale;
			Screen.SetResolution((int) (currentResolution.width * scale), (int) (currentResolution.height * scale), true);
		}
	}

	public void DestroyLoadingScreen() {
		if(LoadingModel.instance != null) {
			LoadingModel.instance.DestroyLoader();
		}
	}

	public void QuitGame() {
		ShowConfirmDialog(LocalizationManager.GetLocalizedString("str_quit_game"), LocalizationManager.GetLocalizedString("str_quit_game_desc"),
			ConfirmQuitGame
		);
	}

	public void ShowConfirmDialog(string title, string description, System.Action confirmCallback) {
		ConfirmDialogModel.ShowDialog(title, description, Globals.BLUE_FOREGROUND, Color.black, confirmCallback, LocalizationManager.GetLocalizedString(Globals.CONFIRM_YES), ConfirmDialogModel.instance.PreviousScreen, LocalizationManager.GetLocalizedString(Globals.CONFIRM_NO), Globals.BLUE_FOREGROUND, Globals.BLUE_BACKGROUND);
	}

	public void ConfirmQuitGame() {
		Application.Quit();
	}

	public void LoadTitle() {
		// _loadingScene blocks a second load until OnLevelWasLoaded sees the target scene.
		if(!_loadingScene) {
			// Unpauses first, so leaving from the pause menu restores time and input.
			PauseGame(false);
			LoadScene((int)SCENE.Scene_Title);
		}
	}

	public void LoadGame() {
		if(!_loadingScene) {
			LoadScene((int)SCENE.Scene_Game);
		}
	}

	/// <summary>
	/// Goes through the loading scene; LoadingModel reads sceneIndexToLoad there to load the real
	/// target.
	/// </summary>
	private void LoadScene(int sceneIndex) {
		_loadingScene = true;
		_sceneIndexToLoad = sceneIndex;
		SceneManager.LoadScene((int)SCENE.Scene_Loading);
	}

	void OnLevelWasLoaded(int level) {
		if(level == _sceneIndexToLoad) {
			_loadingScene = false;
		}
	}

	public void PauseGame(bool isPaused) {
		TimeScaling.PauseTime(isPaused);
		InputManagerBase.ALLOW_INPUT = !isPaused;
	}

	public void OnBillingServiceInitialized() {
		StoreModel.instance.SendProductSkus();
	}
	public void OnProductSkusInitialized(string receivedString) {
		StoreModel.instance.IABInitializationComplete(receivedString);
	}

	public void RewardPurchase(string sku) {
		ItemManager.instance.RewardPremiumItem(sku);
		// Restarts the 2-second delay, so several purchases close together are saved once.
		if(delaySaveCoroutine != null) {
			StopCoroutine(delaySaveCoroutine);
		}
		delaySaveCoroutine = DelaySave(2.0f);
		StartCoroutine(delaySaveCoroutine);
	}

	public void RevokePurchase(string sku) {
		ItemManager.instance.RevokePremiumItem(sku);
		if(delaySaveCoroutine != null) {
			StopCoroutine(delaySaveCoroutine);
		}
		delaySaveCoroutine = DelaySave(2.0f);
		StartCoroutine(delaySaveCoroutine);
	}

	private IEnumerator delaySaveCoroutine;
	private IEnumerator DelaySave(float delay) {
		yield return new WaitForSeconds(delay);
		SaveLoadManager.instance.SaveData();
	}

	public void RewardVideoComplete(int rewardValue) {
		ItemManager.instance.RewardVideo(rewardValue);
	}
}
