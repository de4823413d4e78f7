/*
 * Copies the saved counts of the three help types into GameManager at start, then enables this
 * block and shows its count according to its tipoAyuda string; missing PlayerPrefs keys read as 0.
 */
using UnityEngine;

public class BloqueAyuda : MonoBehaviour {

	public bool habilitado;
	public string tipoAyuda;

	void Start(){
		GameManager.ayudaComodin = PlayerPrefs.GetInt ("ayuda_comodin");
		GameManager.ayudaPista = PlayerPrefs.GetInt ("ayuda_pista");
		GameManager.ayuda50 = PlayerPrefs.GetInt ("ayuda_50");
		checkearHabilitado ();
		actualizarNumero ();
	}

	public void checkearHabilitado(){
		int ayuda = 0;
		switch (tipoAyuda) {
		case "Pistas":
			ayuda = GameManager.ayudaPista;
			break;
		case "50/50":
			ayuda = GameManager.ayuda50;
			break;
		case "Comodin":
			ayuda = GameManager.ayudaComodin;
			break;
		default:
			break;
		}

		// An unmatched tipoAyuda leaves ayuda at 0, so the block is disabled.
		if (ayuda <= 0) {
			habilitado = false;
		} else {
			habilitado = true;
		}
	}

	private void actualizarNumero(){
		GameObject texto = transform.Find ("Circulo").Find ("CantidadVariable").gameObject;
		int num = 0;
		switch (tipoAyuda) {
		case "Pistas":
			num = GameManager.ayudaPista;
			break;
		case "50/50":
			num = GameManager.ayuda50;
			break;
		case "Comodin":
			num = GameManager.ayudaComodin;
			break;
		default:
			break;
		}

		// The shown count is clamped to 0..10000, so a negative saved count shows 0.
		num = Mathf.Clamp (num, 0, 10000);

		texto.GetComponent<TextMesh> ().text = "" + num;
	}
}
