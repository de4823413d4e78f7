/*
 * Controls the title screen. Start creates a banner, plays this object's animation and, when
 * internalAds is set, starts the RecuperarDatos ad fetch. Taps on "BotonJugar" or
 * "BotonMasJuegos", or holding Space, go through boton. boton shows the interstitial, plays a
 * sound and the button animation, then starts a coroutine by name that moves the main camera
 * through "cambiarCamara". botonApretado prevents overlapping presses, and touches are ignored
 * while GameManager.popup is set.
 */
using UnityEngine;
using System.Collections;

public class ControladorPresentacion : MonoBehaviour
{

    public AudioClip sonidoGenerico;
    public GameObject musica;
    public GameObject botonLogin;
    private bool botonApretado;
    private GameObject botonJugar;
    private GameObject fondoHeader;

    private void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {
        botonApretado = false;
        GameManager.crearBanner();

        GetComponent<Animation>().Play();

        if (GameManager.internalAds)
        {
            StartCoroutine(RecuperarDatos.instancia.getAds());
        }
    }

    /// <summary>
    /// Delegates to the ControladorLogin on the child "boton" under botonLogin.
    /// </summary>
    private void pedirLogueo()
    {
        botonLogin.transform.Find("boton").gameObject.GetComponent<ControladorLogin>().determinarAccion();
    }

    private void OnEnable()
    {
        // Only once GameManager.start is true does re-enabling the screen restore the header and
        // allow rewarded video.
        if (GameManager.start)
        {
            HeaderPrincipal.habilitar();
            GameManager.videoHabilitado = true;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame the key is held, but botonApretado stops a new press from
        // starting until the current coroutine ends.
        if (Input.GetKey(KeyCode.Space) && !botonApretado)
        {
            StartCoroutine(boton(GameObject.Find("BotonJugar"), "mostrarPantallaNiveles"));
        }

        if (Input.touchCount == 1 && !GameManager.popup)
        {
            Touch toque = Input.GetTouch(0);
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(toque.position), Vector2.zero);
            if (hit.collider)
            {
                GameObject o = hit.collider.gameObject;

                if (toque.phase == TouchPhase.Began && !botonApretado)
                {
                    switch (o.name)
                    {
                        case "BotonJugar":
                            StartCoroutine(boton(o, "mostrarPantallaNiveles"));
                            break;
                        case "BotonMasJuegos":
                            StartCoroutine(boton(o, "mostrarApps"));
                            break;
                    }
                }
            }
        }
    }

    private IEnumerator boton(GameObject o, string funcion)
    {
        GameManager.interstitial.Show();
        botonApretado = true;
        ReproducirSonido.sonido(sonidoGenerico, transform.position);
        if (o.GetComponent<Animation>())
        {
            o.GetComponent<Animation>().Play("boton");
            // Waits twice the "boton" clip length before the action starts.
            yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length * 2);
        }
        if (funcion != null)
        {
            // Starts the named coroutine method on this component, for example
            // "mostrarPantallaNiveles".
            StartCoroutine(funcion);
        }

        botonApretado = false;
    }

    private void mostrarApps()
    {
        Camera.main.SendMessage("cambiarCamara", ControladorCamara.POSICION_APPS);
    }

    private IEnumerator mostrarPantallaNiveles()
    {
        Camera.main.SendMessage("cambiarCamara", ControladorCamara.POSICION_NIVELES);

        return null;
    }

    private IEnumerator cerrarJuego()
    {
        Application.Quit();
        yield return null;
    }

    /// <summary>
    /// Reactivates the play button and plays "botonJugar" forward from its first frame.
    /// </summary>
    private void activarBotonJugar()
    {
        botonJugar.SetActive(true);
        botonJugar.GetComponent<Animation>()["botonJugar"].speed = 1;
        botonJugar.GetComponent<Animation>()["botonJugar"].normalizedTime = 0;
        botonJugar.GetComponent<Animation>().Play("botonJugar");
    }

    private void desactivarBotonJugar()
    {
        botonJugar.SetActive(false);
    }
}
