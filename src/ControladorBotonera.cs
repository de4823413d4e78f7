/*
 * Shows and toggles the sound and vibration settings, stored in PlayerPrefs as 1 for on and 0 for
 * off and mirrored into GameManager.sonidos and GameManager.vibracion. OnEnable writes a default
 * of 1 for any missing key and sets each button's sprite from the stored value. Update turns a
 * single tap into a short press effect plus a toggle, ignoring taps while a popup is open or while
 * a press is still running.
 */
using UnityEngine;
using System.Collections;

public class ControladorBotonera : MonoBehaviour {
		
	public AudioClip sonidoBoton;

	public Sprite botonSonidosOn, botonSonidosOff,
		botonVibracionOn, botonVibracionOff;

	public GameObject bm, bs, bv;	// Fondo general (blanco), botón sonidos y botón vibración.
		
	private bool activo;	// Si la botonera está habilitada para funcionar.

	//**************************************

	// Use this for initialization
	void OnEnable () {

		activo = true;
		
		// A missing key means the setting was never stored; both settings start on.
		if (!PlayerPrefs.HasKey("sonidos")) {
			PlayerPrefs.SetInt("sonidos", 1);
			GameManager.sonidos = 1;
		}
		if (!PlayerPrefs.HasKey("vibracion")) {
			PlayerPrefs.SetInt("vibracion", 1);
			GameManager.vibracion = 1;
		}
		
		if (PlayerPrefs.GetInt("sonidos") == 0) {
			bs.GetComponent<SpriteRenderer>().sprite = botonSonidosOff;
		} else {
			bs.GetComponent<SpriteRenderer>().sprite = botonSonidosOn;
		}
		if (PlayerPrefs.GetInt("vibracion") == 0) {
			bv.GetComponent<SpriteRenderer>().sprite = botonVibracionOff;
		} else {
			bv.GetComponent<SpriteRenderer>().sprite = botonVibracionOn;
		}
		
		GameManager.sonidos = PlayerPrefs.GetInt("sonidos");
		GameManager.vibracion = PlayerPrefs.GetInt("vibracion");
	}
	
	// Update is called once per frame
	void Update () {

		// Detectamos el touch en la pantalla:
		if (Input.touchCount == 1 && !GameManager.popup)
		{
			Touch touch = Input.GetTouch(0);
			
			Vector2 touchPosWorld = Camera.main.ScreenToWorldPoint (touch.position);
			RaycastHit2D touchHit = Physics2D.Raycast(touchPosWorld, Vector2.zero);
			
			// Si se toca un collider, ejecutar una acción:
			if (touchHit.collider != null)
			{	
				GameObject touchedObj = touchHit.collider.gameObject;
				
				if (touch.phase == TouchPhase.Began && activo)
				{				
					// Matching is by object name, which the sprite swaps below do not alter, so a
					// button keeps matching in both states.
					switch (touchedObj.name) {
								
					case ("botonSonidosOn"):
						StartCoroutine(boton (touchedObj));
						setearSonido(touchedObj);
						break;
								
					case ("botonVibracionOn"):
						StartCoroutine(boton (touchedObj));
						setearVibracion(touchedObj);
						break;
					}
				}
			}
		}
	}

	private IEnumerator boton(GameObject b) {
		ReproducirSonido.sonido(sonidoBoton, transform.position);
		activo = false;
		// WaitForSeconds runs on scaled time, so the pulse is skipped unless time runs at normal
		// speed; at a time scale of 0 the wait would not finish and activo would stay false.
		if (Time.timeScale == 1) {
			// 1.2 grows the button by 20 percent, and dividing by the same factor restores its
			// size.
			b.transform.localScale = b.transform.localScale * 1.2f;
			yield return new WaitForSeconds(0.1f);
			b.transform.localScale = b.transform.localScale / 1.2f;
		}
		activo = true;
	}
		
	private void setearSonido(GameObject o) {
		// Only a stored 1 counts as on; any other value switches the setting to 1.
		if (PlayerPrefs.GetInt("sonidos") == 1) {
			PlayerPrefs.SetInt("sonidos", 0);
			o.GetComponent<SpriteRenderer>().sprite = botonSonidosOff;
			GameManager.sonidos = 0;
		} else {
			PlayerPrefs.SetInt("sonidos", 1);
			o.GetComponent<SpriteRenderer>().sprite = botonSonidosOn;
			GameManager.sonidos = 1;
		}
	}
		
	private void setearVibracion(GameObject o) {
		if (PlayerPrefs.GetInt("vibracion") == 1) {
			PlayerPrefs.SetInt("vibracion", 0);
			o.GetComponent<SpriteRenderer>().sprite = botonVibracionOff;
			GameManager.vibracion = 0;
		} else {
			PlayerPrefs.SetInt("vibracion", 1);
			o.GetComponent<SpriteRenderer>().sprite = botonVibracionOn;
			GameManager.vibracion = 1;
		}
	}
		
}
