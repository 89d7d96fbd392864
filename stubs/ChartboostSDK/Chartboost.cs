// Stands in for the Chartboost ads SDK: initialized at once; showing an ad plays it at once through
// the events the SDK raises when an ad is shown and closed.
using System;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation GameOver = new CBLocation("Game Over");
        public static readonly CBLocation ItemStore = new CBLocation("Item Store");
        readonly string _name;

        CBLocation(string name) { _name = name; }

        public override string ToString() { return _name; }
    }

    public enum CBImpressionError { NoAdFound }

    public static class Chartboost
    {
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> willDisplayVideo, didCloseInterstitial, didDismissRewardedVideo;
        static bool _visible;

        public static bool isInitialized() { return true; }
        public static bool isAnyViewVisible() { return _visible; }
        public static void cacheInterstitial(CBLocation location) { }
        public static void cacheRewardedVideo(CBLocation location) { }
        public static void setAutoCacheAds(bool autoCacheAds) { }

        public static void showInterstitial(CBLocation location)
        {
            _visible = true;
            if (willDisplayVideo != null) willDisplayVideo(location);
            _visible = false;
            if (didCloseInterstitial != null) didCloseInterstitial(location);
        }

        // The reward is configured on the ad network's side; none is configured here.
        public static void showRewardedVideo(CBLocation location)
        {
            _visible = true;
            if (willDisplayVideo != null) willDisplayVideo(location);
            if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 0);
            _visible = false;
            if (didDismissRewardedVideo != null) didDismissRewardedVideo(location);
        }
    }
}
