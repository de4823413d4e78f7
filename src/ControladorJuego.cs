/*
 * Runs one quiz round on a Unity screen. It moves from a "next question" sign, to loading the
 * question, to revealing shuffled answer blocks, to scoring a touched answer or a timeout, to a
 * result sign, and then to the next sign or the stats screen. Most steps are coroutines chained
 * with StartCoroutine and timed by animation clip lengths. The botonApretado field and the
 * GameManager flags jugando, clickHabilitado and popup decide which touches Update acts on. Round
 * state is shared through static GameManager fields and PlayerPrefs, and question data come from
 * the RecuperarDatos component on the main camera, indexed by GameManager.numeroPregunta.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using SimpleJSON;

public class ControladorJuego : MonoBehaviour
{
    /// <summary>
    /// mostrarCartel tints the result sign with colores[0] after a correct answer and with
    /// colores[1] after a wrong answer or a timeout.
    /// </summary>
    public Color[] colores = new Color[2];//0rc 1inc

    public AudioClip sonidoError;
    public AudioClip sonidoCorrecto;
    public AudioClip sonidoBoton;
    public AudioClip sonidoRespuestas;

    public Sprite cartelCorrecto;
    public Sprite cartelIncorrecto;
    public Sprite cartelTiempo;//cuando se acaba el tiempo

    public GameObject cartelAccion;
    /// <summary>
    /// mostrarCartelAccion shows spriteCartelAccion[0] before the first question of a round
    /// (numeroPregunta is 0) and spriteCartelAccion[1] before every later question.
    /// </summary>
    public Sprite[] spriteCartelAccion = new Sprite[2];
    public GameObject img;

    /// <summary>
    /// True while a touch-started action is running. Update ignores every touch while it is set,
    /// and each action coroutine clears it when it finishes, so a second tap cannot start the same
    /// step twice.
    /// </summary>
    private bool botonApretado;
    /// <summary>
    /// Result of the current question. respuestaCorrecta and setRc set it, tiempoCompleto clears
    /// it, and mostrarCartel reads it to pick the sign colour and message.
    /// </summary>
    private bool rc;
    private GameObject cartel;//y el mensaje adentro
    private GameObject bannerStore;
    private GameObject bannerFace;
    private GameObject cargandoFace;
    public GameObject botonSettings;
    public GameObject puntajeGanadoCartel;
    public GameObject pts;
    public GameObject header;
    private GameObject ayudas;
    private GameObject fondoNegro;
    private GameObject botonMostrarVideo;
    private GameObject botonFacebook;
    private GameObject botonGooglePlay;

    /// <summary>
    /// Vertical positions for the question text: [0] when the question has no image, [1] when an
    /// image is shown.
    /// </summary>
    public float[] posicionTextoPregunta = new float[2];
    /// <summary>
    /// Local position of the option text inside the i-th answer block, in shuffled display order (i
    /// from 0 to 3).
    /// </summary>
    public Vector3[] posicionTextoRespuestas = new Vector3[4];
    private bool tieneImg;
    private GUIText textoPregunta;
    /// <summary>
    /// mostrarRespuestas fills these slots with the answer block clones, and reiniciarJuego and
    /// ocultarRespuestas use them. cerrarPregunta, tiempoCompleto and boton declare a local of the
    /// same name and find the blocks by tag instead.
    /// </summary>
    private GameObject[] bloquesRespuesta = new GameObject[4];
    /// <summary>
    /// Template block loaded from Resources. Every answer block is cloned from it, and it is
    /// destroyed once all four are placed.
    /// </summary>
    private GameObject br;
    private string[] ides;
    public GameObject musica;
    public Sprite[] bannersFace = new Sprite[2];
    public static bool isInit;
    public static string lastResponse = string.Empty;
    /// <summary>
    /// PNG bytes of the latest capture made by TakeScreenshot. ShareScreenshot writes them to disk.
    /// </summary>
    private byte[] capturaDePantalla;

    /// <summary>
    /// OnEnable starts it at 1, and each cerrarPregunta adds 1, so it reaches 5 after the fourth
    /// closed question. Update then shows the interstitial. On device, mostrarIntersticial resets
    /// it to 0, so later checks come after five more questions.
    /// </summary>
    private int contadorIntersticial;
    private static Dictionary<string, int> defaultQualifier;

    void Awake()
    {
        // Scene objects are cached by name here. The Google Play and Facebook reward buttons stay
        // hidden once incentivoGPlay or incentivoFace has stored their PlayerPrefs flag as 1.
        botonMostrarVideo = GameObject.Find("BotonMostrarVideo");
        botonFacebook = GameObject.Find("BotonFacebook");
        botonGooglePlay = GameObject.Find("BotonGooglePlay");
        if (PlayerPrefs.GetInt("gplay") == 1)
        {
            botonGooglePlay.SetActive(false);
        }
        if (PlayerPrefs.GetInt("facebook") == 1)
        {
            botonFacebook.SetActive(false);
        }
        cartel = GameObject.Find("Cartel");
        bannerStore = GameObject.Find("BannerStore");
        textoPregunta = GameObject.Find("TextoPregunta").GetComponent<GUIText>();
        // The question image stays hidden until cargarPregunta finds a question that has one.
        img.SetActive(false);
        ayudas = GameObject.Find("Ayudas");
    }

    // Use this for initialization
    void Start()
    {
        if (!Application.isEditor)
        {
        }
        GameManager.jugando = false;
        // The score label and the points text are put on the "SuperGUI" sorting layer with order
        // 10, so they sort after lower orders on that layer.
        puntajeGanadoCartel.GetComponent<Renderer>().sortingLayerName = "SuperGUI";
        puntajeGanadoCartel.GetComponent<Renderer>().sortingOrder = 10;

        pts.GetComponent<Renderer>().sortingLayerName = "SuperGUI";
        pts.GetComponent<Renderer>().sortingOrder = 10;
    }

    void OnEnable()
    {
        // The round is reset only when GameManager.start is true. It gets question number 0, a
        // cleared board, the first action sign and a fresh dark background, which nuevaPregunta
        // later closes.
        if (GameManager.start)
        {
            // Dark backgrounds left from an earlier round are destroyed before the new one is
            // instantiated, so only the new one is present.
            var fondosNegros = GameObject.FindGameObjectsWithTag("FondoNegro");
            if (fondosNegros.Length > 0)
            {
                foreach (var fondo in fondosNegros)
                {
                    Destroy(fondo);
                }
            }
            mostrarBannerVideo();
            contadorIntersticial = 1;
            GameManager.clickHabilitado = true;
            botonApretado = false;
            GameManager.jugando = false;
            GameManager.numeroPregunta = 0;
            reiniciarJuego();
            StartCoroutine(mostrarCartelAccion());
            HeaderPrincipal.deshabilitar();
            fondoNegro = Instantiate(Resources.Load("fondoNegro")) as GameObject;
            GameManager.videoHabilitado = true;
        }
    }

    void mostrarIntersticial()
    {
        // Off the editor, the interstitial is shown only if it is loaded, but the counter is reset
        // either way, so a missed show waits another five questions.
        if (!Application.isEditor)
        {
            if (GameManager.interstitial.IsLoaded())
            {
                GameManager.interstitial.Show();
            }
            contadorIntersticial = 0;
        }
    }

    IEnumerator TakeScreenshot()
    {
        // Waiting for the end of the frame lets rendering finish before ReadPixels copies the
        // whole screen into an RGB24 texture, which is then encoded as PNG.
        yield return new WaitForEndOfFrame();
        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        capturaDePantalla = tex.EncodeToPNG();
    }

    public IEnumerator ShareScreenshot()
    {
        // The file goes to persistentDataPath under a name made from the current local time in
        // yyyy-MM-dd-HHmmss form plus ".png".
        string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        // capturaDePantalla is filled by TakeScreenshot after the answers appear; before the first
        // question it is taken now.
        if (capturaDePantalla == null) yield return StartCoroutine(TakeScreenshot());
        File.WriteAllBytes(destination, capturaDePantalla);
        if (!Application.isEditor)
        {
            // On device, an Android ACTION_SEND intent is built with the PNG as its stream, a
            // subject, a text and type image/png. It is wrapped in a chooser and started from the
            // Unity player's current activity.
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "¿Cuanto Sabes de Primaria?");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Descargala en <a href=\"https://play.google.com/store/apps/details?id=com.example.primaryquiz\">Google Play</a>");
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "YO BRO! WANNA SHARE?");
            currentActivity.Call("startActivity", chooser);
        }
        yield return null;
    }

    private void reiniciarJuego()
    {
        // The bonus streak and the correct-answer count start again from zero for the new round.
        ControladorBonus.contador = 0;

        GameManager.respuestasCorrectas = 0;
        if (bloquesRespuesta != null)
        {
            foreach (GameObject bloque in bloquesRespuesta)
            {
                Destroy(bloque);
            }
        }
        // El modelo de mostrarRespuestas queda en la escena si se salio de la ronda mientras
        // aparecian las respuestas.
        Destroy(br);


        // Running mostrarGUIJuego at speed -1000 sends the game GUI back toward the start of that
        // clip almost at once. cerrarPregunta reaches the same point by playing it at speed -1.
        GetComponent<Animation>()["mostrarGUIJuego"].speed = -1000;
        GetComponent<Animation>().Play("mostrarGUIJuego");


        textoPregunta.text = string.Empty;
    }

    void Update()
    {
        // The video button is visible only on frames where GameManager.rva reports IsLoaded.
        botonMostrarVideo.SetActive(GameManager.rva.IsLoaded());
        if (contadorIntersticial == 5)
        {
            mostrarIntersticial();
        }
        // Update calls this on every frame the key is held, and mostrarPopupSalir's tag check
        // keeps it to a single popup.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (!GameManager.popup)
            {
                mostrarPopupSalir();
            }
        }
        // Only exactly one touch is handled, and only in its Began phase, after clickHabilitado is
        // checked and while botonApretado is false.
        if (Input.touchCount == 1)
        {
            Touch myTouch = Input.GetTouch(0);
            // A 2D raycast with a zero direction works as a point test. It returns the collider
            // under the touch position converted to world space.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(myTouch.position), Vector2.zero);
            if (hit.collider && GameManager.clickHabilitado)//que este habilitado mientras estoy en las preguntas
            {
                GameObject o = hit.collider.gameObject;
                if (myTouch.phase == TouchPhase.Began)
                {
                    if (!botonApretado)//si todavia no apretaste ningun boton
                    {
                        switch (o.tag)
                        {
                            case "BloqueRespuesta":
                                // Answer blocks respond only after mostrarRespuestas sets jugando.
                                // boton and tiempoCompleto clear it, so touches during the reveal
                                // or after a result are ignored.
                                if (GameManager.jugando)
                                {
                                    StartCoroutine(boton(o));
                                }
                                break;
                            case "CartelAccion":
                                StartCoroutine(nuevaPregunta());
                                break;
                            case "SharePregunta":
                                StartCoroutine(ShareScreenshot());
                                break;
                            case "BannerStore":
                                StartCoroutine(mostrarStore());
                                break;
                            case "MostrarVideo":
                                mostrarVideo();
                                break;
                            case "incentivoGPlay":
                                StartCoroutine(incentivoGPlay());
                                break;
                            case "incentivoFace":
                                StartCoroutine(incentivoFace());
                                break;
                        }
                    }

                }
            }
        }
    }

    private IEnumerator incentivoGPlay()
    {
        // Grants 150 coins before the store URL is opened. The hidden button and the "gplay" flag
        // in PlayerPrefs keep Awake from showing the reward again after a restart, and the new
        // coin total is saved alongside.
        GameManager.monedas += 150;
        try
        {
            Application.OpenURL(GameManager.urlAndroidStore);
        }
        catch (UnityException e)
        {
            // swallow excepcion
        }
        botonGooglePlay.SetActive(false);
        PlayerPrefs.SetInt("gplay", 1);
        PlayerPrefs.SetInt("monedas", GameManager.monedas);
        yield return null;
    }

    private IEnumerator incentivoFace()
    {
        // Grants 100 coins and follows the same pattern as incentivoGPlay, using the Facebook URL
        // and the "facebook" flag.
        GameManager.monedas += 100;
        try
        {
            Application.OpenURL(GameManager.urlFacebook);
        }
        catch (UnityException e)
        {
            // swallow excepcion
        }
        botonFacebook.SetActive(false);
        PlayerPrefs.SetInt("facebook", 1);
        PlayerPrefs.SetInt("monedas", GameManager.monedas);
        yield return null;
    }

    private void mostrarBannerVideo()
    {
    }

    private void mostrarVideo()
    {
        // The video is shown only when GameManager.rva reports it is loaded. Otherwise only a log
        // line is written.
        if (GameManager.rva.IsLoaded())
        {
            GameManager.rva.Show();
        }
        else
        {

            Debug.Log("Ads no cargadas");
        }
    }

    private void habilitarBoton()
    {
        // Hides the video button and allows touches to start actions again.
        botonMostrarVideo.SetActive(false);
        botonApretado = false;
        print("boton habilitado");
    }

    private void mostrarPopupSalir()
    {
        // A new exit popup is instantiated only when no object tagged "PopupSalir" exists.
        var popupsSalir = GameObject.FindGameObjectsWithTag("PopupSalir");
        if (popupsSalir.Length == 0)
        {
            Instantiate(Resources.Load("PopupSalir"));
        }
    }

    IEnumerator volverCategorias()
    {
        // The camera must be on the game before it is asked to switch back.
        if (ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_JUEGO)
        {
            Camera.main.SendMessage("cambiarCamara");
        }
        // The question image is hidden whether or not the camera switched.
        img.SetActive(false);
        yield return null;
    }

    public void switchCartelAccion()
    {
        // Flips the action sign's active state. mostrarStore uses it to take the sign away while
        // the store opens.
        if (cartelAccion.activeInHierarchy)
        {
            cartelAccion.SetActive(false);
        }
        else
        {
            cartelAccion.SetActive(true);
        }
    }

    IEnumerator mostrarStore()
    {
        // Runs only when no other action or popup is active. It ends with GameManager.popup still
        // true and clickHabilitado false, so Update ignores touches until other code resets them.
        if (!botonApretado && !GameManager.popup)
        {
            GameManager.popup = true;
            botonApretado = true;
            switchCartelAccion();
            ReproducirSonido.sonido(sonidoBoton, transform.position);
            bannerStore.GetComponent<Animation>().Play("boton");
            // The banner's press animation finishes before it slides and the Store prefab is
            // instantiated.
            yield return new WaitForSeconds(bannerStore.GetComponent<Animation>()["boton"].length);

            bannerStore.GetComponent<Animation>()["moverBannerStore"].speed = 1;
            bannerStore.GetComponent<Animation>()["moverBannerStore"].normalizedTime = 0;
            bannerStore.GetComponent<Animation>().Play("moverBannerStore");

            Instantiate(Resources.Load("Store"));

            botonApretado = false;
            GameManager.clickHabilitado = false;
        }
    }

    IEnumerator mostrarCartelAccion()
    {

        // Playing moverBannerStore from its end at speed -1 reverses the slide that mostrarStore
        // and nuevaPregunta play forward, bringing the banner back.
        bannerStore.GetComponent<Animation>()["moverBannerStore"].speed = -1;
        bannerStore.GetComponent<Animation>()["moverBannerStore"].normalizedTime = 1;
        bannerStore.GetComponent<Animation>().Play("moverBannerStore");

        cartelAccion.SetActive(true);
        if (GameManager.numeroPregunta == 0)
        {
            cartelAccion.GetComponent<SpriteRenderer>().sprite = spriteCartelAccion[0];
        }
        else
        {
            cartelAccion.GetComponent<SpriteRenderer>().sprite = spriteCartelAccion[1];
        }
        // A 0.2-second pause comes after the sign is activated and before its appear animation
        // starts.
        yield return new WaitForSeconds(0.2f);

        cartelAccion.GetComponent<Animation>()["cartelAccionAparecer"].normalizedTime = 0;
        cartelAccion.GetComponent<Animation>()["cartelAccionAparecer"].speed = 1;
        cartelAccion.GetComponent<Animation>().Play("cartelAccionAparecer");

        // The settings button clip runs backward from its end, undoing the forward run started in
        // nuevaPregunta.
        botonSettings.GetComponent<Animation>()["botonSettings"].normalizedTime = 1;
        botonSettings.GetComponent<Animation>()["botonSettings"].speed = -1;
        botonSettings.GetComponent<Animation>().Play("botonSettings");
    }

    IEnumerator nuevaPregunta()
    {

        // Triggered by touching the action sign. botonApretado stays set through every animation
        // wait, so the question loads only once even if the sign is tapped again.
        if (!botonApretado && !GameManager.popup)
        {
            fondoNegro.GetComponent<FondoNegro>().cerrar();
            botonApretado = true;
            ReproducirSonido.sonido(sonidoBoton, transform.position);
            header.SendMessage("resetearContador");
            // Cleared so mostrarPregunta uses the no-image layout unless cargarPregunta finds an
            // image for the new question.
            tieneImg = false;

            bannerStore.GetComponent<Animation>()["moverBannerStore"].speed = 1;
            bannerStore.GetComponent<Animation>()["moverBannerStore"].normalizedTime = 0;
            bannerStore.GetComponent<Animation>().Play("moverBannerStore");

            botonSettings.GetComponent<Animation>()["botonSettings"].speed = 1;
            botonSettings.GetComponent<Animation>()["botonSettings"].normalizedTime = 0;
            botonSettings.GetComponent<Animation>().Play("botonSettings");

            cartelAccion.GetComponent<Animation>()["cartelAccionAparecer"].normalizedTime = 1;
            cartelAccion.GetComponent<Animation>()["cartelAccionAparecer"].speed = -1;
            cartelAccion.GetComponent<Animation>().Play("cartelAccionAparecer");
            // Waiting the full clip length before deactivating the sign lets its reversed
            // animation finish. Deactivating earlier would cut it off.
            yield return new WaitForSeconds(cartelAccion.GetComponent<Animation>()["cartelAccionAparecer"].length);

            cartelAccion.SetActive(false);

            GetComponent<Animation>()["mostrarGUIJuego"].normalizedTime = 0;
            GetComponent<Animation>()["mostrarGUIJuego"].speed = 1;
            GetComponent<Animation>().Play("mostrarGUIJuego");
            // The question is loaded only after the game GUI has finished appearing.
            yield return new WaitForSeconds(GetComponent<Animation>()["mostrarGUIJuego"].length);

            cargarPregunta();

            botonApretado = false;
        }
    }

    //mostrar pregunta, opciones, y dps imagen, fade con timer
    void cargarPregunta()
    {
        // Reads the entry at index numeroPregunta from RecuperarDatos.preguntas as a dictionary
        // and copies its fields into GameManager. opciones[0] holds the correct answer until
        // mostrarRespuestas shuffles the array.
        IList preguntas = Camera.main.GetComponent<RecuperarDatos>().preguntas;
        IDictionary data = preguntas[GameManager.numeroPregunta] as IDictionary;

        GameManager.preguntaActual = data["pregunta"].ToString();

        GameManager.opciones[0] = data["respuesta"].ToString();
        GameManager.opciones[1] = data["opcion2"].ToString();
        GameManager.opciones[2] = data["opcion3"].ToString();
        GameManager.opciones[3] = data["opcion4"].ToString();

        GameManager.respuestaCorrecta = data["respuesta"].ToString();
        GameManager.pista = data["pista"].ToString();

        GameManager.imagenPregunta = data["img"].ToString();

        //mostrar imagen
        if (GameManager.imagenPregunta != string.Empty)
        {
            // The texture comes from RecuperarDatos.imagenes at the same index as the question.
            // The sprite uses a bottom-left pivot (0,0) and 100 pixels per unit.
            Texture2D texture2D = Camera.main.GetComponent<RecuperarDatos>().imagenes[GameManager.numeroPregunta];
            Sprite textureSprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector3.zero, 100.0F);
            img.GetComponent<SpriteRenderer>().sprite = textureSprite;
            img.SetActive(true);
            img.GetComponent<Animation>()["fadeImg"].speed = 1;
            img.GetComponent<Animation>()["fadeImg"].normalizedTime = 0;
            img.GetComponent<Animation>().Play("fadeImg");
            tieneImg = true;
        }

        // int.Parse throws if tiempo_respuesta is not an integer. The parsed value also starts the
        // header's countdown.
        GameManager.tiempoRespuesta = int.Parse(data["tiempo_respuesta"].ToString());
        ControladorHeader.contadorActual = GameManager.tiempoRespuesta;

        mostrarPregunta();
        StartCoroutine(mostrarRespuestas());

        // Every shown question id is appended to a per-category PlayerPrefs string joined by ";".
        // For example, a stored "12;40" plus id 7 becomes "12;40;7", and an empty entry becomes
        // just "7".
        string preguntasJsonString = PlayerPrefs.GetString("preguntas_" + GameManager.categoriaActual);

        if (preguntasJsonString != string.Empty)
        {
            preguntasJsonString += ";" + data["id"].ToString();
        }
        else
        {
            preguntasJsonString = data["id"].ToString();
        }

        PlayerPrefs.SetString("preguntas_" + GameManager.categoriaActual, preguntasJsonString);


        // Incremented after loading, so while a question is on screen numeroPregunta already holds
        // the index of the next one.
        GameManager.numeroPregunta++;

    }

    IEnumerator cerrarPregunta()
    {
        // Reverses the game GUI, destroys the answer blocks found by tag, and clears the question
        // text and image. Once the GUI clip has run, it offers the next question or the stats.
        mostrarBannerVideo();
        GetComponent<Animation>()["mostrarGUIJuego"].speed = -1;
        GetComponent<Animation>()["mostrarGUIJuego"].normalizedTime = 1;
        GetComponent<Animation>().Play("mostrarGUIJuego");

        GameObject[] bloquesRespuesta = GameObject.FindGameObjectsWithTag("BloqueRespuesta");
        if (bloquesRespuesta.Length > 0)
        {
            foreach (GameObject o in bloquesRespuesta)
            {
                Destroy(o);
            }
        }
        textoPregunta.text = string.Empty;
        img.SetActive(false);

        yield return new WaitForSeconds(GetComponent<Animation>()["mostrarGUIJuego"].length);
        // numeroPregunta has already been incremented by cargarPregunta, so it reaches the round
        // length after the last question.
        if (GameManager.numeroPregunta < GameManager.PREGUNTAS_POR_RONDA)
        {
            StartCoroutine(mostrarCartelAccion());
            fondoNegro = Instantiate(Resources.Load("fondoNegro")) as GameObject;
        }
        else
        {
            mostrarStats();
        }

        // Releases touch handling and counts this question toward the interstitial.
        botonApretado = false;
        contadorIntersticial++;
    }

    private void mostrarStats()
    {
        Instantiate(Resources.Load("Stats"));
    }

    private void tiempoCompleto()
    {
        // Ends the question as a failure without a touch. It stops answering, subtracts points,
        // resets the streak and turns the correct block green before the result sign.
        GameManager.jugando = false;
        rc = false;
        // A timeout costs the same as a wrong answer, and the score stays at 0 or more, as in boton.
        GameManager.puntaje -= int.Parse(GameManager.puntajePregunta);
        GameManager.puntaje = Mathf.Clamp(GameManager.puntaje, 0, 1000000);
        ControladorBonus.contador = 0;

        GameObject[] bloquesRespuesta = GameObject.FindGameObjectsWithTag("BloqueRespuesta");
        if (bloquesRespuesta.Length > 0)
        {
            foreach (GameObject o in bloquesRespuesta)
            {
                string texto = o.GetComponent<BloqueRespuesta>().textoRespuesta;
                if (GameManager.respuestaCorrecta == texto)
                {
                    GameObject fondo = o.transform.Find("fondoVariable").gameObject;
                    fondo.GetComponent<Animation>().Play("botonVerde");
                }
            }
        }
        StartCoroutine(mostrarCartel());
    }

    IEnumerator mostrarCartel()
    {
        // Mensaje is the child of the sign whose sprite states the result.
        GameObject mensaje = cartel.transform.Find("Mensaje").gameObject;
        if (rc)
        {
            cartel.GetComponent<SpriteRenderer>().color = colores[0];
            mensaje.GetComponent<SpriteRenderer>().sprite = cartelCorrecto;
        }
        else
        {
            cartel.GetComponent<SpriteRenderer>().color = colores[1];
            // The timeout message is used only when the remaining answer time is 0. Any other
            // wrong result shows the incorrect message.
            if (GameManager.tiempoRespuesta == 0)
            {
                mensaje.GetComponent<SpriteRenderer>().sprite = cartelTiempo;
            }
            else
            {
                mensaje.GetComponent<SpriteRenderer>().sprite = cartelIncorrecto;
            }

        }
        textoPregunta.text = string.Empty;


        cartel.GetComponent<Animation>()["cartel"].speed = 1;
        cartel.GetComponent<Animation>()["cartel"].normalizedTime = 0;
        // The sign animation runs to its end before the message animation starts.
        cartel.GetComponent<Animation>().Play("cartel");
        yield return new WaitForSeconds(cartel.GetComponent<Animation>()["cartel"].length);

        mensaje.GetComponent<Animation>()["mensajeRespuesta"].speed = 1;
        mensaje.GetComponent<Animation>()["mensajeRespuesta"].normalizedTime = 0;
        mensaje.GetComponent<Animation>().Play("mensajeRespuesta");

        // The result message stays on screen for DURACION_CARTEL seconds before both animations run
        // backwards.
        yield return new WaitForSeconds(GameManager.DURACION_CARTEL);

        // Both the message and the sign are then played backward from their end. cerrarPregunta
        // starts at once, so its own wait overlaps these reversals.
        ayudas.SendMessage("ocultarPista");
        mensaje.GetComponent<Animation>()["mensajeRespuesta"].speed = -1;
        mensaje.GetComponent<Animation>()["mensajeRespuesta"].normalizedTime = 1;
        mensaje.GetComponent<Animation>().Play("mensajeRespuesta");

        cartel.GetComponent<Animation>()["cartel"].speed = -1;
        cartel.GetComponent<Animation>()["cartel"].normalizedTime = 1;
        cartel.GetComponent<Animation>().Play("cartel");

        StartCoroutine(cerrarPregunta());

    }

    bool respuestaCorrecta(GameObject o)
    {
        // Compares by exact string equality with GameManager.respuestaCorrecta, so if two options
        // share the correct text, either block counts as correct. Also sets rc as a side effect.
        string texto = o.GetComponent<BloqueRespuesta>().textoRespuesta;

        if (GameManager.respuestaCorrecta == texto)
        {
            rc = true;
            return true;
        }
        else
        {
            rc = false;
            return false;
        }
    }

    IEnumerator boton(GameObject o)
    {
        // Clearing jugando first stops any further answer touches for this question.
        GameManager.jugando = false;

        botonApretado = true;

        GameObject fondoVariable = o.transform.Find("fondoVariable").gameObject;
        if (respuestaCorrecta(o))
        {
            ReproducirSonido.sonido(sonidoCorrecto, transform.position);
            fondoVariable.GetComponent<Animation>().Play("botonVerde");

            // A correct answer adds puntajePregunta, parsed as an integer, to the score. It also
            // extends the bonus streak, counts one correct answer and adds MONEDAS_POR_PREGUNTA
            // coins.
            puntajeGanadoCartel.GetComponent<TextMesh>().text = "+" + GameManager.puntajePregunta + " pts";
            GameManager.puntaje += int.Parse(GameManager.puntajePregunta);

            ControladorBonus.contador++;

            GameManager.respuestasCorrectas++;
            GameManager.monedas += GameManager.MONEDAS_POR_PREGUNTA;

        }
        else
        {
            ReproducirSonido.sonido(sonidoError, transform.position);

            fondoVariable.GetComponent<Animation>().Play("botonRojo");

            // The label shows "-N pts" only if the score was above 0 before the subtraction,
            // otherwise "0 pts". For example, with score 30 and puntajePregunta "50", the label
            // reads "-50 pts", 30-50 gives -20, and the clamp below sets the score to 0.
            if (GameManager.puntaje > 0)
            {
                puntajeGanadoCartel.GetComponent<TextMesh>().text = "-" + GameManager.puntajePregunta + " pts";
            }
            else
            {
                puntajeGanadoCartel.GetComponent<TextMesh>().text = "0 pts";
            }

            if (GameManager.vibracion == 1)
            {
                Handheld.Vibrate();
            }

            GameManager.puntaje -= int.Parse(GameManager.puntajePregunta);
            ControladorBonus.contador = 0;

            // After a wrong answer, the block holding the correct text is turned green alongside
            // the red one that was touched.
            GameObject[] bloquesRespuesta = GameObject.FindGameObjectsWithTag("BloqueRespuesta");

            if (bloquesRespuesta.Length > 0)
            {
                foreach (GameObject g in bloquesRespuesta)
                {
                    string texto = g.GetComponent<BloqueRespuesta>().textoRespuesta;

                    if (GameManager.respuestaCorrecta == texto)
                    {
                        GameObject fondo = g.transform.Find("fondoVariable").gameObject;
                        fondo.GetComponent<Animation>().Play("botonVerde");
                    }
                }
            }
        }
        // The score is kept between 0 and 1000000 on both paths.
        GameManager.puntaje = Mathf.Clamp(GameManager.puntaje, 0, 1000000);
        // The wait uses the botonVerde clip length even when the touched block played botonRojo.
        yield return new WaitForSeconds(fondoVariable.GetComponent<Animation>()["botonVerde"].length * Time.timeScale);

        StartCoroutine(mostrarCartel());

    }

    private IEnumerator mostrarRespuestas()
    {
        int i = 0;
        // The template is placed at (0, 0.85, 0). It has no parent, so that is its world position,
        // which the blocks below count down from.
        br = Instantiate(Resources.Load("BloqueRespuesta")) as GameObject;
        br.transform.localPosition = new Vector3(0, 0.85f, 0);
        GameObject contenido = GameObject.Find("Contenido");
        float separacionEntreBloques = 0.1f;
        // Shuffles GameManager.opciones in place, so display order differs from the order
        // cargarPregunta stored.
        reshuffle(GameManager.opciones);
        foreach (var opcion in GameManager.opciones)
        {
            bloquesRespuesta[i] = Instantiate(br, br.transform.position, br.transform.rotation) as GameObject;


            // Each clone is parented under Contenido and gets a BloqueRespuesta component holding
            // the option text that respuestaCorrecta compares.
            bloquesRespuesta[i].transform.parent = contenido.transform;
            bloquesRespuesta[i].AddComponent<BloqueRespuesta>();
            bloquesRespuesta[i].GetComponent<BloqueRespuesta>().textoRespuesta = opcion;
            GameObject texto = bloquesRespuesta[i].transform.Find("Opcion").gameObject;

            GameObject fondoBlanco = br.transform.Find("fondoBlanco").gameObject;
            // Block spacing is twice the template's fondoBlanco vertical extent plus 0.1. For
            // example, a height of 0.5 gives a step of 0.6, so the blocks sit at y 0.85, 0.25,
            // -0.35 and -0.95.
            float altoBloque = fondoBlanco.GetComponent<SpriteRenderer>().bounds.extents.y * 2 + separacionEntreBloques;
            Vector2 nuevaPosicion = new Vector2(0, br.transform.position.y - (altoBloque * i));
            bloquesRespuesta[i].transform.localPosition = nuevaPosicion;
            texto.transform.localPosition = posicionTextoRespuestas[i];

            bloquesRespuesta[i].GetComponent<Animation>().Play();
            // The reveal sound plays halfway through each block's animation, and the option text
            // is written only after the clip ends.
            yield return new WaitForSeconds(bloquesRespuesta[i].GetComponent<Animation>()["bloqueRespuesta"].length / 2);
            ReproducirSonido.sonido(sonidoRespuestas, transform.position);

            yield return new WaitForSeconds(bloquesRespuesta[i].GetComponent<Animation>()["bloqueRespuesta"].length / 2);
            texto.GetComponent<GUIText>().text = opcion;

            float tamanoLetra = 34f;
            // Font size scales with screen width from 34 at 800 pixels. For example, width 1080
            // gives 1080*34/800 = 45.9, truncated to 45.
            int resizedSize = (int)((Screen.width * tamanoLetra) / 800);

            texto.GetComponent<GUIText>().fontSize = resizedSize;

            i++;

        }

        Destroy(br);
        // After one more clip length, the finished board is captured for sharing, and only then do
        // answer touches count.
        yield return new WaitForSeconds(bloquesRespuesta[0].GetComponent<Animation>()["bloqueRespuesta"].length);
        StartCoroutine(TakeScreenshot());
        GameManager.jugando = true;
    }


    void mostrarPregunta()
    {
        // Questions with an image use base size 30 and the raised position, and those without use
        // 40. The size is scaled by width/800 in integer math, so a 720-pixel screen with an image
        // gives 720*30/800 = 27.
        int tamano = 0;

        if (tieneImg)
        {
            tamano = 30;
            textoPregunta.transform.localPosition = new Vector3(textoPregunta.transform.localPosition.x, posicionTextoPregunta[1], 0);
        }
        else
        {
            tamano = 40;
            textoPregunta.transform.localPosition = new Vector3(textoPregunta.transform.localPosition.x, posicionTextoPregunta[0], 0);
        }

        textoPregunta.fontSize = (Screen.width * tamano) / 800;
        textoPregunta.text = GameManager.preguntaActual;
    }

    public void setRc()
    {
        // Marks the current result as correct for mostrarCartel only. Score and counters are left
        // unchanged.
        rc = true;
    }

    public void ocultarRespuestas()
    {
        // Blanks the text of each block held in the array while leaving the blocks themselves in
        // place.
        foreach (GameObject r in bloquesRespuesta)
        {
            r.transform.Find("Opcion").GetComponent<GUIText>().text = string.Empty;
        }
    }

    private void reshuffle(string[] texts)
    {
        // Knuth shuffle algorithm
        for (int t = 0; t < texts.Length; t++)
        {

            // Each position t swaps with a random index from t to the last one, since Random.Range
            // with ints excludes its maximum. Every order is equally likely, and the last step
            // swaps an element with itself.
            string tmp = texts[t];
            int r = UnityEngine.Random.Range(t, texts.Length);

            texts[t] = texts[r];
            texts[r] = tmp;

        }
    }
}
