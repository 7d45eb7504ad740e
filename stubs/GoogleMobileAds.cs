// Stand-in for the Google Mobile Ads SDK (ad service): ads load, and shown interstitials close, on a later frame; nothing is drawn.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Bottom }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        // The last banner made, for tests to look at.
        public static BannerView Last { get; private set; }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public bool Shown { get; private set; }
        public bool Destroyed { get; private set; }

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            Last = this;
        }

        public void LoadAd(AdRequest request)
        {
            Host.Schedule(0, () => { if (!Destroyed && OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); });
        }

        public void Show() { Shown = true; }

        public void Destroy() { Destroyed = true; }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;

        private bool destroyed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Host.Schedule(0, () => { if (!destroyed && OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); });
        }

        // The user closes the shown ad on the next frame.
        public void Show()
        {
            Host.Schedule(0, () => { if (!destroyed && OnAdClosed != null) OnAdClosed(this, EventArgs.Empty); });
        }

        public void Destroy() { destroyed = true; }
    }
}
