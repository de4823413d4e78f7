using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloads categories, questions, app thumbnails and house ads from the web server, and shows the
/// "Error" prefab when a request fails or runs past the timeout.
/// </summary>
public class RecuperarDatos : MonoBehaviour
{

    //Variable publica que mantiene en memoria las Categorias recibidas por reques a la base de datos
    public IList categorias;
    //Array publico con las preguntas que contienen imagenes de acuerdo a la cantidad de preguntas recibidas
    [HideInInspector]
    public Texture2D[] imagenes;
    //Variable que guarda en memoria la referencia a la primera instancia de la clase
    public static RecuperarDatos instancia = null;

    //Variable publica con las preguntas descargadas de la base de datos
    public IList preguntas;
    public IList apps;
    [HideInInspector]
    public Texture2D[] thumbsApps;
    //Referencia al modulo que funciona con las categorias
    public GameObject moduloCategorias;
    //Referencia al modulo que funciona con las apps
    public GameObject moduloApps;
    //Variable global que mantiene la marca de comienzo de tiempo de ejecucion
    float startTime;
    //Variable global que determina si se necesita chequear el timeout para terminar la ejecucion
    bool check = false;
    //Variable global que almacena el timeout
    float timeout = 60.0f;
    //Variable global que determina si ha habido error en la carga de los objetos
    bool error = false;

	#region Cambio por Checkout version exp-1
    public IList ads;
    public Texture2D thumbAd;
	#endregion

    //Metodo que se asegura tener la primera instancia de la clase
    void Awake()
    {
        // Only the first instance is stored, so later copies leave the static reference pointing
        // at the original one.
        if (instancia == null)
        {
            instancia = this;
        }
    }


    //Metodo que actualiza tiempo y corta ejecucion en caso de exceder el timeout
    void Update()
    {
        // Every coroutine sets check to true and restarts startTime before its request, so the 60
        // second window is counted from the latest download, not from the first one.
        if (check)
        {
            if (Time.time > startTime + timeout || error)
            {
                // The error screen is placed at the current camera position, with y fixed at -2.
                Instantiate(Resources.Load("Error"), new Vector3(ControladorCamara.POSICION_ACTUAL, -2, 0), Quaternion.identity);
                check = false;
                error = false;
                // Stopping the coroutines and clearing the lists means the next inicializar
                // downloads everything again instead of reusing a partial result.
                StopAllCoroutines();
                categorias = null;
                preguntas = null;
                apps = null;
            }
        }
    }

    //Metodo que comienza la obtencion de los datos
    void inicializar()
    {
        // If the categories are already cached, no request is made and the categories module is
        // started straight away.
        check = false;
        startTime = Time.time;
        error = false;
        if (categorias == null)
        {
            StartCoroutine(getCategorias());
        }
        else
        {
            moduloCategorias.SendMessage("inicializar");
        }
    }

    IEnumerator getCategorias()
    {
        print("Obteniendo categorias");
        check = true;
        startTime = Time.time;
        WWW s = new WWW(GameManager.urlWebServer + "request/categorias/"+GameManager.paquete);
        yield return s;
        //Pregunto si existio error
        if (!string.IsNullOrEmpty(s.error) || s.text == "false")
        {
            print("Error obteniendo categorias");
            // Setting error here lets Update show the error screen on the next frame, without
            // waiting for the timeout.
            error = true;
        }
        else
        {
            print("Categorias cargadas con exito!");
            IDictionary objeto = (IDictionary)mMiniJSON.mJson.Deserialize(s.text);
            categorias = (IList)objeto["categorias"];
            // Sized to one slot per category, but getPreguntas later replaces this list with the
            // downloaded questions.
            preguntas = new IList[categorias.Count];
            moduloCategorias.SendMessage("inicializar");
            check = false;
        }
    }

    IEnumerator getPreguntas()
    {
        check = true;
        startTime = Time.time;
        string cat = GameManager.categoriaActual;
        // The key holds the ids already seen in this category, joined by ';', and is sent so the
        // server can avoid repeating them.
        string p = PlayerPrefs.GetString("preguntas_" + cat);

        //Controlo la cantidad de preguntas que puedo enviar en el PlayerPref
        string[] preguntas = p.Split(';'); //Seran 300 preguntas
        // When the history grows past the maximum it is wiped, so the form field stays bounded.
        if (preguntas.Length > GameManager.CANTIDAD_MAXIMA_PREGUNTAS_REPETIDAS)
        {
            PlayerPrefs.SetString("preguntas_" + cat, string.Empty);
        }

        // Read again so the request sends the emptied value when it was just cleared.
        p = PlayerPrefs.GetString("preguntas_" + cat);
        WWWForm form = new WWWForm();
        form.AddField("cantidad", GameManager.PREGUNTAS_POR_RONDA);
        form.AddField("preguntas_repetidas", p);
        form.AddField("categoria", cat);
        WWW w = new WWW(GameManager.urlWebServer + "request/preguntas/" + GameManager.paquete, form);
        yield return w;
        //Pregunto si existio error
        if (!string.IsNullOrEmpty(w.error))
        {
            print("Error!!!");
            error = true;
            // The error path does not reset check, so Update still sees the flag and shows the
            // error screen.
            yield return null;
        }
        else
        {
            print(w.text);
            IDictionary objeto = (IDictionary)mMiniJSON.mJson.Deserialize(w.text);
            this.preguntas = (IList)objeto["preguntas"];
            int i = 0;
            //Por cada pregunta me fijo si tiene imagen, y la almaceno en el array
            imagenes = new Texture2D[this.preguntas.Count];

            foreach (IDictionary pregunta in this.preguntas)
            {
                string img = pregunta["img"].ToString();
                if (img != string.Empty)
                {

                    string url = GameManager.urlWebServer + "img/" + img;
                    WWW s = new WWW(url);
                    yield return s;
                    //Pregunto si existio error
                    if (!string.IsNullOrEmpty(s.error) || s.text == "false")
                    {
                        print("Error obteniendo la imagen solicitada");
                        // A single failed image flags the whole batch as an error, but the loop
                        // still fetches the remaining images.
                        error = true;
                    }
                    else
                    {
                        print("Imagen cargada con exito");
                        imagenes[i] = s.texture;
                    }
                }
                else
                {
                    imagenes[i] = null; //Completo con null para tener la sincronizacion en el juego
                }
                i++;
            }
            // The server can request that the category history be cleared, for example once every
            // question has been seen.
            bool borrar = (bool)objeto["borrar"];
            if (borrar)
            {
                PlayerPrefs.SetString("preguntas_" + cat, string.Empty);
                print("Reinicio PlayerPrefs para la categoria");
            }
            // Una imagen que fallo deja check encendido, asi Update muestra el error.
            check = error;
        }

        // The game starts only if no request failed, including the image downloads.
        if (!error)
        {
            moduloCategorias.SendMessage("comenzarJuego");
        }
    }

