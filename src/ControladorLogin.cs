/*
 * Runs a tappable sign-in/sign-out button for Google Play Games. Start writes 1 to the
 * "aceptaLogueo" preference on first run and picks the sprite from GameManager.logueado. Update
 * routes taps on this object to cambiarEstadoLogin, which either signs out or hands off to
 * mostrarLogueo. The "aceptaLogueo" preference records whether the player last accepted or refused
 * sign-in, so determinarAccion prompts on its own only while it is 1. clickAutorizado blocks new
 * taps until a sign-out finishes or the authentication callback returns.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;

public class ControladorLogin : MonoBehaviour {

    public Sprite spriteLogin;
    public Sprite spriteLogout;
    public GameObject moduloPresentacion;
    public GameObject textoEstado;

    /// <summary>
    /// Tap gate: false until Start ends, and again while a press animation or an authentication
    /// request is pending.
    /// </summary>
    private bool clickAutorizado;
    private GameObject botonJugar;
    private GameObject fondoNegro;
    private GameObject botonMasJuegos;

    private void Awake()
    {
        botonJugar = GameObject.Find("BotonJugar");
        botonMasJuegos = GameObject.Find("BotonMasJuegos");
    }
   
    private void Start()
    {
        // Only the first launch writes the default, so a refusal saved as 0 survives later starts.
        if (!PlayerPrefs.HasKey("aceptaLogueo"))
        {
            PlayerPrefs.SetInt("aceptaLogueo", 1);
        }

        determinarEstado();
        clickAutorizado = true;
    }

    private void Update()
    {
        if (Input.touchCount == 1)
        {
            Touch toque = Input.GetTouch(0);
            // A zero direction makes the 2D raycast a point test at the touch's world position, so
            // hit is the collider under the finger.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(toque.position), Vector2.zero);
            if (hit.collider && toque.phase == TouchPhase.Began && clickAutorizado)
            {
                GameObject o = hit.collider.gameObject;
                if (o == gameObject)
                {
                    StartCoroutine(cambiarEstadoLogin());
                }
            }
        }
    }

    public void determinarEstado()
    {
        if (GameManager.logueado)
        {
            GetComponent<SpriteRenderer>().sprite = spriteLogout;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = spriteLogin;
        }
    }

    private IEnumerator cambiarEstadoLogin()
    {
        clickAutorizado = false;

        GetComponent<Animation>().Play("boton");
        // Waits the full length of the "boton" clip so the press animation finishes before the
        // login state changes.
        yield return new WaitForSeconds(GetComponent<Animation>()["boton"].length);


        if (GameManager.logueado)
        {
            ((PlayGamesPlatform)Social.Active).SignOut();
            // Storing 0 on sign-out stops determinarAccion from prompting automatically on later
            // visits.
            GameManager.logueado = false;
            PlayerPrefs.SetInt("aceptaLogueo", 0);
            determinarEstado();
            clickAutorizado = true;
        }
        else
        {
            mostrarLogueo();
        }
    }

    /// <summary>
    /// Prompts sign-in only when not logged in and the preference is 1; the "botonJugar" animation
    /// plays in both branches.
    /// </summary>
    public void determinarAccion()
    {
        if (!GameManager.logueado && PlayerPrefs.GetInt("aceptaLogueo") == 1)
        {
            mostrarLogueo();
            botonJugar.GetComponent<Animation>().Play("botonJugar");
        }
        else
        {
            botonJugar.GetComponent<Animation>().Play("botonJugar");
        }
    }

    public void mostrarLogueo()
    {
        if (!GameManager.logueado)
        {
            PlayGamesPlatform.Activate();
            textoEstado.SetActive(true);
            textoEstado.GetComponent<GUIText>().text = "Por favor espere...";
            // El boton vuelve a responder cuando llega la respuesta del inicio de sesion.
            clickAutorizado = false;
            // The callback runs later. Both branches save the outcome, so a failed sign-in
            // disables automatic prompting until a manual sign-in succeeds, and both clear the
            // status text after 2 seconds.
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    textoEstado.GetComponent<GUIText>().text = "Perfecto!";
                    PlayerPrefs.SetInt("aceptaLogueo", 1);
                    GameManager.logueado = true;
                    Invoke("resetearTexto", 2);
                    determinarEstado();
                }
                else
                {
                    textoEstado.GetComponent<GUIText>().text = string.Empty;
                    PlayerPrefs.SetInt("aceptaLogueo", 0);
                    GameManager.logueado = false;
                    Invoke("resetearTexto", 2);
                    determinarEstado();
                }

                // An alpha of 0 means the play button is still invisible, so its entrance
                // animation is played here.
                if (botonJugar.GetComponent<SpriteRenderer>().color.a == 0)
                {
                    botonJugar.GetComponent<Animation>().Play("botonJugar");
                }
                clickAutorizado = true;

            });
        }
    }

    private void resetearTexto()
    {
        textoEstado.GetComponent<GUIText>().text = string.Empty;
    }
}
