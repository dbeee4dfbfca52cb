// Stand-in for the mobile ads plug-in (GoogleMobileAds): an interstitial loads and shows at once, then reports it closed.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>Named by the ad client interfaces only.</summary>
    public class AdSize { }

    /// <summary>Named by the ad client interfaces; the stand-in never fails to load.</summary>
    public class AdFailedToLoadEventArgs : EventArgs { }

    /// <summary>Named by the ad client interfaces only.</summary>
    public class CustomNativeEventArgs : EventArgs { }

    public class AdRequest
    {
        AdRequest() { }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        readonly string m_AdUnitId;
        bool m_Loaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { m_AdUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            m_Loaded = true;
            Debug.Log("Mobile ads stand-in: interstitial " + m_AdUnitId + " loaded");
        }

        public bool IsLoaded() { return m_Loaded; }

        public void Show()
        {
            if (!m_Loaded) return;
            m_Loaded = false;
            Debug.Log("Mobile ads stand-in: interstitial " + m_AdUnitId + " shown and closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            m_Loaded = false;
            OnAdFailedToLoad = null; OnAdClosed = null;
        }
    }
}
