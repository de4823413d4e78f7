/*
 * Shows a bonus popup: Awake moves its two text labels to the SuperGUI sorting layer, Start plays
 * a sound and fills multiplier and points from ControladorBonus according to tipo, then a
 * coroutine waits DURACION_BONUS seconds, plays the "bonus" animation backwards and destroys the
 * object.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class BonusHandler : MonoBehaviour {

	/// <summary>
	/// Any value other than "simple" is treated as the mega bonus.
	/// </summary>
	public string tipo = "simple";
	public AudioClip sonidoBonusSimple;
	public AudioClip sonidoBonusMega;
	GameObject cantidadBonus;
	GameObject cantidadPuntaje;
	GameObject objeto;

	void Awake(){
		cantidadBonus = transform.Find ("cantidadBonus").gameObject;
		cantidadPuntaje = transform.Find ("cantidadPuntaje").gameObject;
		objeto = transform.Find ("objetoBonus").gameObject;

		cambiarSortingLayer ();
	}

	// Use this for initialization
	void Start () {
		setearBonus ();

		StartCoroutine (autoDestruccion ());

	}
	
	IEnumerator autoDestruccion(){
		//setea la reproduccion a reversa
		// y redirige que el tiempo actual sea el tiempo del final de la animacion
		// recien ahi reproduce la animacion y la destruye despues de terminar.
		yield return new WaitForSeconds(ControladorBonus.DURACION_BONUS);
		gameObject.GetComponent<Animation> ()["bonus"].speed = -1;
		gameObject.GetComponent<Animation> ()["bonus"].normalizedTime = 1;
		gameObject.GetComponent<Animation>().Play("bonus");
		// Waits one clip length so the object is destroyed only after the reversed animation has
		// finished, given a speed magnitude of 1.
		yield return new WaitForSeconds(gameObject.GetComponent<Animation>()["bonus"].length);
		Destroy(gameObject);
	}

	void setearBonus(){
		if (tipo == "simple") {
			ReproducirSonido.sonido(sonidoBonusSimple, this.transform.position);
			cantidadBonus.GetComponent<TextMesh> ().text = "X" + ControladorBonus.CANTIDAD_BONUS_SIMPLE;
			cantidadPuntaje.GetComponent<TextMesh> ().text = "+" + ControladorBonus.puntajeBonusSimple;
		} else {
			ReproducirSonido.sonido(sonidoBonusMega, this.transform.position);
			cantidadBonus.GetComponent<TextMesh> ().text = "X" + ControladorBonus.CANTIDAD_BONUS_MEGA;
			cantidadPuntaje.GetComponent<TextMesh> ().text = "+" + ControladorBonus.puntajeBonusMega;
		}
	}

	void cambiarSortingLayer(){
		// Order 100 within SuperGUI draws these labels above lower-ordered renderers on that
		// layer; objetoBonus keeps its own layer.
		cantidadBonus.GetComponent<Renderer> ().sortingLayerName = "SuperGUI";
		cantidadBonus.GetComponent<Renderer> ().sortingOrder = 100;
		cantidadPuntaje.GetComponent<Renderer> ().sortingLayerName = "SuperGUI";
		cantidadPuntaje.GetComponent<Renderer> ().sortingOrder = 100;

	}






	
}
