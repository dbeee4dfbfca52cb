/*
 * Keeps one interstitial ad loading or loaded. Start loads the first one. When a shown ad is
 * closed, it is destroyed and a new one is requested with the same adUnitId, so Show can be called
 * again later. Show does nothing until IsLoaded is true. A failed load is only logged.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace Dordevel.Advertisement {
    /// <summary>
    /// An interstitial from GoogleMobileAds, loaded at start and again after each one is closed.
    /// </summary>
    public class AdmobAdvertisments : MonoBehaviour {
        public string adUnitId = "menu";

        private InterstitialAd m_Interstitial;

        private static AdmobAdvertisments m_Instance;
        public static AdmobAdvertisments instance {
            get {
                if (m_Instance == null) {
                    m_Instance = FindObjectOfType<AdmobAdvertisments>();
                }
                return m_Instance;
            }
        }

        private void Start() {
            LoadInterstitial();
        }

        private void LoadInterstitial() {
            // Each load makes a new InterstitialAd, so the handlers are attached again to that
            // object.
            m_Interstitial = new InterstitialAd(adUnitId);
            m_Interstitial.OnAdClosed += OnAdClosed;
            m_Interstitial.OnAdFailedToLoad += (sender, args) => Debug.Log("Interstitial failed to load: " + adUnitId);
            m_Interstitial.LoadAd(new AdRequest.Builder().Build());
        }

        private void OnAdClosed(object sender, EventArgs args) {
            // The closed ad is destroyed before m_Interstitial is replaced, so the old object is
            // not left behind.
            m_Interstitial.Destroy();
            LoadInterstitial();
        }

        public bool IsLoaded() {
            return m_Interstitial != null && m_Interstitial.IsLoaded();
        }

        public void Show() {
            if (IsLoaded()) {
                m_Interstitial.Show();
            }
        }
    }
}
