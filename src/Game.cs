/*
 * Runs one round of play. Awake gathers the singleton managers and instantiates the cabinet prefab
 * for the selected model data. Start calls StartGame, which resets state and runs the intro
 * coroutine that finally sets gameStarted. While started, Update counts down round time for
 * time-based games. RegisterShot feeds score, streak and currency, published through the update
 * events and TaskEventDispatcher. EndGame runs the end sequence once per round: it saves totals,
 * reports leaderboards, then shows the game-over screen and the ad check.
 */
using System.Collections;
using UnityEngine;


public class Game : MonoBehaviour
{
    public System.Action<int> onUpdateScoreEvent;
    public System.Action<int> onUpdateCurrencyEvent;
    public System.Action<float> onUpdateRoundStatusEvent;

    /// <summary>
    /// Set in Awake rather than lazily, so instance is null until a Game has woken; ScoreDetector
    /// reads it in Start.
    /// </summary>
    private static Game _instance;
    private AudioManager _audioManager;
    private BallManager _ballManager;
    private InputManagerBase _inputManager;
    private Cabinet _cabinet;

    /// <summary>
    /// Seconds left in the round. Reset seeds it from the mode's roundTime, and AddGameTime can
    /// extend it.
    /// </summary>
    private float _currentRoundStatus;

    private GameType _gameType;
    private CabinetMode _mode;
    /// <summary>
    /// Latch so the out-of-time sound plays once per round.
    /// </summary>
    private bool _timeRunningOut;

    public System.Action<int> onIncrementScoreEvent;

    public static Game instance
    {
        get
        {
            return _instance;
        }
    }

    public int currentScore { get; private set; }

    public int currentScoreStreak { get; private set; }

    public int currentCurrency { get; private set; }

    public bool gameStarted { get; private set; }

    private void Awake()
    {
        _instance = this;
        MainModel mainModel = MainModel.instance;

        // Input stays blocked during setup and the intro; InputManagerBase.Update skips all touch
        // and mouse handling while this is false.
        InputManagerBase.ALLOW_INPUT = false;
        _inputManager = InputManagerBase.instance;
        // A value of 1 makes InputManagerTrueTouch set a throw's x from the whole swipe's
        // direction instead of the last frame's motion.
        _inputManager.swipeAveraging = 1f;

        _ballManager = BallManager.instance;
        _ballManager.Init();
        
        _gameType = mainModel.selectedGameType;
        _mode = mainModel.selectedCabinetMode;
        
        // The prefab path is built from resourceID; for example, an ID of "3" loads
        // "Cabinets/Game/Cabinet_3".
        _cabinet = Instantiate( Resources.Load<Cabinet>( string.Format( "Cabinets/Game/Cabinet_{0}", mainModel.selectedCabinetData.resourceID ) ) );
        _cabinet.SelectMode( _mode );
        AudioManager.LoadAudio( AudioManager.Audio_Type.Type_Game );
    }

    public void Start()
    {
        MainModel.instance.DestroyLoadingScreen();
        StartGame();
    }

    public void Reset()
    {
        MainModel.instance.PauseGame( false );
        TaskManager.instance.Reset();
        _cabinet.Reset();
        gameStarted = false;
        _timeRunningOut = false;
        _ballManager.Reset();
        SetScore( 0 );
        SetCurrency( 0 );
        currentScoreStreak = 0;
        currentCurrency = 0;
        // The timer is refilled before UpdateRoundStatus, so listeners see the full round time.
        _currentRoundStatus = _cabinet.selectedModeSettings.roundTime;
        UpdateRoundStatus( _currentRoundStatus );
    }

    public void StartGame()
    {
        Reset();
        StartCoroutine( StartGameCoroutine() );
    }

    private IEnumerator StartGameCoroutine()
    {
        if( GoogleAnalyticsV4.instance != null )
        {
            GoogleAnalyticsV4.instance.LogScreen( "Game_Start" );
        }

        HUDModel.instance.ShowGameStart();
        yield return null;
        // Waits for the duration returned by the start sound, so play begins when it ends.
        yield return new WaitForSeconds( _cabinet.PlayGameStartSound() );
        SetScore( 0 );
        HUDModel.instance.ShowGameActive();
        _cabinet.StartGame();
        HUDModel.instance.RefreshScreen();
        UpdateRoundStatus( _currentRoundStatus );
        yield return null;
        // Set one frame after the HUD goes active. Until then Update does not count down and
        // EndGame does nothing.
        gameStarted = true;
    }

