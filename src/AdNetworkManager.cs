/*
 * Picks one ad network from a list loaded out of Resources on Awake and starts that network's SDK
 * in Start. It then routes game-over interstitial and rewarded-video requests to that network.
 * Only the Chartboost branch acts: its setup coroutine waits for the SDK, pre-caches ads and hooks
 * handlers that mute music while a video shows and restore it on close. Game-over interstitials
 * are throttled by both real time and games played since the last ad, tracked in _previousAdTime
 * and _gamesPlayed. Callers reach it through the lazily created instance property, which persists
 * across scenes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ChartboostSDK;
using AlvaRa;

public class AdNetworkManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for the lazily created singleton.
    /// </summary>
    static AdNetworkManager _instance = null;

    AdNetworkListData _networkListData;
    AdNetworkData _currentAdNetwork;

    /// <summary>
    /// Real-time stamp of the last interstitial request. Awake seeds it, so the first ad also waits
    /// the full adFrequencyTime.
    /// </summary>
    float _previousAdTime;

    /// <summary>
    /// Games counted since the last game-over ad. Each CheckPlayGameOverInterstitial call
    /// increments it, and a video displaying at the GameOver location zeroes it.
    /// </summary>
    int _gamesPlayed;

    public static AdNetworkManager instance
    {
        get
        {
            if( _instance == null )
            {
                // AddComponent runs Awake on the new active object straight away, so the network
                // list is loaded before the getter returns.
                _instance = new GameObject( "AdNetworkManager" ).AddComponent<AdNetworkManager>();
                // Kept across scene loads so the throttle counters survive scene changes.
                DontDestroyOnLoad( _instance.gameObject );
            }

            return _instance;
        }
    }
    
    public void Awake()
    {
        _previousAdTime = Time.realtimeSinceStartup;
        _networkListData = Utilities.LoadJDFObjectFromResources<AdNetworkListData>( "AdNetworkListData" );

        List<AdNetworkData> dataList = _networkListData.adNetworkDataList;
        for( int i = 0, cnt = dataList.Count; i < cnt; i++ )
        {
            dataList[i].Init();

            // The lowest priority number wins, and the strict comparison keeps the earlier entry
            // on ties; for priorities 2, 1, 1 the second entry is chosen.
            if( _currentAdNetwork == null || _currentAdNetwork.priority > dataList[i].priority )
            {
                _currentAdNetwork = dataList[i];
            }
        }
    }

    public void Start()
    {
        if( _currentAdNetwork != null )
        {
            // Start runs after Awake, so the network chosen there is already set.
            switch( _currentAdNetwork.network )
            {
                case AdNetworkData.AD_NETWORK.UNITY_ADS:
                    InitUnityAds();
                    break;
                case AdNetworkData.AD_NETWORK.AD_MOB:
                    InitAdMob();
                    break;
                case AdNetworkData.AD_NETWORK.CHART_BOOST:
                    InitChartboost();
                    break;
            }
        }
    }

    public void PlayRewardedVideo()
    {
        if( _currentAdNetwork != null )
        {
            switch( _currentAdNetwork.network )
            {
                case AdNetworkData.AD_NETWORK.CHART_BOOST:
                    // Skips the request while any Chartboost view is already on screen.
                    if( !Chartboost.isAnyViewVisible() )
                    {
                        Chartboost.showRewardedVideo( CBLocation.ItemStore );
                    }
                    break;
            }
        }
    }

    public bool CheckPlayGameOverInterstitial()
    {
        _gamesPlayed++;

        // Both thresholds must pass. With adFrequencyTime 120 and adFrequencyGame 3, a third game
        // ending 130 s after the last ad qualifies, but one ending at 100 s does not; the count
        // keeps growing, so a later check can still show an ad.
        if( Time.realtimeSinceStartup - _previousAdTime >= _networkListData.adFrequencyTime ) // we have waited long enough to play an add
        {
            if( _gamesPlayed >= _networkListData.adFrequencyGame ) // we hit the game threshold ofr playing games since the last add
            {
                if( _currentAdNetwork != null )
                {
                    switch( _currentAdNetwork.network )
                    {
                        case AdNetworkData.AD_NETWORK.CHART_BOOST:
                            if( !Chartboost.isAnyViewVisible() )
                            {
                                // The timestamp is reset only when an ad is actually requested;
                                // _gamesPlayed is reset later, in CB_willDisplayVideo.
                                _previousAdTime = Time.realtimeSinceStartup;
                                Chartboost.showInterstitial( CBLocation.GameOver );
                                return true;
                            }
                            break;
                    }
                }
            }
        }
        // Reached when throttled, when a view is already visible, or for any network other than
        // Chartboost.
        return false;
    }

    public void GetRewardData( out string rewardString, out int rewardAmount )
    {
        // The amount is the same configured value that CB_didCompleteRewardedVideo grants.
        rewardString = LocalizationManager.GetLocalizedString("str_reward_video");
        rewardAmount = _networkListData.rewardedVideoAmount;
    }

    /// <summary>
    /// Destroys this manager's own GameObject, which runs OnDestroy. Unity's null comparison then
    /// makes the instance getter build a fresh manager on next access.
    /// </summary>
    public void Destroy()
    {
        Destroy( gameObject );
    }
    
    private void OnDestroy()
    {
        _currentAdNetwork = null;
        _networkListData = null;
    }

    private void InitChartboost()
    {
        StartCoroutine( InitChartboostCoroutine() );
    }

    private IEnumerator InitChartboostCoroutine()
    {
        // Polls once per frame until the SDK reports it is initialised.
        while( !Chartboost.isInitialized() )
        {
            yield return null;
        }

        // Game-over interstitials are not cached once remove-ads is purchased; rewarded videos are
        // still cached.
        if( !ItemManager.instance.removeAdsPurchased )
        {
            Chartboost.cacheInterstitial( CBLocation.GameOver );
        }

        Chartboost.cacheRewardedVideo( CBLocation.ItemStore );

        Chartboost.setAutoCacheAds( true );

        // Load failures for both ad kinds share one handler. Rewarded-video dismissal shares the
        // interstitial close handler, so music comes back after either.
        Chartboost.didFailToLoadInterstitial += CB_Interstitial_Load_Fail;
        Chartboost.didFailToLoadRewardedVideo += CB_Interstitial_Load_Fail;
        Chartboost.didCompleteRewardedVideo += CB_didCompleteRewardedVideo;
        Chartboost.willDisplayVideo += CB_willDisplayVideo;
        Chartboost.didCloseInterstitial += CB_didCloseInterstitial;
        Chartboost.didDismissRewardedVideo += CB_didCloseInterstitial;
    }

    private void CB_willDisplayVideo( CBLocation location )
    {
        // Music is muted for every video; CB_didCloseInterstitial restores it.
        AudioManager.instance.SetMusicVolume( 0 );
        if( location == CBLocation.GameOver )
        {
            // Only a video shown at GameOver zeroes the game count, so rewarded videos leave the
            // interstitial throttle alone.
            _gamesPlayed = 0;
        }
    }

    private void CB_didCloseInterstitialGameOver( CBLocation location )
    {
        TaskManager.instance.ShowQueuedRewards();
    }

    private void CB_didCloseInterstitial( CBLocation location )
    {
        // Restores the saved music volume; a missing key reads as 0.
        AudioManager.instance.SetMusicVolume(PlayerPrefs.GetFloat(Globals.MUSIC_VOLUME_KEY));
    }

    private void CB_didCompleteRewardedVideo( CBLocation location, int rewardValue )
    {
        // Grants the configured amount rather than the SDK's rewardValue.
        MainModel.instance.RewardVideoComplete( _networkListData.rewardedVideoAmount );
    }

    void CB_Interstitial_Load_Fail( CBLocation location, CBImpressionError error )
    {
        switch( error )
        {
            case CBImpressionError.NoAdFound:
                break;
            default:
                break;
        }
    }

    private void InitUnityAds()
    {

    }

    private void InitAdMob()
    {

    }
}
