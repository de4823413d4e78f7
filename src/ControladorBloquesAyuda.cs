/*
 * Turns a single touch on a help block into one of three helps for the current question: a hint
 * shown in a text panel, removal of two wrong answers, or an automatic correct answer. Update
 * raycasts the touch and calls accionarAyuda, which reads the block's BloqueAyuda state and
 * dispatches on its tipoAyuda. Each help spends one unit of its counter in GameManager and asks
 * the block to refresh itself. botonAutorizado is cleared when a help starts and is set again only
 * by autorizarBoton, which ocultarPista sends to the Ayudas object once the hint panel has closed.
 */
using UnityEngine;
using System.Collections;

public class ControladorBloquesAyuda : MonoBehaviour {
		
	public AudioClip sonidoError; // Reproducir cuando el jugador accione el botón deshabilitado de una ayuda.
	public AudioClip sonidoAyuda;

	// Declaración de objetos del juego:
	private GameObject circulo, bloquePista, textoPista, ayudas, moduloJuego;

	private bool botonAutorizado, // Evita accionar simultáneamente más de una ayuda.
		habilitado;		// Si la ayuda está o no habilitada.
	
	private string tipoAyuda;

	//**************************************

	void Awake () {
		// Cargamos referencias de los objetos:
		bloquePista = GameObject.Find("BloqueTextoPista");
		ayudas = GameObject.Find("Ayudas");
		// GameObject.Find skips inactive objects, so the panel and its text are looked up here
		// before the panel is hidden, and later code reuses these references.
		textoPista = bloquePista.transform.Find("TextoPista").gameObject;
		moduloJuego = GameObject.Find("Juego");

		// Desactivamos la pista por defecto:
		bloquePista.SetActive(false);
	}

	// Use this for initialization
	void Start () {
		botonAutorizado = true;
	}
	
