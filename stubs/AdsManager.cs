// Stand-in for the game's ad service: no ad network is here. It keeps the ads flag and the banner
// state and prints a line where an ad would show or hide.
using System;

public class AdsManager
{
    public static AdsManager Instance { get; private set; }

    /// <summary>True until RemoveAllAds.</summary>
    public bool EnabledBannerAds { get; private set; }

    private bool _bannerShown;

    public AdsManager()
    {
        EnabledBannerAds = true;
        Instance = this;
    }

    /// <summary>Called every frame by the menu: prints only when the banner comes on.</summary>
    public void ShowBannerAds()
    {
        if (EnabledBannerAds && !_bannerShown)
        {
            _bannerShown = true;
            Console.WriteLine("Ads: banner shown");
        }
    }

    /// <summary>Turns ads off for good and hides the banner; prints once.</summary>
    public void RemoveAllAds()
    {
        if (!EnabledBannerAds)
        {
            return;
        }
        EnabledBannerAds = false;
        _bannerShown = false;
        Console.WriteLine("Ads: removed, banner hidden");
    }

    public void ShowVideoAds()
    {
        if (EnabledBannerAds)
        {
            Console.WriteLine("Ads: video ad shown");
        }
    }
}
