/*
 * Stretches a header background to the camera's full width and lays out three buttons on it:
 * navigation at the left edge, login at the right edge, and share just left of login. Awake must
 * run first, because it measures the stretched width into anchoHeader and every button's size and
 * position is computed from it in Start. The navigation icon is picked from
 * ControladorCamara.POSICION_ACTUAL. Update turns single touches into coroutines for navigation
 * (camera change or quit) and share (an Android share chooser), unless GameManager.popup is set.
 */
using UnityEngine;
using System.Collections;

public class HeaderPrincipal : MonoBehaviour {
    public GameObject fondo;
    public GameObject botonNavegacion;
	public GameObject botonLogin;
	public GameObject botonShare;
    public Sprite[] imgNavegacion = new Sprite[2];
	/// <summary>
	/// Static so deshabilitar and habilitar can be called without an instance; it is only assigned
	/// in Awake, so an instance must have awoken before they are used.
	/// </summary>
	public static GameObject contenedorHeader;
    /// <summary>
    /// World width of the stretched background; all button widths and x positions are derived from
    /// it.
    /// </summary>
    private float anchoHeader;
    /// <summary>
    /// Set while the boton coroutine runs so repeated taps cannot start a second navigation.
    /// </summary>
    private bool botonApretado;
	private GameObject moduloApps;
    void Awake() {
		moduloApps = GameObject.Find("Apps");
		contenedorHeader = GameObject.Find("ContenedorHeaderPrincipal");
        botonApretado = false;
        // Resets the x scale to 1 so the bounds read next give the sprite's unscaled width.
        fondo.transform.localScale = new Vector3(1, fondo.transform.localScale.y,1);
        float ancho = fondo.GetComponent<Renderer>().bounds.size.x;
        float alto = fondo.GetComponent<Renderer>().bounds.size.y;
        float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
        // World width is the world height times the screen aspect; e.g. orthographicSize 5 on
        // 1080x1920 gives height 10 and width 10/1920*1080 = 5.625.
        float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
        // Scale is screen width over unscaled width; a 4-unit sprite on that screen gets 5.625/4 =
        // 1.40625.
        fondo.transform.localScale = new Vector3(worldScreenWidth / ancho, fondo.transform.localScale.y, 1);
        anchoHeader = fondo.GetComponent<Renderer>().bounds.size.x;
    }
	void Start () {
		crearBotonNavegacion();
		crearBotonLogin ();
	}

	public static void deshabilitar(){
		contenedorHeader.SetActive (false);
	}

	public static void habilitar(){
		contenedorHeader.SetActive (true);
	}

	/// <summary>
	/// medida is the login button's width, so share ends up flush against the left side of login.
	/// </summary>
	private void crearBotonShare(float medida){
		GameObject fondoBoton = botonShare.transform.Find("fondoNegro").gameObject;
		GameObject icono = botonShare.transform.Find ("boton").gameObject;
		float ancho = fondoBoton.GetComponent<Renderer> ().bounds.size.x;
		// With the background's x scale at 1 beforehand, this makes it 15% of the header width
		// (0.84375 for a 5.625 header).
		float escalado = anchoHeader / ancho * 0.15f;
		fondoBoton.transform.localScale = new Vector3 (escalado, fondoBoton.transform.localScale.y, 1);
		ancho = fondoBoton.GetComponent<Renderer> ().bounds.size.x;
		// Positions treat world x 0 as the header centre; with header 5.625, share 0.84375 and
		// login 1.40625, x = 2.8125 - (0.421875 + 1.40625) = 0.984375.
		fondoBoton.transform.position = new Vector3 ((anchoHeader / 2) -((ancho/2)+medida),fondoBoton.transform.position.y,1);
		// The icon is centred on its background, with z forced to 1 like the background.
		icono.transform.position = fondoBoton.transform.position;
	}
	private void crearBotonLogin(){
		GameObject fondoBoton = botonLogin.transform.Find("fondoNegro").gameObject;
		GameObject icono = botonLogin.transform.Find ("boton").gameObject;
		float ancho = fondoBoton.GetComponent<Renderer> ().bounds.size.x;
		// Login takes 25% of the header width, e.g. 1.40625 of 5.625.
		float escalado = anchoHeader / ancho * 0.25f;
		fondoBoton.transform.localScale = new Vector3 (escalado, fondoBoton.transform.localScale.y, 1);
		ancho = fondoBoton.GetComponent<Renderer> ().bounds.size.x;
		// Right edge of the button meets the right edge of the header.
		fondoBoton.transform.position = new Vector3 ((anchoHeader / 2) -(ancho/2),fondoBoton.transform.position.y,1);
		icono.transform.position = fondoBoton.transform.position;
		// Share is laid out only after login's final width is measured, since its position depends
		// on it.
		crearBotonShare (ancho);
	}