    private void Update()
    {
        // GameType is used as flags, so any type that includes the TIME_BASED bit counts down.
        if( gameStarted && ( _gameType & GameType.TIME_BASED ) > 0 )
        {
            _currentRoundStatus -= Time.deltaTime;
            // With a roundTime of 60, the warning sound plays once, about 50 s in.
            if( _currentRoundStatus <= 10 && !_timeRunningOut )
            {
                _timeRunningOut = true;
                _cabinet.PlayOutOfTimeSound();
            }

            if( _currentRoundStatus <= 0 )
            {
                // Clamped so listeners never get a negative time. EndGame clears gameStarted, so
                // this branch stops on the next frame.
                _currentRoundStatus = 0;
                EndGame();
            }
            UpdateRoundStatus( _currentRoundStatus );
        }
    }

    private void OnDestroy()
    {
        _ballManager = null;

        if( _inputManager != null )
        {
            _inputManager.Destroy();
        }

        _inputManager = null;
        _cabinet = null;
    }

    public void AddGameTime( float timeAdded )
    {
        // Added time is not capped at the mode's roundTime.
        _currentRoundStatus += timeAdded;
        UpdateRoundStatus( _currentRoundStatus );
    }

    public void RegisterShot( ShotType shotType, int score, int currency )
    {
        // ShotType is tested as flags; any shot with the Hit bit set scores.
        if( ( shotType & ShotType.Hit ) > 0 )
        {
            currentScoreStreak++;
            IncrementScore( score, shotType );
            IncrementCurrency( currency );
            TaskEventDispatcher.IncrementCurrencyPlay( this, currency );
        }
        else
        {
            // A miss zeroes the streak, and the dispatcher still gets the zero streak and the shot
            // below.
            currentScoreStreak = 0;
        }

        TaskEventDispatcher.SetScoreStreak( this, currentScoreStreak );
        TaskEventDispatcher.RegisterShot( this, shotType, score );
    }

    private void IncrementCurrency( int amount )
    {
        currentCurrency += amount;
        if( onUpdateCurrencyEvent != null )
        {
            onUpdateCurrencyEvent( currentCurrency );
        }
    }

    private void SetCurrency( int currency )
    {
        currentCurrency = currency;
        if( onUpdateCurrencyEvent != null )
        {
            onUpdateCurrencyEvent( currentCurrency );
        }
    }

    private void IncrementScore( int amount, ShotType shotType )
    {
        currentScore += amount;

        if( onIncrementScoreEvent != null )
        {
            onIncrementScoreEvent( amount );
        }

        if( onUpdateScoreEvent != null )
        {
            onUpdateScoreEvent( currentScore );
        }
        
        // Equality means each sound fires only on the shot that reaches its target, not on every
        // shot after it. The regular basket effect and score sound below play for every scored
        // shot.
        if( currentScoreStreak == Globals.ON_FIRE_TARGET )
        {
            _cabinet.PlayOnFireSound();
            ParticleEffectsManager.instance.PlayParticleType( _cabinet.GetHoopPosition(), ParticleEffectsManager.PARTICLE_TYPE.Basket_OnFire_FX );
        }
        else if( currentScoreStreak == Globals.HEATING_UP_TARGET )
        {
            _cabinet.PlayHeatingUpSound();
        }

        ParticleEffectsManager.instance.PlayParticleType( _cabinet.GetHoopPosition(), ParticleEffectsManager.PARTICLE_TYPE.Basket_Regular_FX );
        _cabinet.PlayNormalScoreSound();
    }

    private void SetScore( int score )
    {
        currentScore = score;

        if( onUpdateScoreEvent != null )
        {
            onUpdateScoreEvent( currentScore );
        }
    }

    private void UpdateRoundStatus( float roundStatus )
    {
        if( onUpdateRoundStatusEvent != null )
        {
            onUpdateRoundStatusEvent( roundStatus );
        }
    }

    public void EndGame()
    {
        // The guard makes repeated calls, from timer expiry or elsewhere, run the end sequence
        // only once.
        if( gameStarted )
        {
            gameStarted = false;
            InputManagerBase.ALLOW_INPUT = false;
            StartCoroutine( EndGameCoroutine() );
        }
    }