	// Update is called once per frame
	void Update () {
	
		// Detectamos el touch en la pantalla:
		if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
			
			// The screen point becomes a world point, with z dropped in the Vector2, and a
			// zero-length ray reports whichever 2D collider lies under the finger.
			Vector2 touchPosWorld = Camera.main.ScreenToWorldPoint (touch.position);
			RaycastHit2D touchHit = Physics2D.Raycast(touchPosWorld, Vector2.zero);

			// Si se toca un collider, ejecutar una acción:
			if (touchHit.collider != null && GameManager.clickHabilitado)
			{	
				GameObject touchedObj = touchHit.collider.gameObject;
				
				// Only the first frame of a touch counts, so holding a finger on a block fires one
				// help.
				if (touch.phase == TouchPhase.Began && botonAutorizado)
				{				
					switch (touchedObj.tag) {

					// BOTONES DE LAS AYUDAS:
						
					case "BloqueAyuda":
						if (GameManager.jugando)
							accionarAyuda(touchedObj);
						break;
					}
				}
			}
		}

	}

	private void accionarAyuda (GameObject bloque) {
		
		// The block is asked to re-evaluate itself first, so the habilitado read below reflects
		// the current counters.
		bloque.SendMessage("checkearHabilitado");
		habilitado = bloque.GetComponent<BloqueAyuda>().habilitado;
		tipoAyuda = bloque.GetComponent<BloqueAyuda>().tipoAyuda;

		// An enabled help tapped while another is still running does nothing and plays no sound;
		// only a disabled block plays the error sound.
		if (habilitado && botonAutorizado) {
					
			ReproducirSonido.sonido(sonidoAyuda, transform.position);
			bloque.transform.Find("fondoAyuda").gameObject.GetComponent<Animation>().Play();
			// Cleared before dispatch, so no second help can start until autorizarBoton runs.
			botonAutorizado = false;

			switch (tipoAyuda) {
			case "Pistas":
				mostrarPista (bloque);
				break;
			case "50/50":
				StartCoroutine( ejecutar50(bloque) );
				break;
			case "Comodin":
				ejecutarComodin (bloque);
				break;
			}
		} else if (!habilitado) {
			ReproducirSonido.sonido(sonidoError, transform.position);
		}

	}

	private void mostrarPista (GameObject b) {
		
		if (GameManager.ayudaPista >0) {

			GameManager.ayudaPista--;
						
			bloquePista.SetActive(true);
			textoPista.GetComponent<GUIText>().text = GameManager.pista;
						
			// Speed 1 from normalized time 0 plays the panel's clip forward from its start;
			// ocultarPista plays the same clip backward.
			bloquePista.GetComponent<Animation>() ["bloquePista"].speed = 1F;
			bloquePista.GetComponent<Animation>() ["bloquePista"].normalizedTime = 0F;
			bloquePista.GetComponent<Animation>().Play("bloquePista");

			// Sent after the decrement, so the block shows the new count and can disable itself at
			// zero.
			b.SendMessage("checkearHabilitado");
			b.SendMessage("actualizarNumero");
						
		}			
	}

	private IEnumerator ocultarPista () {
				
		textoPista.GetComponent<GUIText>().text = "";
				
		bloquePista.GetComponent<Animation>() ["bloquePista"].speed = -1F;
		bloquePista.GetComponent<Animation>() ["bloquePista"].normalizedTime = 1F;
		bloquePista.GetComponent<Animation>().Play("bloquePista");
		
		// Waits the clip's full length in seconds, so the panel is hidden only after the reverse
		// animation ends.
		yield return new WaitForSeconds( bloquePista.GetComponent<Animation>() ["bloquePista"].length );
		
		ayudas.SendMessage("autorizarBoton");
		bloquePista.SetActive(false);
	}

	private IEnumerator ejecutar50 (GameObject b) {
		
		if (GameManager.ayuda50 > 0) {

			GameObject[] bloques = GameObject.FindGameObjectsWithTag("BloqueRespuesta");
			GameObject[] eliminar = new GameObject[2];
				
			if (bloques.Length > 0) {
					
				int count = 0;
				// Sized for every block but the one holding the correct answer: with four blocks
				// it has three slots.
				GameObject[] incorrectas = new GameObject[bloques.Length-1];
				foreach (GameObject o in bloques) {
					if (o.GetComponent<BloqueRespuesta>().textoRespuesta != GameManager.respuestaCorrecta) {
						incorrectas[count] = o;
						count++;
					}
				}

				// The loop redraws until the second index differs, so two distinct wrong answers
				// are picked. With three wrong answers, ran1 = 1 followed by a draw of 1 is
				// redrawn until it gives 0 or 2. It relies on at least two wrong answers being
				// present.
				int ran1 = Random.Range(0, incorrectas.Length);
				int ran2 = ran1;
				while (ran2 == ran1) {
					ran2 = Random.Range(0, incorrectas.Length);
				}
				eliminar[0] = incorrectas[ran1];
				eliminar[1] = incorrectas[ran2];
						
				foreach (GameObject o in eliminar) {
					o.transform.Find("Opcion").GetComponent<GUIText>().text = "";
					o.GetComponent<Animation>() ["bloqueRespuesta"].speed = -1F;
					o.GetComponent<Animation>() ["bloqueRespuesta"].normalizedTime = 1F;
					o.GetComponent<Animation>().Play("bloqueRespuesta");
					// The yield is inside the loop, so the two blocks fade out one after the
					// other, and each is destroyed only when its own reverse animation has
					// finished.
					yield return new WaitForSeconds(o.GetComponent<Animation>() ["bloqueRespuesta"].length);
					Destroy(o);
				}
				// The counter is spent only after both blocks are gone, and not at all when no
				// answer blocks are found.
				GameManager.ayuda50--;
				b.SendMessage("checkearHabilitado");
				b.SendMessage("actualizarNumero");
						
			}
					
		}
			
		yield return null;
	}

	private void ejecutarComodin(GameObject b) {
		
		if (GameManager.ayudaComodin > 0) {

			GameObject[] bloques = GameObject.FindGameObjectsWithTag("BloqueRespuesta");
				
			if (bloques.Length > 0) {
						
				foreach (GameObject o in bloques) {
					if (o.GetComponent<BloqueRespuesta>().textoRespuesta == GameManager.respuestaCorrecta) {
						// The correct block is handed to the game module's boton handler as if the
						// player had tapped it. The break stops after the first match, and the
						// counter is spent only when a match exists.
						moduloJuego.SendMessage("boton", o);
						GameManager.ayudaComodin--;
						b.SendMessage("checkearHabilitado");
						b.SendMessage("actualizarNumero");
						break;
					}
				}				
			}
					
		}
			
	}
    
	/// <summary>
	/// Invoked by name through SendMessage, which reaches private methods.
	/// </summary>
	private void autorizarBoton () {
		botonAutorizado = true;
	}
}
