using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Results screen: it shows the score percentage and pass or fail, updates records and unlocks,
/// reports the score and achievements, and offers rating.
/// </summary>
public class StatsHandler : MonoBehaviour
{
    //Variables publicas que guardan los sonidos, animaciones, imagenes y colores
    public AudioClip sonidoBoton;
    public Color[] coloresPorcentaje = new Color[2];
    public Sprite[] fondoPuntaje = new Sprite[] {null,null};
    //Variable que guarda la marca de boton apretado
    bool botonApretado = false;
    //Variable que guarda la marca si el intersticial a sido mostrado
    bool intersticialMostrado = false;
    //Referencia a las variables usadas
    private GameObject incentivoRate;
    bool pantallaSuperada = false;
    private GameObject puntajeStats;

    void Awake()
    {
        puntajeStats = transform.Find("puntajeStats").gameObject;
        incentivoRate = transform.Find("incentivoRate").gameObject;
        incentivoRate.SetActive(false);
    }

    void Start()
    {
        intersticialMostrado = false;
        //Destruyo el banner
        GameManager.destruirBanner();
        //Guardo las ayudas
        ControladorStore.guardarAyudas();
		botonApretado = false;
        //Me aseguro que todos los textos esten en la layer correcta
        cambiarSortingLayer();
        dibujarPorcentaje();
        if (GameManager.logueado)
        {
            Social.ReportScore(GameManager.puntaje, "CgkInfCL_pwbEAIQBg", (bool success) =>
            {
            });
        }
    }

