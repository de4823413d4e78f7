/*
 * Runs the settings popup. Start clears GameManager.clickHabilitado, spawns a dark backdrop, moves
 * text onto the SuperGUI sorting layer and tints the sound and vibration blocks by their saved
 * state. Update hit-tests a single touch when it begins and maps the touched object's name to a
 * coroutine. boton plays the press animation and sound, then starts the named action coroutine by
 * its string name. botonApretado keeps presses from overlapping, and closing plays the popup
 * animation backwards, closes the backdrop, restores the GameManager flags and destroys the popup.
 */
using GooglePlayGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SettingsHandler : MonoBehaviour
{
    //Sonido del boton
    public AudioClip sonido;
    //Marca de boton apretado en el juego
    bool botonApretado = false;
    //Referencia a los bloques Configurables
    private GameObject bloqueSonidos;
    private GameObject bloqueVibracion;
    private GameObject fondoNegro;
    private GameObject textoAviso;
    private GameObject bloqueLogros;
    private GameObject bloqueClasificacion;

    /// <summary>
    /// Awake runs before Start, so textoAviso is already cached when Start changes its layer; a
    /// missing child makes Find return null and the .gameObject access throw.
    /// </summary>
    void Awake()
    {
        bloqueLogros = transform.Find("bloqueLogros").gameObject;
        bloqueClasificacion = transform.Find("bloqueClasificacion").gameObject;
        bloqueSonidos = transform.Find("bloqueSonidos").gameObject;
        bloqueVibracion = transform.Find("bloqueVibracion").gameObject;
        textoAviso = transform.Find("Aviso").gameObject;
    }

    void Start ()
    {
        textoAviso.GetComponent<Renderer>().sortingLayerName = "SuperGUI";
        GameManager.clickHabilitado = false;
        // The as cast yields null if the loaded asset is not a GameObject, and both closing paths
        // call cerrar on this backdrop.
        fondoNegro = Instantiate(Resources.Load("fondoNegro")) as GameObject;
        cambiarSortingLayer();
        determinarHabilitados();
    }

    void Update()
    {
        // Only exactly one touch is handled; two or more fingers are ignored.
        if (Input.touchCount == 1)
        {
            //Pregunto si el evento de touch fue sobre algunos de los objetos configurables
            Touch tt = Input.GetTouch(0);
            // A zero direction makes the raycast a point test at the touch's world position.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(tt.position), Vector2.zero);
            if (hit.collider)
            {
                GameObject o = hit.collider.gameObject;
                if (tt.phase == TouchPhase.Began && !botonApretado)
                {
                    // Dispatch goes by object name, so renaming a child in the scene silently
                    // disables its button; unmatched names do nothing.
                    switch (o.name)
                    {
                        case "bloqueMenu":
                            StartCoroutine(boton(o, "menuPrincipal"));
                            break;
                        case "bloqueRate":
                            StartCoroutine(boton(o, "rate"));
                            break;
                        case "bloqueSonidos":
                            StartCoroutine(boton(o, "setearSonido"));
                            break;
                        case "bloqueVibracion":
                            StartCoroutine(boton(o, "setearVibracion"));
                            break;
                        case "botonCerrarPausa":
                            // Closing skips boton, so it plays no sound and never clears
                            // botonApretado, because the popup is destroyed at the end.
                            StartCoroutine(cerrarSettings(o));
                            break;
                        case "bloqueLogros":
                            StartCoroutine(boton(o, "mostrarLogros"));
                            break;
                        case "bloqueClasificacion":
                            StartCoroutine(boton(o, "mostrarTabla"));
                            break;
                    }
                }
            }
        }
    }

    IEnumerator cerrarSettings(GameObject o)
    {
        botonApretado = true;
        // Dividing the speed and multiplying the wait by timeScale keeps the press at real-time
        // length: with timeScale 0.5 and a 0.4 s clip, the speed doubles and the wait is 0.2
        // scaled seconds, which is 0.4 real seconds.
        o.GetComponent<Animation>()["boton"].speed = o.GetComponent<Animation>()["boton"].speed / Time.timeScale;
        o.GetComponent<Animation>().Play("boton");
        yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length * Time.timeScale);
        // Speed -1 started at normalizedTime 1 plays the opening clip from its end back to its
        // start.
        GetComponent<Animation>()["pantallaPausa"].speed = -1;
        GetComponent<Animation>()["pantallaPausa"].normalizedTime = 1;
        GetComponent<Animation>().Play("pantallaPausa");

        fondoNegro.GetComponent<FondoNegro>().cerrar();
        yield return new WaitForSeconds(GetComponent<Animation>()["pantallaPausa"].length * Time.timeScale);
        GameManager.clickHabilitado = true;
        GameManager.popup = false;
        Destroy(gameObject);
    }

    /// <summary>
    /// The flag is cleared right after the action starts, not when it ends, so the 3-second notice
    /// in mostrarLogros can overlap another press.
    /// </summary>
    IEnumerator boton(GameObject o, string metodo)
    {
        if (!botonApretado)
        {
            botonApretado = true;
            o.GetComponent<Animation>().Play();
            ReproducirSonido.sonido(sonido, transform.position);
            yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length);
            // StartCoroutine with a string looks up a coroutine method of that name on this
            // component.
            StartCoroutine(metodo);
            botonApretado = false;
        }
    }

    IEnumerator menuPrincipal()
    {
        GetComponent<Animation>()["pantallaPausa"].speed = -1;
        GetComponent<Animation>()["pantallaPausa"].normalizedTime = 1;
        GetComponent<Animation>().Play("pantallaPausa");

        fondoNegro.GetComponent<FondoNegro>().cerrar();
        yield return new WaitForSeconds(GetComponent<Animation>()["pantallaPausa"].length);
        GameManager.clickHabilitado = true;
        GameManager.popup = false;
        Destroy(gameObject);
        // Destroy takes effect at the end of the frame, so this camera switch still runs.
        Camera.main.GetComponent<ControladorCamara>().cambiarCamara(ControladorCamara.POSICION_PRESENTACION);
    }

    IEnumerator rate()
    {
        // A UnityException from OpenURL is swallowed. The yield only makes this a coroutine that
        // boton can start by name.
        try
        {
            Application.OpenURL(GameManager.urlAndroidStore);
        }
        catch (UnityException)
        {

        }
        yield return null;
    }

    private void cambiarSortingLayer()
    {
        // Searches the whole scene by tag, not just this popup's children; a tagged object without
        // a "Texto" child makes Find return null and the next line throw.
        GameObject[] elementos = GameObject.FindGameObjectsWithTag("BloqueSettings");
        if (elementos.Length > 0)
        {
            foreach (var item in elementos)
            {
                GameObject go = item.transform.Find("Texto").gameObject;
                go.GetComponent<Renderer>().sortingLayerName = "SuperGUI";
                go.GetComponent<Renderer>().sortingOrder = 2;
            }
        }
    }

    void determinarHabilitados()
    {
        // A value of 0 means off; any other value counts as on.
        if (GameManager.sonidos == 0)
        {
            switchHabilitacion(false, bloqueSonidos);
        }
        else
        {
            switchHabilitacion(true, bloqueSonidos);
        }
        if (GameManager.vibracion == 0)
        {
            switchHabilitacion(false, bloqueVibracion);
        }
        else
        {
            switchHabilitacion(true, bloqueVibracion);
        }
    }

    void switchHabilitacion(bool habilitar, GameObject o)
    {
        if (!habilitar)
        {
            // Off is shown as a half-transparent white tint and on as fully opaque.
            o.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.5f);
        }
        else
        {
            o.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
        }
    }

    IEnumerator setearSonido()
    {
        // Only 1 turns sound off; any other stored value switches it to 1, and the new state is
        // both persisted and kept in the static field.
        if (GameManager.sonidos == 1)
        {
            PlayerPrefs.SetInt("sonidos", 0);
            GameManager.sonidos = 0;
        }
        else
        {
            PlayerPrefs.SetInt("sonidos", 1);
            GameManager.sonidos = 1;
        }
        determinarHabilitados();
        yield return null;
    }

    IEnumerator setearVibracion()
    {
        if (GameManager.vibracion == 1)
        {
            PlayerPrefs.SetInt("vibracion", 0);
            GameManager.vibracion = 0;
        }
        else
        {
            PlayerPrefs.SetInt("vibracion", 1);
            GameManager.vibracion = 1;
        }
        determinarHabilitados();
        yield return null;
    }

    IEnumerator mostrarLogros()
    {
        if (GameManager.logueado)
        {
            Social.ShowAchievementsUI();
            yield return null;
        }
        else
        {
            // When not logged in, the notice stays for 3 seconds and is then cleared.
            textoAviso.GetComponent<TextMesh>().text = "Para poder ver tus logros debes estar \n logueado con tu cuenta de google play";
            yield return new WaitForSeconds(3);
            textoAviso.GetComponent<TextMesh>().text = string.Empty;
        }
    }

    IEnumerator mostrarTabla()
    {
        if (GameManager.logueado)
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("CgkInfCL_pwbEAIQBg"); //Le paso el id de la tabla
            yield return null;
        }
        else
        {
            textoAviso.GetComponent<TextMesh>().text = "Para poder ver la tabla debes estar \n logueado con tu cuenta de google play";
            yield return new WaitForSeconds(3);
            textoAviso.GetComponent<TextMesh>().text = string.Empty;
        }
    }
}
