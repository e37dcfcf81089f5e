// Stand-in for the IronSource ad SDK: a plain stand-in for the ad service. No ad is ever ready, show*
// shows nothing, and init, loadInterstitial and onApplicationPause do nothing, so the game's own
// five-second ad wait runs.
using System;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    public void init(string appKey) { }
    public void loadInterstitial() { }
    public bool isRewardedVideoAvailable() { return false; }
    public bool isInterstitialReady() { return false; }
    public void showRewardedVideo() { }
    public void showInterstitial() { }
    public void onApplicationPause(bool isPaused) { }
}

public static class IronSourceEvents
{
#pragma warning disable 0067
    public static event Action onInterstitialAdClosedEvent;
#pragma warning restore 0067
}
