/*
 * Runs the in-game store popup. Awake caches the balance and message texts and hides the settings
 * button. Start shows the coin balance and enables each "BloqueStore" block whose price
 * GameManager.monedas covers. Taps are dispatched by tag through boton, which stores the pressed
 * object before starting the named coroutine. canjear reads price, amount and type from the
 * BloqueStore on that button's parent, adds help items, deducts coins and refreshes the balance,
 * counters and block states. cerrarStore, also reached with Escape, reverses the opening
 * animations, clears the popup and click flags, restores the settings button and destroys the
 * store.
 */
using UnityEngine;
using System.Collections;

public class ControladorStore : MonoBehaviour {

    public AudioClip sonidoMonedas;
    public AudioClip sonidoError;

    private bool botonApretado;
    /// <summary>
    /// Last pressed button. canjear reads the purchase data from this object's parent, so it
    /// depends on boton having set it.
    /// </summary>
    private GameObject botonCanjear;
    private GameObject saldoDisponible;
    private GameObject mensaje;
    private GameObject botonSettings;
    private string textoMensaje;

    private void Awake()
    {
        saldoDisponible = transform.Find("saldoDisponible").gameObject;
        mensaje = transform.Find("mensaje").gameObject;
        mensaje.SetActive(false);
        botonSettings = GameObject.Find("BotonSettings");
        botonSettings.SetActive(false);
        
    }

    // Use this for initialization
    void Start () {
        botonApretado = false;
        setearSaldo();
        determinarHabilitado();
    }
	
