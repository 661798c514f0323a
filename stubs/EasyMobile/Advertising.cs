// Stand-in for EasyMobile's Advertising: no ad service. It keeps what was asked of it; the
// interstitial is ready once loaded, and showing it uses it.
using System.Collections.Generic;

namespace EasyMobile
{
    /// <summary>
    /// This stub defines only None and AudienceNetwork, where EasyMobile's network enums list many
    /// more networks.
    /// </summary>
    public enum BannerAdNetwork { None, AudienceNetwork }
    public enum InterstitialAdNetwork { None, AudienceNetwork }
    public enum BannerAdPosition { Top, Bottom }

    public class BannerAdSize
    {
        public static readonly BannerAdSize SmartBanner = new BannerAdSize();
    }

    public class AdPlacement
    {
        public static readonly AdPlacement Default = new AdPlacement();
    }

    public static class Advertising
    {
        /// <summary>What was asked, in order.</summary>
        public static readonly List<string> Asked = new List<string>();
        static bool interstitialLoaded;

        public static void ShowBannerAd(BannerAdNetwork network, BannerAdPosition position, BannerAdSize size) => Asked.Add($"ShowBannerAd {network} {position}");
        public static void HideBannerAd(BannerAdNetwork network, AdPlacement placement) => Asked.Add($"HideBannerAd {network}");

        public static void LoadInterstitialAd(InterstitialAdNetwork network, AdPlacement placement)
        {
            interstitialLoaded = true;
            Asked.Add($"LoadInterstitialAd {network}");
        }

        public static void ShowInterstitialAd(InterstitialAdNetwork network, AdPlacement placement)
        {
            Asked.Add(interstitialLoaded ? $"ShowInterstitialAd {network}" : $"ShowInterstitialAd {network}: not loaded");
            interstitialLoaded = false;
        }

        internal static void Reset()
        {
            Asked.Clear();
            interstitialLoaded = false;
        }
    }
}
