/*
 * Holds the game's shared state as static fields: score, coins, help counters, question data, UI
 * flags and ad objects, which other controllers read and write directly. Awake resets per-session
 * values, loads "puntaje" (clamped to 0..1,000,000) and "monedas" from PlayerPrefs, and
 * initialises Mobile Ads. Start builds the interstitial, banner and rewarded-video instance and
 * subscribes to the rewarded video's reward and close events. Each closed ad leads to loading a
 * new one. guardarPuntaje persists score and coins.
 */
using UnityEngine;
using System.Collections;
using System;
using GoogleMobileAds.Api;

public class GameManager : MonoBehaviour
{

    public static int vibracion;
    public static int sonidos;
    public static int puntaje;
    public static int monedas;
    public static int numeroPregunta;
    public static int tiempoRespuesta;
    public static int respuestasCorrectas;
    public static int ayudaPista;
    public static int ayuda50;
    public static int ayudaComodin;
    public static int indiceCategoria;

    public static string categoriaActual;
    public static string nombreCategoriaActual;
    public static string preguntaActual;
    public static string respuestaCorrecta;
    /// <summary>
    /// Four answer slots, allocated once when the type initialises.
    /// </summary>
    public static string[] opciones = new string[4];
    public static string pista;
    public static string urlWebServer;
    public static string puntajePregunta;
    public static string imagenPregunta;
    public static string urlAndroidStore;
    public static string urlFacebook;
    public static string paquete;

    public const int DURACION_CARTEL = 2;
    public const int PREGUNTAS_POR_RONDA = 10;
    public const int CANTIDAD_MAXIMA_PREGUNTAS_REPETIDAS = 300;
    public const int PORCENTAJE_REQUERIDO = 70;
    public const int MONEDAS_POR_PREGUNTA = 10;
    public const string NOMBRE_JUEGO = "Adivina la Cancion";

    /// <summary>
    /// Awake sets this to false; ControladorPresentacion.OnEnable restores the header only when it
    /// is true.
    /// </summary>
    public static bool start = false;
    public static bool logueado;
    public static bool jugando = false;
    public static bool clickHabilitado;
    public static bool popup;
    public static bool videoHabilitado;
    public static bool internalAds;

    public static BannerView bannerView;
    public static InterstitialAd interstitial;
    public static RewardBasedVideoAd rva;



    private void Awake()
    {
        videoHabilitado = true;
        internalAds = true;
        urlFacebook = "fb://page/000000000000000";
        urlWebServer = "http://www.zalrovan.example/apps/paneltrivia/";
        urlAndroidStore = "market://details?id=com.zalrovan.AdivinaLaCancion";
        paquete = "com.zalrovan.AdivinaLaCancion";
        start = false;
        categoriaActual = string.Empty;
        numeroPregunta = 0;
        respuestasCorrectas = 0;
        // A missing key reads as 0, and any stored value is forced into 0..1,000,000.
        puntaje = Mathf.Clamp(PlayerPrefs.GetInt("puntaje"), 0, 1000000);
        monedas = PlayerPrefs.GetInt("monedas");
        logueado = false;
        clickHabilitado = true;
        
        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);
    }

    // Use this for initialization
    void Start()
    {
        jugando = false;
        StartCoroutine(crearIntersticial());
        crearBanner();
        rva = RewardBasedVideoAd.Instance;
        RequestRewardBasedVideo();

        // RewardBasedVideoAd.Instance is one shared object, so these handlers stay attached while
        // RequestRewardBasedVideo reloads it after each close.
        rva.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rva.OnAdClosed += HandleRewardBasedVideoClosed;
        
        
    }

    public void HandleOnAdClosed(object s, EventArgs e)
    {
        // The closed interstitial is destroyed and a new one is built. crearIntersticial
        // subscribes this handler on the new instance, so the cycle repeats.
        interstitial.Destroy();
        StartCoroutine(crearIntersticial());
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs a)
    {
        print("HandleRewardBasedVideoClosed");
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print("HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
        // The double amount goes through its string form into int.Parse: 10 becomes "10" and adds
        // 10 coins. Coins stay in memory until guardarPuntaje writes them.
        monedas += int.Parse(amount.ToString());

    }

    private IEnumerator crearIntersticial()
    {
        interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
        interstitial.OnAdClosed += new EventHandler<EventArgs>(HandleOnAdClosed);
        AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        interstitial.LoadAd(request);
        yield return null;
    }

    public static void guardarPuntaje() {
        // Clamped to the same range used on load, so the saved value reads back unchanged.
        PlayerPrefs.SetInt("puntaje", Mathf.Clamp(puntaje, 0, 1000000));
        PlayerPrefs.SetInt("monedas", monedas);
    }

    public static void crearBanner()
    {
        // Called from Start and from ControladorPresentacion.Start; each call replaces bannerView
        // with a new bottom SmartBanner.
        bannerView = new BannerView("YOUR_BANNER_AD_UNIT_ID", AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        bannerView.LoadAd(request);
    }

    public static void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        rva.LoadAd(request, adUnitId);
    }

    public static void destruirBanner()
    {
        // Destroy is skipped when running in the editor.
        if (!Application.isEditor)
        {
            bannerView.Destroy();
        }
    }

    public static void checkFontSize()
    {
        GUIText[] guis = FindObjectsOfType(typeof(GUIText)) as GUIText[];
        foreach (GUIText gui in guis)
        {
            // Scales against an 800-pixel-wide reference using integer math: size 20 on a
            // 1200-pixel screen becomes 1200×20/800 = 30.
            gui.fontSize = (Screen.width * gui.fontSize) / 800;
        }
    }
}
