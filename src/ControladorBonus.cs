using UnityEngine;

/// <summary>
/// Awards a one-time bonus when the streak counter reaches 5 or 10 correct answers.
/// </summary>
public class ControladorBonus : MonoBehaviour {
		
	public static int contador;

	public static int puntajeBonusSimple, puntajeBonusMega;

	public const int CANTIDAD_BONUS_SIMPLE = 5;
	public const int CANTIDAD_BONUS_MEGA = 10;
	public const int DURACION_BONUS = 3;

	public Vector3 posicionBonus;

	public GameObject moduloJuego;

	private bool bonusSimple, bonusMega;

	private BonusHandler bh;

	//**************************************

	// Use this for initialization
	void Start () {
		resetearBonus();
	}
	
	// Update is called once per frame
	void Update () {
		
		// Bonuses are only checked during a round, up to the tenth answer; the bool flags keep each
		// bonus from firing more than once until resetearBonus runs.
		if (GameManager.numeroPregunta <= CANTIDAD_BONUS_MEGA && ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_JUEGO) {
			if (contador == CANTIDAD_BONUS_SIMPLE && !bonusSimple) {
				bonusSimple = true;
				mostrarBonus ();
			} else if (contador == CANTIDAD_BONUS_MEGA && !bonusMega) {
				bonusMega = true;
				mostrarBonusMega ();
			}
		}
	}

	public void resetearBonus () {
		bonusSimple = false;
		bonusMega = false;
	}

	private void mostrarBonus() {
		setPuntajes();
		GameManager.puntaje += puntajeBonusSimple;
		Instantiate(Resources.Load("Bonus"), posicionBonus, Quaternion.identity);
		moduloJuego.SendMessage("ocultarRespuestas");
	}

	private void mostrarBonusMega() {
		setPuntajes();
		GameManager.puntaje += puntajeBonusMega;
		Instantiate(Resources.Load("BonusMega"), posicionBonus, Quaternion.identity);
		moduloJuego.SendMessage("ocultarRespuestas");
	}
		
	private void setPuntajes () {
		// The question's score is stored as text; e.g. "20" gives 100 for the simple bonus and 200
		// for the mega. A non-numeric value throws.
		puntajeBonusSimple = int.Parse(GameManager.puntajePregunta) * CANTIDAD_BONUS_SIMPLE;
		puntajeBonusMega = int.Parse(GameManager.puntajePregunta) * CANTIDAD_BONUS_MEGA;
	}		
}
