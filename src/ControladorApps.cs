/*
 * Vertically scrolling list of app blocks. On enable it asks the main camera for the apps and
 * shows a dark backdrop; inicializar builds one BloqueApp per entry, stacked down from
 * referenciaTop, and sets the scroll limit topY. Update drags the container with one finger
 * between bottomY and topY, lets it coast and slow down after release, opens a block's URL when a
 * touch begins on it, and exits on Escape.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControladorApps : MonoBehaviour {

	public GameObject referenciaTop;
	public GameObject referenciaBottom;
	/// <summary>
	/// Scroll bounds for the container's y; bottomY is never set in this class, so it stays 0.
	/// </summary>
	private float topY;
	private float bottomY;
	private float posicionPrimerTouch;
	private float ultimoToque;
	private float posicionContenedorApps;
	/// <summary>
	/// Per-frame movement in world units, ultimaPosicion minus current y, so a positive value means
	/// the container moved down.
	/// </summary>
	private float velocidadBloqueApps;
	private float ultimaPosicion;
	private GameObject fondoNegro;
	private IList apps;
	private Texture2D [] thumbs;

	/// <summary>
	/// Setup runs only when GameManager.start is true; SendMessage calls "getApps" on every script
	/// on the main camera.
	/// </summary>
	void OnEnable () {	
		if (GameManager.start) {
			Camera.main.SendMessage("getApps");
			fondoNegro = Instantiate (Resources.Load ("fondoNegro")) as GameObject;
		}
		

	}

	void Start () {
	}

	public void salir(){
		fondoNegro.GetComponent<FondoNegro> ().cerrar ();
		Camera.main.SendMessage("cambiarCamara");
	}
	// Update is called once per frame
	void Update () {
		// GetKey is true on every frame the key is held, so salir runs on each of those frames.
		if (Input.GetKey(KeyCode.Escape)){
			salir();
		}

		float valorTemporalBloque = 0; //Valor temporal de y
		float suma = 0;

		// Only a single touch drags; with zero or several touches the coasting branch runs
		// instead.
		if (Input.touchCount == 1) { //Primer touch
			Touch touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Began) {
				// A zero-direction ray works as a point test for the 2D collider under the finger.
				RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (touch.position), Vector3.zero);

				if (hit.collider && hit.collider.tag == "BloqueApp") { // Si toca un bloque de app, abre el navegador en esa url
					StartCoroutine(boton(hit.collider.gameObject));
				}
				//Guardo el primer toque.
				posicionPrimerTouch = Camera.main.ScreenToWorldPoint (touch.position).y;
				//Guardo la posición inicial del gameObject
				posicionContenedorApps = transform.position.y;
			} else if (touch.phase == TouchPhase.Moved) {
				//Se mueve.
				float posicionActual = Camera.main.ScreenToWorldPoint (touch.position).y;
				// The offset from the touch start is added to the container's start y, so a drag 2
				// units up from y=1 puts it at 3, before clamping.
				suma = posicionActual - posicionPrimerTouch;
				if (transform.position.y >= bottomY) {
					if (transform.position.y <= topY) {
						valorTemporalBloque = Mathf.Clamp (posicionContenedorApps + suma, bottomY, topY);
						transform.position = new Vector3 (transform.position.x, valorTemporalBloque, transform.position.z);
						// Example: last frame ended at 1.0 and this one at 1.2, so velocity is
						// -0.2 and coasting keeps moving the container up.
						velocidadBloqueApps = ultimaPosicion - transform.position.y;
					}
				}
			}
		}
		// Si no toca la pantalla y se deja la velocidad en el ultimo frame, sigue avanzando aunque no toque a menos que se acabe la velocidad.
		else if (velocidadBloqueApps != 0) {
			// Speed is capped at 0.6 units per frame and loses 0.4 per second toward 0 without
			// crossing it, so 0.6 stops after 1.5 seconds.
			velocidadBloqueApps = Mathf.Clamp (velocidadBloqueApps, -0.6f, 0.6f);
			if (velocidadBloqueApps > 0) {
				velocidadBloqueApps = velocidadBloqueApps - 0.4f * Time.deltaTime;
				velocidadBloqueApps = Mathf.Clamp (velocidadBloqueApps, 0, 100);
			} else if (velocidadBloqueApps < 0) {
				velocidadBloqueApps = velocidadBloqueApps + 0.4f * Time.deltaTime;
				velocidadBloqueApps = Mathf.Clamp (velocidadBloqueApps, -100, 0);
			}
			if (transform.position.y >= bottomY) {
				if (transform.position.y <= topY) {
					valorTemporalBloque = Mathf.Clamp (transform.position.y - velocidadBloqueApps, bottomY, topY);
					transform.position = new Vector3 (transform.position.x, valorTemporalBloque, transform.position.z);
				}
			}
		}
		// Recorded on every frame, touching or not, so velocity always compares against the
		// previous frame.
		ultimaPosicion = transform.position.y;
	}

	IEnumerator inicializar(){

		apps = Camera.main.GetComponent<RecuperarDatos> ().apps;
		thumbs = Camera.main.GetComponent<RecuperarDatos> ().thumbsApps;
		GameObject referencia = Instantiate (Resources.Load ("BloqueApp")) as GameObject;
		GameObject fondo = referencia.transform.Find ("Container").Find ("fondo").gameObject;
		// The throwaway instance only provides the block height; Destroy is deferred to the end of
		// the frame, so fondo's bounds can still be read.
		Destroy (referencia);
		Vector3 medidas = fondo.GetComponent<SpriteRenderer>().bounds.size;
		float dif =  referenciaTop.transform.position.y - referenciaBottom.transform.position.y;
		int i = 0;

		foreach (IDictionary app in apps) {
			GameObject go = Instantiate (Resources.Load ("BloqueApp")) as GameObject;
			go.AddComponent<BloqueApp> ();
			go.GetComponent<BloqueApp> ().url = app ["url"].ToString ();
			go.transform.parent = transform.Find ("ContenedorBloquesApps");
			// Block i sits medidas.y*i below referenciaTop; with a height of 1.5, the third block
			// (i=2) is 3 units down.
			Vector3 nuevaPosicion = new Vector3 (ControladorCamara.POSICION_APPS, referenciaTop.transform.position.y - (medidas.y * i), go.transform.position.z);
			go.transform.position = nuevaPosicion;
			go.transform.Find ("Container").Find ("nombreApp").GetComponent<TextMesh> ().text = app ["nombre"].ToString ();
			go.transform.Find ("Container").Find ("comentarioApp").GetComponent<TextMesh> ().text = app ["comentario"].ToString ();
			GameObject img = go.transform.Find ("Container").Find ("imagen").gameObject;

			// thumbs uses the same index as apps; a null entry keeps the prefab's sprite.
			if(thumbs[i] != null){
				Texture2D unityTex = thumbs[i];
				// Pivot at the bottom-left corner, 100 pixels per world unit.
				Sprite sprite = Sprite.Create(unityTex, new Rect(0, 0, unityTex.width, unityTex.height), Vector3.zero, 100);
				img.GetComponent<SpriteRenderer>().sprite = sprite;
			}
			// topY is the offset of the last block, and subtracting dif leaves only the part past
			// the visible span: 5 apps of height 1.5 with dif 4 give 6 - 4 = 2.
			if (i == apps.Count - 1) {
				topY = medidas.y * i;
			}
			// Blocks appear one after another, each waiting half its "bloqueApp" clip length
			// before the next.
			yield return new WaitForSeconds (go.GetComponent<Animation> () ["bloqueApp"].length / 2);
			i++;
		}
		topY = topY - dif;
		yield return null;
	}

	/// <summary>
	/// Plays the press animation and opens the link only after it ends.
	/// </summary>
	IEnumerator boton(GameObject o){
		o.GetComponent<Animation> ().Play ("boton");
		yield return new WaitForSeconds (o.GetComponent<Animation> () ["boton"].length);
		try{
			// BloqueApp is read from the grandparent, so the tapped collider must sit two levels
			// below the object that carries it.
			string url = o.transform.parent.parent.gameObject.GetComponent<BloqueApp>().url;
			Application.OpenURL (url);
		}catch(UnityException){}
	}
}