    /*Control de eventos columnas de arriba*/
    void Update()
    {
        if (Input.touchCount == 1)
        {
            //Guardo el evento del boton del universo
            Touch t = Input.GetTouch(0);
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(t.position), Vector2.zero);
            if (hit.collider)
            {
                GameObject o = hit.collider.gameObject;
                if (t.phase == TouchPhase.Began && !botonApretado)
                {
                    switch (o.name)
                    {
                        case "botonCerrarStats":
                            StartCoroutine(boton(o, "cerrarStats"));
                            break;
                        case "siguienteStats":
                            StartCoroutine(boton(o, "cerrarStats"));
                            break;
                        case "rateStats":
                            StartCoroutine(boton(o, "rateStats"));
                            break;
                        case "logrosStats":
                            StartCoroutine(boton(o, "logrosStats"));
                            break;
                        case "leaderboardStats":
                            StartCoroutine(boton(o, "leaderboardStats"));
                            break;
                    }
                }
            }
        }
    }

    /*Metodos*/
    IEnumerator boton(GameObject o, string funcion)
    {
        botonApretado = true;
        ReproducirSonido.sonido(sonidoBoton, transform.position);
        if (o.GetComponent<Animation>())
        {
            // The animation speed is divided by timeScale and the wait multiplied by it, so the
            // press plays at normal speed whatever the current timeScale.
            o.GetComponent<Animation>()["boton"].speed = o.GetComponent<Animation>()["boton"].speed / Time.timeScale;
            o.GetComponent<Animation>().Play("boton");
            yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length * Time.timeScale);
        }
        if (funcion != null)
            StartCoroutine(funcion);
        botonApretado = false;
    }

    IEnumerator cerrarStats()
    {
        //Muestro el banner
        GameManager.crearBanner();
        GetComponent<Animation>()["pantallaStats"].speed = -1;
        GetComponent<Animation>()["pantallaStats"].normalizedTime = 1;
        GetComponent<Animation>().Play("pantallaStats");
        yield return new WaitForSeconds(GetComponent<Animation>()["pantallaStats"].length);
        // The interstitial is requested through the camera before it switches back to the
        // categories.
        Camera.main.SendMessage("crearIntersticial");
        Camera.main.SendMessage("cambiarCamara", ControladorCamara.POSICION_NIVELES); //Cambio a la camara de las categorias
        intersticialMostrado = false;
        Destroy(gameObject);
    }

    IEnumerator rateStats()
    {
        try
        {
            // The rating is marked before the store opens, so the rating prompt does not show
            // again even if the player does not rate.
            PlayerPrefs.SetInt("rate", 1);
            Application.OpenURL(GameManager.urlAndroidStore);
        }
        catch (UnityException)
        {

        }
        yield return null;
    }

    IEnumerator logrosStats()
    {
        if (GameManager.logueado)
        {
            Social.ShowAchievementsUI();
        }
        yield return null;
    }

    IEnumerator leaderboardStats()
    {
        if (GameManager.logueado)
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("CgkInfCL_pwbEAIQBg");
        }
        yield return null;
    }

    //Metodo que pone todos los textos en la layerr superGUI
    private void cambiarSortingLayer()
    {
        Transform[] elementos = GetComponentsInChildren<Transform>();
        if (elementos.Length > 0)
        {
            foreach (Transform item in elementos)
            {
                GameObject go = item.gameObject;
                if (go.GetComponent<TextMesh>())
                {
                    go.GetComponent<Renderer>().sortingLayerName = "SuperGUI";
                    go.GetComponent<Renderer>().sortingOrder = 3;
                }
            }
        }
    }

    //Metodo que realiza el dibujo de la animacion de los porcentajes de aprobacion
	private void dibujarPorcentaje()
    {
        //Dibujo la categoria que acaba de terminar
        GameObject categoria = transform.Find("categoriaStats").gameObject;
        categoria.GetComponent<TextMesh>().text = GameManager.nombreCategoriaActual;
        //Obtengo el porcentaje segun la respuesta
        int porcentaje = ((GameManager.respuestasCorrectas * 100)/GameManager.PREGUNTAS_POR_RONDA);
        //Dibujo el porcentaje
        GameObject porcentajeCategoria = transform.Find("porcentajeCategoria").gameObject;
        porcentajeCategoria.GetComponent<TextMesh>().text = porcentaje + "%";
        //Obtengo la barra, ancho y colorLectura
        GameObject barra = transform.Find("fondoBlancoStats").Find("fondoVariableStats").gameObject;
        float ancho = barra.transform.localScale.x;
        // The bar keeps its full width as the base: with width 4 and 70 percent it becomes 2.8.
        float temp = (porcentaje * ancho) / 100;
        //Redimensiono la barra
        barra.transform.localScale = new Vector3(temp, barra.transform.localScale.y, 0);
        //Si supero el porcentaje mostrado le cambio su record
        GameObject textoFracaso = transform.Find("TextoFracaso").gameObject;
        //Obtengo el record
        int prefCategoria = PlayerPrefs.GetInt("porcentaje_categoria_" + GameManager.categoriaActual);
        string frase = string.Empty;
        // Below the required percentage the level counts as failed; reaching it passes.
        if (porcentaje < GameManager.PORCENTAJE_REQUERIDO)
        {
            barra.GetComponent<SpriteRenderer>().color = coloresPorcentaje[1]; //Pinto en rojo la barra
            GameObject textoTestResultado = transform.Find("TextoTipoPrueba").gameObject;
            textoTestResultado.GetComponent<TextMesh>().text = "Reprobado!";
            //Cambio el fondo del puntaje
            puntajeStats.GetComponent<SpriteRenderer>().sprite = fondoPuntaje[1];
            //Si la pantalla anterior tiene marca de superada le pongo una leyenda
            if (PlayerPrefs.GetInt("categoria_ganada_" + GameManager.indiceCategoria) == 1)
            {
                frase = "No has conseguido superar tu record en \neste nivel, pero puedes volver a intentarlo";
            }
            else
            {
                frase = "Necesitas responder correctamente el " + GameManager.PORCENTAJE_REQUERIDO + "% de \nlas preguntas para poder completar el nivel";
            }
            textoFracaso.GetComponent<TextMesh>().text = frase;
        }
        else //Si lo supero nivelo
        {
            //Cambio el fondo del puntaje
            puntajeStats.GetComponent<SpriteRenderer>().sprite = fondoPuntaje[0];
            pantallaSuperada = true; //Para mostrar el incentivo al rate_game
            barra.GetComponent<SpriteRenderer>().color = coloresPorcentaje[0];

            //Habilito la siguiente categoria
            int categoriaHabilitada = GameManager.indiceCategoria + 1;
            // Passing unlocks the category with the next index.
            PlayerPrefs.SetInt("categoria_habilitada_"+categoriaHabilitada, 1);
            //Marco que la categoria fue completada
            PlayerPrefs.SetInt("categoria_ganada_" + GameManager.indiceCategoria, 1);

            // prefCategoria was read before the update below, so this compares against the
            // previous record.
            if (prefCategoria < porcentaje)
            {
                frase = "Felicitaciones, has conseguido superar \ntu record en este nivel";
            }
            else if (porcentaje == 100)
            {
                frase = "Has alcanzado la mejor puntuacion \npara este nivel";
            }
            else
            {
                frase = "No has conseguido superar tu record \nen este nivel";
            }
            textoFracaso.GetComponent<TextMesh>().text = frase;
            desbloquearLogro();
            determinarIncentivo();
        }

        //Actualizo el record de la categoria
        if (porcentaje > prefCategoria)
        {
            PlayerPrefs.SetInt("porcentaje_categoria_" + GameManager.categoriaActual, porcentaje);
        }
        //Pongo el puntaje
        GameObject puntaje = transform.Find("puntajeStats").Find("ps").gameObject;
        puntaje.GetComponent<TextMesh>().text = GameManager.puntaje.ToString();
        GameManager.guardarPuntaje();
    }

    private void desbloquearLogro()
    {
        if (GameManager.logueado)
        {
            string[] logros = new string[6] { "CgkInfCL_pwbEAIQAA", "CgkInfCL_pwbEAIQAQ", "CgkInfCL_pwbEAIQAg", "CgkInfCL_pwbEAIQAw", "CgkInfCL_pwbEAIQBA", "CgkInfCL_pwbEAIQBQ" };
            // Achievements are indexed by category, so indiceCategoria must be between 0 and 5, or
            // the lookup goes out of range.
            Social.ReportProgress(logros[GameManager.indiceCategoria], 100, (bool success) =>
            {
            });
        }
    }

    private void determinarIncentivo()
    {
        // The rating prompt appears only after a pass, and only if the player has not opened the
        // store through rateStats.
        if (PlayerPrefs.GetInt("rate") == 0 && pantallaSuperada)
        {
            incentivoRate.SetActive(true);
        }
    }
}
