// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): an ad service that shows nothing, but remembers what would show.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom = 1 }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }

    public class BannerView
    {
        // The banner made last, for the host.
        public static BannerView Last;

        internal static void Reset() { Last = null; InterstitialAd.Shown.Clear(); }

        public readonly string AdUnitId;
        bool m_bLoaded, m_bHidden;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { AdUnitId = adUnitId; Last = this; }

        // A loaded banner shows until it is hidden.
        public bool IsShowing => m_bLoaded && !m_bHidden;

        public void LoadAd(AdRequest request) { m_bLoaded = true; }

        public void Show() { m_bHidden = false; }

        public void Hide() { m_bHidden = true; }

        public void Destroy() { m_bLoaded = false; }
    }

    public class InterstitialAd
    {
        // The ad unit id of every interstitial shown, in order, for the host.
        public static readonly List<string> Shown = new List<string>();

        readonly string m_adUnitId;
        bool m_bLoaded;

        public InterstitialAd(string adUnitId) { m_adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { m_bLoaded = true; }

        public bool IsLoaded() => m_bLoaded;

        public void Show()
        {
            if (!m_bLoaded) return;
            Shown.Add(m_adUnitId);
            m_bLoaded = false;
        }

        public void Destroy() { m_bLoaded = false; }
    }
}
