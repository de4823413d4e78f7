/*
 * Slides the camera along x between screens placed at the POSICION constants and keeps only the
 * matching module active. cambiarCamara records the target in the static POSICION_ACTUAL, which
 * other classes read, swaps modules and tells the header to update its navigation. Update then
 * moves the camera there over several frames.
 */
using UnityEngine;
using Firebase.Analytics;

public class ControladorCamara : MonoBehaviour {
	
	public const int POSICION_APPS = -10;
	public const int POSICION_PRESENTACION = 0;
	public const int POSICION_NIVELES = 10;
	public const int POSICION_JUEGO = 20;
	/// <summary>
	/// Static, so it outlives scene reloads; Awake sets it back to the presentation position.
	/// </summary>
	public static int POSICION_ACTUAL = 0;
	
	public GameObject moduloPresentacion, moduloCategorias, moduloJuego, moduloApps;
	public GameObject fondo;
	public GameObject headerPrincipal;

	public Color negro, blanco;
	
	private bool cambiarPosicion;
	private float posXActual, posXDestino;
	private float t, velocidadCamara;

	private AndroidJavaClass androidClass;
	
	//**************************************

	void Awake () {
				
		GameManager.checkFontSize();
		
		POSICION_ACTUAL = 0;
		
		moduloCategorias.SetActive(false);
		moduloJuego.SetActive(false);
		moduloApps.SetActive(false);
		
	}
	
	
	// Use this for initialization
	void Start () {
		FirebaseAnalytics.LogEvent("progress", 
			"percent", 0.4f);
		cambiarPosicion = false;
		
		velocidadCamara = 3f;
		
		t = 0;
		
		GameManager.start = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (cambiarPosicion) {
			
			float xLerp = Mathf.Lerp(posXActual, posXDestino, t);
			// t rises by 3 per second, so a move takes about a third of a second: at 60 frames per
			// second that is 0.05 per frame, about 20 frames. Lerp uses t from before the
			// increment.
			t += velocidadCamara * Time.deltaTime;
			
			transform.position = new Vector3(xLerp, transform.position.y, transform.position.z);
			
			// The last step snaps exactly to the target, since t may pass 1.
			if (t >= 1) {
				transform.position = new Vector3(posXDestino, transform.position.y, transform.position.z);
				cambiarPosicion = false;
				t = 0;
			}
					
		}
		
	}

	// ---

	public void cambiarCamara (int posicion) {
		cambiarPosicion = true;
		posXActual = transform.position.x;
		posXDestino = posicion;
		POSICION_ACTUAL = posicion;

		// Every module is switched off first, so a position that is not one of the four constants
		// leaves all of them off.
		desactivarModulos();
		if (posicion == POSICION_PRESENTACION) {
			moduloPresentacion.SetActive(true);
		} else if (posicion == POSICION_NIVELES) {
			moduloCategorias.SetActive(true);
		} else if (posicion == POSICION_JUEGO) {
			moduloJuego.SetActive(true);
		} else if (posicion == POSICION_APPS) {
			moduloApps.SetActive(true);
		}
		
		headerPrincipal.SendMessage("determinarNavegacion");
	}

	// ---

	/// <summary>
	/// Goes back one screen: from the game to the categories, from any other to the presentation.
	/// </summary>
	public void cambiarCamara () {
		cambiarCamara(POSICION_ACTUAL == POSICION_JUEGO ? POSICION_NIVELES : POSICION_PRESENTACION);
	}

	// ---

	public void desactivarModulos () {
		moduloPresentacion.SetActive(false);
		moduloCategorias.SetActive(false);
		moduloJuego.SetActive(false);
		moduloApps.SetActive(false);
	}

}
