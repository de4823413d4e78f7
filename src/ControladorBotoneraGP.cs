/*
 * Runs the store-rating, achievements and leaderboard buttons. A single tap plays the button's
 * animation and sound, waits for the "boton" clip to end, and then starts the matching coroutine
 * by name. Achievements and the leaderboard open only when GameManager.logueado is set.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;

public class ControladorBotoneraGP : MonoBehaviour {
	
	public GameObject moduloPresentacion;
	
	public AudioClip sonido;

	//**************************************
	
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
				
				if (touch.phase == TouchPhase.Began)
				{				
					switch (touchedObj.name) {
								
					// BOTONES DE JUEGOS GOOGLE PLAY:
							
					case ("BotonRate"):
						StartCoroutine(boton(touchedObj, "cargarRate"));
						break;
					case ("BotonLogros"):
						StartCoroutine(boton(touchedObj, "cargarLogros"));
						break;
					case ("BotonRanking"):
						StartCoroutine(boton(touchedObj, "cargarRanking"));
						break;
					}
				}
			}
		}
	}
	
	private IEnumerator boton(GameObject o, string metodo) {
		o.GetComponent<Animation>().Play();
		ReproducirSonido.sonido(sonido, transform.position);
		yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length);
		// Starting by name means metodo must match an IEnumerator method of this component.
		StartCoroutine(metodo);
	}
	
	private IEnumerator cargarRate () {
		
		// A UnityException from opening the store link is swallowed, so the tap then has no
		// effect.
		try {
			Application.OpenURL(GameManager.urlAndroidStore);
		}
		catch (UnityException) {
		}
		
		yield return null;
	}
	
	private IEnumerator cargarLogros () {
		if (GameManager.logueado) {
			Social.ShowAchievementsUI();
		}
		yield return null;
	}
	
	private IEnumerator cargarRanking () {
		// Social.Active is cast to PlayGamesPlatform to reach its leaderboard screen for a fixed
		// leaderboard id.
		if (GameManager.logueado) {
			(Social.Active as PlayGamesPlatform).ShowLeaderboardUI("CgkInfCL_pwbEAIQBg");
		}
		yield return null;
	}	
	
}
