public partial class AdNetworkData
{
    public AD_NETWORK network = AD_NETWORK.CHART_BOOST;
    public int priority;
    public int maxRewardedVideos = 20;
    /// <summary>
    /// Rewarded videos shown for this network, persisted in PlayerPrefs under the network enum's
    /// name as the key.
    /// </summary>
    private int _displayedVideos;

    public void Init()
    {
        // Must run before GetDisplayedVideos to load the stored count; a missing key gives 0.
        _displayedVideos = UnityEngine.PlayerPrefs.GetInt(network.ToString(), 0);
    }

    public void SetDisplayedVideos(int value)
    {
        _displayedVideos = value;
        UnityEngine.PlayerPrefs.SetInt(network.ToString(), _displayedVideos);
    }

    public int GetDisplayedVideos()
    {
        return _displayedVideos;
    }

    /// <summary>
    /// Every change is written through to PlayerPrefs immediately.
    /// </summary>
    public void IncrementDisplayedVideos(int increment)
    {
        _displayedVideos += increment;
        UnityEngine.PlayerPrefs.SetInt(network.ToString(), _displayedVideos);
    }
}