    private IEnumerator EndGameCoroutine()
    {
        if( GoogleAnalyticsV4.instance != null )
        {
            GoogleAnalyticsV4.instance.LogScreen( "Game_Over" );
            GoogleAnalyticsV4.instance.LogEvent( "Currency_Play", _mode.ToString(), currentCurrency.ToString(), 1 );
            GoogleAnalyticsV4.instance.LogEvent( "Game_Score", _mode.ToString(), currentScore.ToString(), 1 );
        }

        // SaveData starts in parallel while the end sound plays.
        float soundDuration = _cabinet.PlayGameEndSound();
        StartCoroutine( SaveData() );
        yield return new WaitForSeconds( soundDuration );
        GameOverModel.instance.ShowScreen( true );
        // The ad check runs after the game-over screen is shown, and counting this game toward the
        // ad threshold happens inside it.
        AdNetworkManager.instance.CheckPlayGameOverInterstitial();
        TaskManager.instance.ShowQueuedRewards();
        yield return new WaitForSeconds( 1 );
        // The cabinet is reset one second after the game-over screen appears.
        _cabinet.Reset();
    }

    private IEnumerator SaveData()
    {
        // Saving begins one frame after the end sequence starts.
        yield return null;

        TaskEventDispatcher.IncrementGamesPlayed( this, 1 );

        SaveLoadManager saveLoadManager = SaveLoadManager.instance;
        // currency is the spendable balance and totalCurrency the lifetime sum; both grow by this
        // round's currency.
        saveLoadManager.currency += currentCurrency;
        saveLoadManager.totalCurrency += currentCurrency;
        saveLoadManager.totalScore += currentScore;
        saveLoadManager.gamesPlayed += 1;

        // Runs after the totals are updated, so the accumulative leaderboards get the new totals.
        ReportScores();

        TaskManager.instance.SaveAchievementProgress();
        saveLoadManager.SaveData();
    }

    private void ReportScores()
    {
        SaveLoadManager saveLoadManager = SaveLoadManager.instance;
        TaskManager taskManager = TaskManager.instance;

        // Modes with no mapping fall through to GAME_TYPE.NONE.
        TaskData.GAME_TYPE taskGameType = GetTaskGameType( _mode );

        SocialPlatforms.instance.ReportScore(
            currentScore,
            taskManager.GetLeaderboardID(
                taskGameType,
                TaskData.TASK_TRACK_TYPE.SINGLE_GAME,
                TaskRequirement.TASK_REQUIREMENT.EARN_POINTS
            )
        );

        SocialPlatforms.instance.ReportScore(
            currentCurrency,
            taskManager.GetLeaderboardID(
                taskGameType,
                TaskData.TASK_TRACK_TYPE.SINGLE_GAME,
                TaskRequirement.TASK_REQUIREMENT.EARN_CURRENCY_PLAY
            )
        );

        // Lifetime boards use GAME_TYPE.NONE, so they are not tied to a mode.
        SocialPlatforms.instance.ReportScore(
            saveLoadManager.totalScore,
            taskManager.GetLeaderboardID(
                TaskData.GAME_TYPE.NONE,
                TaskData.TASK_TRACK_TYPE.ACCUMULATIVE,
                TaskRequirement.TASK_REQUIREMENT.EARN_POINTS
            )
        );

        SocialPlatforms.instance.ReportScore(
            saveLoadManager.totalCurrency,
            taskManager.GetLeaderboardID(
                TaskData.GAME_TYPE.NONE,
                TaskData.TASK_TRACK_TYPE.ACCUMULATIVE,
                TaskRequirement.TASK_REQUIREMENT.EARN_CURRENCY_PLAY
            )
        );
    }

    /// <summary>
    /// Maps Static to CLASSIC, Moving to MOVING and Special to SPECIAL; any other mode gives NONE.
    /// </summary>
    public static TaskData.GAME_TYPE GetTaskGameType( CabinetMode mode )
    {
        TaskData.GAME_TYPE gameType = TaskData.GAME_TYPE.NONE;

        if( mode == CabinetMode.Static )
        {
            gameType = TaskData.GAME_TYPE.CLASSIC;
        }
        else if( mode == CabinetMode.Moving )
        {
            gameType = TaskData.GAME_TYPE.MOVING;
        }
        else if( mode == CabinetMode.Special )
        {
            gameType = TaskData.GAME_TYPE.SPECIAL;
        }

        return gameType;
    }
}
