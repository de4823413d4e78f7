// Sustituto del resto del plug-in AdMob (GoogleMobileAds.Api; no esta aqui): los anuncios cargan
// en el acto y se registran; no hay red de anuncios.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { Debug.Log("AdMob: inicializado " + appId); }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void LoadAd(AdRequest request) { Debug.Log("AdMob: banner pedido"); }
        public void Destroy() { Debug.Log("AdMob: banner quitado"); }
    }

    public class InterstitialAd
    {
        bool cargado;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        /// <summary>
        /// The stub marks the ad loaded at once and has no load events, while the real plug-in
        /// loads over the network and reports the result later.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            cargado = true;
            Debug.Log("AdMob: intersticial pedido");
        }

        public bool IsLoaded() { return cargado; }

        // Se muestra una vez y se cierra en el acto.
        public void Show()
        {
            if (!cargado) return;
            cargado = false;
            Debug.Log("AdMob: intersticial mostrado");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() { cargado = false; }
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance = new RewardBasedVideoAd();
        // Las monedas que da cada video.
        public static double recompensa = 50;
        bool cargado;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            cargado = true;
            Debug.Log("AdMob: video con recompensa pedido");
        }

        public bool IsLoaded() { return cargado; }

        /// <summary>
        /// The stub pays the stub's recompensa and closes within the same call, while the real
        /// video plays full screen and raises these events only after the user watches or dismisses
        /// it.
        /// </summary>
        public void Show()
        {
            if (!cargado) return;
            cargado = false;
            Debug.Log("AdMob: video con recompensa visto");
            OnAdRewarded?.Invoke(this, new Reward { Type = "monedas", Amount = recompensa });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}
