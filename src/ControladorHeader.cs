/*
 * Keeps the in-game header showing the score, the question count and a per-question countdown. It
 * refreshes the texts only when `GameManager` values change. When the countdown truncates to zero,
 * it tells its parent object the time is up.
 */
using UnityEngine;

public class ControladorHeader : MonoBehaviour {
	/// <summary>
	/// Static, so it can be reset outside this header between questions.
	/// </summary>
	public static float contadorActual;
	public GameObject puntaje;
	public GameObject preguntasRealizadas;
	public GameObject contador;
	private int puntajeActual;
	private int numeroPreguntaActual;
	private GUIText textoPuntaje;
	private GameObject moduloJuego;
	

	void Awake () {
		// The parent object receives the "tiempoCompleto" message.
		moduloJuego = transform.parent.gameObject;
	}


	void OnEnable () {
		if (GameManager.start){
			puntajeActual = PlayerPrefs.GetInt("puntaje");
			numeroPreguntaActual = 0;
			textoPuntaje = puntaje.GetComponent<GUIText>();
			textoPuntaje.text = GameManager.puntaje.ToString()+ " pts";
			// The countdown restarts from the answer time stored in `GameManager`.
			contadorActual = GameManager.tiempoRespuesta;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.puntaje != puntajeActual) {
			textoPuntaje.text = GameManager.puntaje.ToString() + " pts";
			puntajeActual = GameManager.puntaje;
		}
		if (GameManager.numeroPregunta != numeroPreguntaActual){
			// Shown as current question over `PREGUNTAS_POR_RONDA`, for example "3/10".
			preguntasRealizadas.GetComponent<GUIText>().text = GameManager.numeroPregunta.ToString() +"/"+ GameManager.PREGUNTAS_POR_RONDA;
		}
		//Si esta jugando y puede responder.
		if (GameManager.jugando && GameManager.tiempoRespuesta > 0){
			contadorActual -= Time.deltaTime;
			// Truncation means the display reaches 0 while up to one second is still left; for
			// example, 0.7 shows 0.
			int contadorTemp = Mathf.Clamp((int)contadorActual, 0 , GameManager.tiempoRespuesta);
			contador.GetComponent<GUIText>().text = contadorTemp.ToString();
			if (contadorTemp == 0) {
				// Setting the time to zero ends ticking, so "tiempoCompleto" is sent only once.
				GameManager.tiempoRespuesta = 0;
				moduloJuego.SendMessage("tiempoCompleto");
			}
		}
	}

	public void resetearContador(){
		contador.GetComponent<GUIText>().text = string.Empty;
	}
}
