/*
 * Holds the ad pacing settings and the per-network list. IncrementRewardVideosPlayed finds the
 * first entry for the given network and adds one to its persisted video count. A network with no
 * entry is ignored.
 */
using System.Collections.Generic;

public class AdNetworkListData
{
    public float adFrequencyTime = 120f;
    public int rewardedVideoAmount = 200;
    public int adFrequencyGame = 1;
    private List<AdNetworkData> _adNetworkDataList = new List<AdNetworkData>();

    public List<AdNetworkData> adNetworkDataList
    {
        get { return _adNetworkDataList; }
        set { _adNetworkDataList = value; }
    }

    public void IncrementRewardVideosPlayed(AdNetworkData.AD_NETWORK network)
    {
        for(int i = 0, count = _adNetworkDataList.Count; i < count; ++i)
        {
            if(_adNetworkDataList[i].network == network)
            {
                _adNetworkDataList[i].IncrementDisplayedVideos(1);
                break;
            }
        }
    }
}