	// Update is called once per frame
	void Update () {

        // The Escape key (Android back) closes directly, without a button animation.
        if(Input.GetKey(KeyCode.Escape) && !botonApretado)
        {
            StartCoroutine(cerrarStore());
        }

        if (Input.touchCount == 1)
        {
            Touch toque = Input.GetTouch(0);
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(toque.position), Vector2.zero);
            if (hit.collider)
            {
                GameObject o = hit.collider.gameObject;

                if (toque.phase == TouchPhase.Began && !botonApretado)
                {
                    switch (o.tag)
                    {
                        case "BotonCanjear":
                            StartCoroutine(boton(o, "canjear"));
                            break;
                        case "CerrarStore":
                            StartCoroutine(boton(o, "cerrarStore"));
                            break;
                    }
                }
            }
        }
    }

    private IEnumerator boton(GameObject o, string funcion)
    {
        // Every press overwrites botonCanjear, but canjear only starts after a "BotonCanjear" tap,
        // so it reads a buy button.
        botonCanjear = o;
        botonApretado = true;
        if (o.GetComponent<Animation>())
        {
            // Speed is divided by Time.timeScale and the wait multiplied by it, so the press lasts
            // the clip's real length under a scaled clock.
            o.GetComponent<Animation>()["boton"].speed /= Time.timeScale;
            o.GetComponent<Animation>().Play("boton");
            yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length * Time.timeScale);
        }
        if (funcion != null)
        {
            StartCoroutine(funcion);
        }

        botonApretado = false;
    }

    private IEnumerator canjear()
    {
        int precio = botonCanjear.transform.parent.GetComponent<BloqueStore>().precio;
        int cantidad = botonCanjear.transform.parent.GetComponent<BloqueStore>().cantidad;
        string tipo = botonCanjear.transform.parent.GetComponent<BloqueStore>().tipo;
        // habilitado comes from determinarHabilitado, so a purchase needs the balance at the last
        // refresh to cover the price. For example, with 40 coins a block priced 50 is refused and
        // plays sonidoError.
        if (botonCanjear.transform.parent.GetComponent<BloqueStore>().habilitado)
        {
            switch (tipo)
            {
                case "Pistas":
                    GameManager.ayudaPista += cantidad;
                    break;
                case "50/50":
                    GameManager.ayuda50 += cantidad;
                    break;
                case "Comodin":
                    GameManager.ayudaComodin += cantidad;
                    break;
            }
            ReproducirSonido.sonido(sonidoMonedas, transform.position);
            StartCoroutine(mostrarMensaje("Canje realizado!"));
            // Coins are deducted after the items are added. The calls below, plus
            // determinarHabilitado after the branch, bring the text, counters and block states in
            // line with the new balance. Nothing here writes to PlayerPrefs.
            GameManager.monedas -= precio;
            setearSaldo();
            modificarNumerosBloques();
        }
        else
        {
            ReproducirSonido.sonido(sonidoError, transform.position);
            StartCoroutine(mostrarMensaje("No tienes suficientes monedas"));
        }
        botonApretado = false;
        determinarHabilitado();
        yield return null;
    }

    private IEnumerator cerrarStore()
    {
        botonApretado = true;
        // Plays "abrirStore" backwards from its end, then waits the clip length before touching
        // other objects.
        GetComponent<Animation>()["abrirStore"].speed = -1;
        GetComponent<Animation>()["abrirStore"].normalizedTime = 1;
        GetComponent<Animation>().Play("abrirStore");
        yield return new WaitForSeconds(GetComponent<Animation>()["abrirStore"].length);
        // After the close animation, notifies "Juego", slides "BannerStore" back by reversing its
        // clip, and asks each "BloqueAyuda" block to recheck its state.
        GameObject.Find("Juego").SendMessage("switchCartelAccion");
        GameObject banner = GameObject.Find("BannerStore");
        banner.GetComponent<Animation>()["moverBannerStore"].speed = -1;
        banner.GetComponent<Animation>()["moverBannerStore"].normalizedTime = 1;
        banner.GetComponent<Animation>().Play("moverBannerStore");
        GameManager.popup = false;
        GameManager.clickHabilitado = true;
        botonSettings.SetActive(true);
        GameObject[] bloquesAyuda = GameObject.FindGameObjectsWithTag("BloqueAyuda");

        if(bloquesAyuda.Length > 0)
        {
            foreach(GameObject bloque in bloquesAyuda)
            {
                bloque.SendMessage("checkearHabilitado");
            }
        }
        Destroy(gameObject);
    }

    private void setearSaldo()
    {
        saldoDisponible.GetComponent<TextMesh>().text = "Disponible : " + GameManager.monedas;
    }

    private void determinarHabilitado()
    {
        GameObject[] bloques = GameObject.FindGameObjectsWithTag("BloqueStore");
        if (bloques.Length > 0)
        {
            foreach (GameObject bloque in bloques)
            {
                int precio = bloque.GetComponent<BloqueStore>().precio;
                // Equal counts as affordable: 50 coins enables a block priced 50.
                if (GameManager.monedas >= precio)
                {
                    bloque.GetComponent<BloqueStore>().habilitado = true;
                }
                else
                {
                    bloque.GetComponent<BloqueStore>().habilitado = false;
                }
            }
        }
    }

    private void modificarNumerosBloques()
    {
        GameObject[] bloquesAyuda = GameObject.FindGameObjectsWithTag("BloqueAyuda");
        if (bloquesAyuda.Length > 0)
        {
            foreach (GameObject bloque in bloquesAyuda)
            {
                bloque.SendMessage("actualizarNumero");
            }
        }
    }

    private IEnumerator mostrarMensaje(string texto)
    {
        TextMesh tm = mensaje.GetComponent<TextMesh>();
        mensaje.SetActive(true);
        tm.text = texto;
        // Each message stays visible for 2 seconds before it is cleared and hidden.
        yield return new WaitForSeconds(2);
        tm.text = string.Empty;
        mensaje.SetActive(false);
    }

    /// <summary>
    /// Static; writes the three help counters to PlayerPrefs under "ayuda_comodin", "ayuda_pista"
    /// and "ayuda_50".
    /// </summary>
    public static void guardarAyudas()
    {
        PlayerPrefs.SetInt("ayuda_comodin", GameManager.ayudaComodin);
        PlayerPrefs.SetInt("ayuda_pista", GameManager.ayudaPista);
        PlayerPrefs.SetInt("ayuda_50", GameManager.ayuda50);
    }
}
