using System;
using Ads;

/// <summary>
/// The game's side of the ad service.
/// </summary>
public class AdsManager : SingletonMono<AdsManager>
{
    public bool IsReady()
    {
        return AdService.IsReady();
    }

    /// <summary>
    /// Shows an ad when one is ready.
    /// </summary>
    public void ShowAds()
    {
        if (AdService.IsReady())
        {
            AdService.Show(null);
        }
    }

    /// <summary>
    /// Shows a rewarded video; the callback hears whether it was watched to the end.
    /// </summary>
    public void ShowRewardedVideo(Action<bool> callback)
    {
        AdService.Show(callback);
    }
}
