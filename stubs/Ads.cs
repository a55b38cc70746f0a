// Stand-in for the ad service (no ad network here): a rewarded video plays to its end at once, and
// that is reported to the caller.
using System;

public static class RewardedVideoAd
{
    public static void Show(Action onWatchedToEnd)
    {
        UnityEngine.Debug.Log("[ads] rewarded video watched to the end");
        onWatchedToEnd();
    }
}