    IEnumerator getApps()
    {
        // Apps are downloaded once per session and then reused until the error path clears them.
        if (apps == null)
        {
            print("Obteniendo Apps");
            check = true;
            startTime = Time.time;
            WWW s = new WWW(GameManager.urlWebServer + "request/apps");
            yield return s;
            //Pregunto si existio error
            if (!string.IsNullOrEmpty(s.error) || s.text == "false")
            {
                print("Error obteniendo apps");
                error = true;
            }
            else
            {
                print("Apps cargadas con exito!");
                IDictionary objeto = (IDictionary)mMiniJSON.mJson.Deserialize(s.text);
                apps = (IList)objeto["apps"];
                // Thumbnails are indexed like apps, and an empty "img" leaves a null entry.
                thumbsApps = new Texture2D[apps.Count];

                int i = 0;
                foreach (IDictionary app in apps)
                {
                    string img = app["img"].ToString(); //Rescato directamente la imagen
                    if (img != string.Empty)
                    {
                        string url = GameManager.urlWebServer + "img/apps/" + img;
                        s = new WWW(url);
                        yield return s;
                        //Pregunto si existio error
                        if (!string.IsNullOrEmpty(s.error) || s.text == "false")
                        {
                            print("Error obteniendo la imagen solicitada");
                            error = true;
                        }
                        else
                        {
                            print("Imagen cargada con exito");
                            thumbsApps[i] = s.texture;
                        }
                    }
                    else
                    {
                        thumbsApps[i] = null;
                    }
                    i++;
                }
                moduloApps.SendMessage("inicializar");
                check = error;
            }
            yield return null;
        }
    }   				
	#region Cambio por Checkout version exp-1	
    /// <summary>
    /// Only the first ad is shown, yet every ad image is downloaded; thumbAd keeps the image of the
    /// first ad.
    /// </summary>
    public IEnumerator getAds()
    {
        if (ads == null)
        {
            print("Obteniendo Ads");
            check = true;
            startTime = Time.time;

            WWW s = new WWW(GameManager.urlWebServer + "request/ads");
            yield return s;
            //Pregunto si existio error
            if (!string.IsNullOrEmpty(s.error) || s.text == "false")
            {
                print("Error obteniendo apps");
                error = true;
            }
            else
            {
                print("Ads cargadas con exito!");
                IDictionary objeto = (IDictionary)mMiniJSON.mJson.Deserialize(s.text);
                ads = (IList)objeto["ads"];
                thumbAd = new Texture2D(0, 0);

                int i = 0;
                foreach (IDictionary ad in ads)
                {
                    string img = ad["img"].ToString(); //Rescato directamente la imagen
                    if (img != string.Empty)
                    {
                        string url = GameManager.urlWebServer + "img/ads/" + img;
                        s = new WWW(url);

                        yield return s;
                        //Pregunto si existio error
                        if (!string.IsNullOrEmpty(s.error) || s.text == "false")
                        {
                            print("Error obteniendo la imagen solicitada");
                            error = true;
                            // Clearing ads on an image failure stops the ad from being shown and
                            // lets a later call try the download again.
                            ads = null;
                        }
                        else
                        {
                            print("Imagen cargada con exito");
                            if (i == 0) thumbAd = s.texture;
                        }
                    }
                    else if (i == 0)
                    {
                        thumbAd = null;
                    }
                    i++;
                }
                check = error;
                //Elijo el primero que encuentre
                if (ads != null && ads.Count > 0)
                {
                    // The PlayerPrefs key is the ad's package value; any value other than 0
                    // suppresses the internal ad.
                    IDictionary primerAd = (IDictionary)ads[0];
                    //Chequeo no mostrar la publicidad
                    if (PlayerPrefs.GetInt(primerAd["paquete"].ToString()) == 0)
                    {
                        //Instancio el resto de los elementos
                        Instantiate(Resources.Load("InternalAds"));
                    }
                }
            }
            yield return null;
        }
    }
	#endregion
}
