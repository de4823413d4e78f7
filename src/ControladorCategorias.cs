/*
 * Builds and drives a vertically scrolling list of category blocks. It instantiates one block
 * prefab per entry in the category list held by `RecuperarDatos` on the main camera, spreading the
 * work over frames, and marks each block locked or unlocked using `PlayerPrefs`. Single-finger
 * drags move a shared container between two limits, which are computed once the list is built, and
 * released swipes keep gliding with decaying inertia. A tap on an enabled block plays its
 * animation, then destroys every block. It stores the chosen category in `GameManager` and asks
 * the camera for questions, showing a loading indicator until `comenzarJuego` hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ControladorCategorias : MonoBehaviour {

	/// <summary>
	/// Its world y, measured against the container after building, fixes the upper scroll limit
	/// `topY`.
	/// </summary>
	public GameObject 	referenciaBottom;
	/// <summary>
	/// Parent of every category block, so scrolling moves only this one transform.
	/// </summary>
	public GameObject 	contenedorMovible;

	/// <summary>
	/// Index 0 is used when the stored percentage reaches `GameManager.PORCENTAJE_REQUERIDO`, and
	/// index 1 below it; `coloresPorcentaje` pairs the same way.
	/// </summary>
	public Sprite[]		extras = new Sprite[2];
	public Color[]		coloresPorcentaje = new Color[2];

	public AudioClip	sonido;

	/// <summary>
	/// True from an accepted tap until questions are requested. It stops a second block from
	/// starting `cargarPreguntas` and stops new touch-begin tracking.
	/// </summary>
	private bool 		botonApretado;
	private GameObject 	cargando;
	private GameObject 	botonPresionado;
	private GameObject[]	bloquesCategoria;
	private GUIText 	titulo;
	private int 		touchID;
	private GameObject 	enlace;

	private float 		altoContenedorCategorias;
	private GameObject	fondoTitulo;
	/// <summary>
	/// Scroll limits in world y for the container. Both stay at their default until
	/// `imprimirBloquesCategorias` finishes, so dragging only starts working after the list is
	/// built.
	/// </summary>
	private float 		topY;
	private float 		bottomY;
	private float 		posicionPrimerTouch;
	private float 		ultimoToque;
	private float 		posicionContenedorCategorias;
	/// <summary>
	/// Change in container y per frame, taken as last position minus new position. A positive value
	/// means the list is moving down.
	/// </summary>
	private float 		velocidadBloqueCategorias;
	private float 		ultimaPosicion;
	private GameObject 	fondoNegro;
	private Vector3 	medidasBloque;
	private float 		posicionPrimerBloque;

	private Vector2 		posTemp;

	void Awake () {
		cargando = Instantiate(Resources.Load("CargandoGrande"),new Vector3(ControladorCamara.POSICION_NIVELES,1), Quaternion.identity) as GameObject;
		cargando.SetActive(false);
		titulo = null;
		Debug.Log("Entro");
	}


	void OnEnable () {
		if (GameManager.start){
			botonApretado = false;
			Camera.main.SendMessage("inicializar");
			Camera.main.SendMessage("resetearBonus");
			// Returns the list to its starting offset each time the screen is re-entered.
			contenedorMovible.transform.localPosition = new Vector3(0,4,0);
			HeaderPrincipal.habilitar();
		}
	}

	void inicializar () {
		GameObject[] bloquesCategoria = GameObject.FindGameObjectsWithTag("BloqueCategoria");
		transform.position = new Vector3(ControladorCamara.POSICION_NIVELES, 0,0);
		// Blocks are destroyed after a category is chosen, so finding none with this tag means the
		// list must be rebuilt.
		if (bloquesCategoria.Length == 0) {
			mostrarCargando();
			StartCoroutine(imprimirBloquesCategorias());
		}
		else{
			ocultarCargando();
		}
	}

	void Update () {
		//Atajo para desarrollo.
		if (Input.GetKey(KeyCode.Space)) { StartCoroutine(cargarPreguntas(GameObject.Find("BloqueCategoria(Clone)"))); }
		//Atajo para desarrollo. (Back)
		if (Input.GetKey(KeyCode.Escape) && ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_NIVELES) { Camera.main.SendMessage("cambiarCamara"); }

		float temp = 0f; //Variable visualizar si hay algun problema con los calculos de la posición.
		float recorrido = 0f; //Contiene el valor de cúanto se ha recorrido y la dirección en la que se mueve la pantalla.
		if (Input.touchCount == 1) {
			Touch touch = Input.GetTouch(0);

			//Guardando el primer toque de la pantalla, para gestionar el desplazamiento.
			if (touch.phase == TouchPhase.Began && !botonApretado) {
				// A zero-direction 2D raycast acts as a point test under the finger. It remembers
				// which collider was touched and where, so the release can be checked as a tap.
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector3.zero);
				if (hit.collider) {        
		    		touchID = touch.fingerId;
		  			enlace = hit.collider.gameObject;
		  			posTemp = touch.position;
				}
				// Drags are measured from these two starting values rather than frame by frame.
				// This keeps the list anchored to the finger.
				posicionPrimerTouch = Camera.main.ScreenToWorldPoint(touch.position).y;
				posicionContenedorCategorias = contenedorMovible.transform.position.y;
			}
			//Moviendo la pantalla verticalmente.
			else if (touch.phase == TouchPhase.Moved) {
				ultimoToque = Camera.main.ScreenToWorldPoint(touch.position).y;
				recorrido = ultimoToque - posicionPrimerTouch;
				// Movement only happens while the container is inside the limits. The clamp keeps
				// it there, for example start y 2, drag +4, limits 2..5 gives 5.
				if (contenedorMovible.transform.position.y >= bottomY && contenedorMovible.transform.position.y <= topY) {
					temp = Mathf.Clamp(posicionContenedorCategorias + recorrido, bottomY, topY);
					contenedorMovible.transform.position = new Vector3(contenedorMovible.transform.position.x, temp, contenedorMovible.transform.position.z);
					velocidadBloqueCategorias = ultimaPosicion - contenedorMovible.transform.position.y;
				}
			}
			else if (touch.phase == TouchPhase.Ended) {
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector3.zero);
				if (hit.collider) {         
					bool entro = false;
					Vector3 posicion = Camera.main.ScreenToWorldPoint(touch.position);
					Vector3 posicionTemp = Camera.main.ScreenToWorldPoint(posTemp);
					// A touch counts as a tap only if it ends within 0.5 world units vertically of
					// where it began. Longer vertical moves are treated as scrolling.
					if ( posicion.y <= posicionTemp.y + 0.5f&& posicion.y >= posicionTemp.y - 0.5f){
						entro = true;
						print("entro");
						print("pos temp : "+posicionTemp.y);
						print("pos touch : "+posicion.y);
					}
					// Start and end must hit the same block-tagged collider, so sliding off one
					// block onto another loads nothing.
					if (entro && enlace == hit.collider.gameObject &&  hit.collider.tag == "BloqueCategoria"){
						StartCoroutine(cargarPreguntas(enlace));
					}
				}
			}
		}
		//Desaceleración.
		else if (velocidadBloqueCategorias != 0) {
			// Inertia is capped at 0.6 units per frame and shrinks toward zero by 0.4 per second
			// without crossing it. For example, at 60 fps a speed of 0.3 stops after about 0.75
			// seconds.
			velocidadBloqueCategorias = Mathf.Clamp(velocidadBloqueCategorias, -0.6f, 0.6f);
			if (velocidadBloqueCategorias > 0) {
				velocidadBloqueCategorias -= 0.4f * Time.deltaTime;
				velocidadBloqueCategorias = Mathf.Clamp(velocidadBloqueCategorias, 0, 100);
			}
			else if (velocidadBloqueCategorias < 0) {
				velocidadBloqueCategorias += 0.4f * Time.deltaTime;
				velocidadBloqueCategorias = Mathf.Clamp(velocidadBloqueCategorias, -100, 0);
			}
			if (contenedorMovible.transform.position.y >= bottomY && contenedorMovible.transform.position.y <= topY) {
				temp = Mathf.Clamp(contenedorMovible.transform.position.y - velocidadBloqueCategorias, bottomY, topY);
				contenedorMovible.transform.position = new Vector3(contenedorMovible.transform.position.x, temp, contenedorMovible.transform.position.z);
			}
		}
		// Recorded every frame so the next drag frame can derive its speed.
		ultimaPosicion = contenedorMovible.transform.position.y;
	}

	IEnumerator imprimirBloquesCategorias () {
		ocultarCargando();
		// Each entry is treated as a dictionary with "id", "nombre" and "puntaje_preguntas" keys.
		IList categorias = Camera.main.GetComponent<RecuperarDatos>().categorias;
		float separacionEntreBloques= 0.1f;
		//Obteniendo medidas del bloque categoria.
		GameObject referencia = Instantiate(Resources.Load("BloqueCategoria")) as GameObject;
		// The size comes from a temporary copy of the prefab, which is destroyed immediately
		// afterwards.
		medidasBloque = referencia.GetComponent<SpriteRenderer>().bounds.size;
		Destroy(referencia);

		int i = 0;
		bloquesCategoria = new GameObject[Camera.main.GetComponent<RecuperarDatos>().categorias.Count];
		Transform padre = contenedorMovible.transform;
		// Each block takes its height plus a 0.1 gap, so 10 blocks of height 1 give a list height
		// of 11.
		altoContenedorCategorias = (medidasBloque.y + separacionEntreBloques) *  categorias.Count;

		foreach (IDictionary categoria in categorias) {
			//Si se queda sin internet en la carga de datos, mantenga los datos guardados en el celu.
			int habilitada = PlayerPrefs.GetInt("categoria_habilitada_"+i);

			bloquesCategoria[i] = Instantiate(Resources.Load("BloqueCategoria")) as GameObject;
			// The first category is always enabled. Its half-height offset puts the top edge of
			// block 0 at the container origin.
			if(i == 0){
				habilitada = 1;
				posicionPrimerBloque = 0 - medidasBloque.y / 2;
			}
			
			bloquesCategoria[i].transform.parent = padre;
			// Blocks stack downward, so with height 1 they sit at -0.5, -1.6 and -2.7.
			Vector2 nuevaPosicion = new Vector3(0, posicionPrimerBloque - ( (medidasBloque.y + separacionEntreBloques) * i),bloquesCategoria[i].transform.position.z);
			bloquesCategoria[i].transform.localPosition = nuevaPosicion;
			
			//Agregando Datos
			bloquesCategoria[i].AddComponent<BloqueCategoria>();
			bloquesCategoria[i].GetComponent<BloqueCategoria>().id = categoria["id"].ToString();
			bloquesCategoria[i].GetComponent<BloqueCategoria>().nombre = categoria["nombre"].ToString();
			bloquesCategoria[i].GetComponent<BloqueCategoria>().puntaje = categoria["puntaje_preguntas"].ToString();
			bloquesCategoria[i].GetComponent<BloqueCategoria>().i = i;
			bloquesCategoria[i].GetComponent<BloqueCategoria>().habilitada = habilitada;
			GameObject texto = bloquesCategoria[i].transform.Find("Nombre").gameObject;
			texto.GetComponent<Renderer>().sortingLayerName = "Presentacion";
			texto.GetComponent<Renderer>().sortingOrder = 5;
			texto.GetComponent<TextMesh>().text = categoria["nombre"].ToString();

			GameObject textoPorcentaje = bloquesCategoria[i].transform.Find("porcentajeCategoria").gameObject;
			GameObject fondoBlanco 		= bloquesCategoria[i].transform.Find("fondoBlancoStats").gameObject;
			GameObject fondoVariable 	= fondoBlanco.transform.Find("fondoVariableStats").gameObject;
			GameObject extra			= bloquesCategoria[i].transform.Find("Extra").gameObject;
			string nombreCat = categoria["nombre"].ToString();
			//Asignando el tamaño de los textos.
			if (nombreCat.Length > 15){
				// Names longer than 15 characters get a smaller font so they fit the block.
				texto.GetComponent<TextMesh>().fontSize = 30;
			}

			//Mostrando cuál categoría habilitar.
			if (habilitada == 0) {
				// Locked blocks show only the padlock and a centred name.
				bloquesCategoria[i].transform.Find("Candado").gameObject.SetActive(true);
				textoPorcentaje.SetActive(false);
				fondoBlanco.SetActive(false);
				extra.SetActive(false);
				texto.transform.localPosition = new Vector3(0,0,0);
			}
			else{
				bloquesCategoria[i].transform.Find("Candado").gameObject.SetActive(false);
				// The percentage is read per category id and clamped to 0..100. A missing key
				// reads as 0.
				int porcentaje = Mathf.Clamp(PlayerPrefs.GetInt("porcentaje_categoria_"+categoria["id"].ToString()),0,100);
				// At the required percentage or more the first sprite and colour are used; below that the
				// second.
				if(porcentaje >= GameManager.PORCENTAJE_REQUERIDO){
					extra.GetComponent<SpriteRenderer>().sprite = extras[0];
					fondoVariable.GetComponent<SpriteRenderer>().color = coloresPorcentaje[0];
				}else{
					extra.GetComponent<SpriteRenderer>().sprite = extras[1];
					fondoVariable.GetComponent<SpriteRenderer>().color = coloresPorcentaje[1];
				}
				textoPorcentaje.GetComponent<TextMesh>().text = porcentaje +"%";
				float anchoFondo = fondoVariable.transform.localScale.x;
				// The bar is scaled from the prefab's own width, so a width of 2 at 40% becomes
				// 0.8.
				float nuevoAncho = porcentaje * anchoFondo /100;
				fondoVariable.transform.localScale = new Vector3(nuevoAncho ,fondoVariable.transform.localScale.y,0);
			}
			
			// Yielding after each block spreads instantiation over one frame per category.
			yield return null;
			i++;
		}

		// The position after building is the lowest scroll point.
		bottomY = contenedorMovible.transform.position.y;

		//Buscando los extremos.
		float temp = padre.position.y - referenciaBottom.transform.position.y;
		// The list height minus the container's distance above `referenciaBottom` gives the upper
		// limit. For example, height 11, container 2 and reference -4 give 11 - 6 = 5.
		topY = altoContenedorCategorias - temp;
	}

	IEnumerator cargarPreguntas (GameObject o) {
		// Locked blocks and taps during another press are ignored.
		if(o.GetComponent<BloqueCategoria>().habilitada == 1 && !botonApretado){
			ReproducirSonido.sonido(sonido,transform.position);
			botonApretado 		= true;
			botonPresionado 	= o;
			string categoria 	= o.GetComponent<BloqueCategoria>().id;
			string nombreCategoria = o.GetComponent<BloqueCategoria>().nombre;
			// The block's score and index are handed to `GameManager` before the block is
			// destroyed.
			GameManager.puntajePregunta = botonPresionado.GetComponent<BloqueCategoria>().puntaje; //Envia al GameManager el puntaje que vale cada pregunta.
			GameManager.indiceCategoria = botonPresionado.GetComponent<BloqueCategoria>().i; //Envia el indice de la Seccion actual.
			botonPresionado.GetComponent<Animation>().Play("boton");


			// Waits for the press animation to finish before the blocks disappear.
			yield return new WaitForSeconds(botonPresionado.GetComponent<Animation>()["boton"].length);
			// Emptying the list makes the next `inicializar` rebuild it from fresh data.
			foreach (GameObject temp in bloquesCategoria) {
				Destroy(temp);
			}
			GameManager.categoriaActual = categoria;
			GameManager.nombreCategoriaActual = nombreCategoria;
			Camera.main.SendMessage("getPreguntas");
			botonApretado = false;
			// The loader stays visible until `comenzarJuego` runs after the questions arrive.
			mostrarCargando();
		}
	}

	void comenzarJuego(){
		ocultarCargando();
		// Hides the loader and switches the camera to the game position.
		Camera.main.SendMessage("cambiarCamara",ControladorCamara.POSICION_JUEGO);
	}

	void mostrarCargando(){
		cargando.SetActive(true);
	}
	void ocultarCargando(){
		cargando.SetActive(false);
	}
}