	public void crearBotonNavegacion(){
		GameObject fondoBoton = botonNavegacion.transform.Find("fondoNegro").gameObject;
		GameObject icono = botonNavegacion.transform.Find ("boton").gameObject;
		float ancho = fondoBoton.GetComponent<Renderer> ().bounds.size.x;
		float escalado = anchoHeader / ancho * 0.15f;
		fondoBoton.transform.localScale = new Vector3 (escalado, fondoBoton.transform.localScale.y, 1);
		ancho = fondoBoton.GetComponent<Renderer> ().bounds.size.x;
		// Left edge of the button meets the left edge of the header.
		fondoBoton.transform.position = new Vector3 ((-anchoHeader / 2) +ancho/2,fondoBoton.transform.position.y,1);
		icono.transform.position = fondoBoton.transform.position;
		// Public so the icon can be refreshed when the camera position changes.
		determinarNavegacion ();
	}

	public void determinarNavegacion(){
		GameObject icono = botonNavegacion.transform.Find ("boton").gameObject;
		// The presentation shows the exit icon; any other camera position shows the back icon.
		if(ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_PRESENTACION){
			icono.GetComponent<SpriteRenderer>().sprite = imgNavegacion[0];
		} else{
			icono.GetComponent<SpriteRenderer>().sprite = imgNavegacion[1];
		}
	}
	void Update () {
        // Only one-finger touches are handled, and none while a popup such as InternalAds has set
        // GameManager.popup.
        if (Input.touchCount == 1 && !GameManager.popup){
            foreach (Touch touch in Input.touches){
                Vector2 posTouch = Camera.main.ScreenToWorldPoint(touch.position);
                // A zero-direction raycast returns the collider lying under the touched point.
                RaycastHit2D hit = Physics2D.Raycast(posTouch, Vector2.zero);
        
                if (hit.collider){
					GameObject objeto = hit.collider.gameObject;
                    if (touch.phase == TouchPhase.Began){
                        if(!botonApretado){
							switch (objeto.tag)
							{
							case "Navegacion":
								StartCoroutine(boton (objeto));
								break;
							case "Share":
								StartCoroutine(share (objeto));
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Does nothing in the editor; on a device it plays the press animation, then builds a
	/// plain-text ACTION_SEND intent with subject and body and starts it through a chooser from
	/// Unity's current activity. It does not touch botonApretado.
	/// </summary>
	IEnumerator share(GameObject o){
		if (!Application.isEditor) {
			if(o.GetComponent<Animation>()){
				o.GetComponent<Animation>().Play ("boton");
				// Waits twice the clip length so the press animation is visible before leaving the
				// scene.
				yield return new WaitForSeconds (o.GetComponent<Animation>()["boton"].length*2f);
			}
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
			intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
			AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");

			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), "¿Cuanto Sabes de Primaria?");
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), "Descarga gratis la aplicacion en : https://play.google.com/store/apps/details?id=com.nirogames.cuanto.sabes.primaria");
			intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");

			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

			// Start activity
			AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intentObject, "COMPARTE LA TRIVIA!");
			currentActivity.Call ("startActivity", jChooser);		
		}
	}

    IEnumerator boton(GameObject o){
        botonApretado = true;
		if(o.GetComponent<Animation>()){
			o.GetComponent<Animation>().Play ("boton");
			yield return new WaitForSeconds (o.GetComponent<Animation>()["boton"].length*2f);
		}
		// The categories and the apps both return to the presentation; the apps also close their
		// module. At the presentation the app quits.
		if(ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_NIVELES ){
			Camera.main.GetComponent<ControladorCamara> ().cambiarCamara (ControladorCamara.POSICION_PRESENTACION);
		} else if(ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_PRESENTACION ){
			Application.Quit();
		} else if(ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_APPS ){
			Camera.main.GetComponent<ControladorCamara> ().cambiarCamara (ControladorCamara.POSICION_PRESENTACION);
			// moduloApps was found by the name "Apps" in Awake and must carry a ControladorApps.
			moduloApps.GetComponent<ControladorApps>().salir();
		}
        // Cleared only after the camera change or module exit, re-enabling navigation taps.
        botonApretado = false;
		yield return null;
    }
}
