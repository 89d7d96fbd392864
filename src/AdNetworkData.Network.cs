/*
 * A data asset, made from the asset menu, that lists the ad networks with NONE at -1 and holds an
 * Android app id, an Apple app id and an app key; its Destroy releases nothing.
 */
using UnityEngine;
using AlvaRa;

[CreateAssetMenu( fileName = "AdNetworkData", menuName = "ScriptableObject/AdNetworkData", order = 1 )]
public partial class AdNetworkData : ELVOVOScriptableObject
{
    public enum AD_NETWORK
    {
        NONE = -1,
        UNITY_ADS = 0,
        AD_MOB,
        CHART_BOOST,
    }

    public string appIdAndroid;
    public string appIdApple;

    public string appKey; // only used for chart boost

    public override void Destroy()
    {
    }

}
