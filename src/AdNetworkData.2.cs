using UnityEngine;
using AlvaRa;

[CreateAssetMenu( fileName = "AdNetworkData", menuName = "ScriptableObject/AdNetworkData", order = 1 )]
public class AdNetworkData : ELVOVOScriptableObject
{
    public enum AD_NETWORK
    {
        NONE = -1,
        UNITY_ADS = 0,
        AD_MOB,
        CHART_BOOST,
    }

    public AD_NETWORK network;
    public int priority;
    public string appIdAndroid;
    public string appIdApple;

    public string appKey; // only used for chart boost

    public void Init()
    {
    }

    public override void Destroy()
    {
    }

}
