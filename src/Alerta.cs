/*
 * Shows a centered text alert near the top of the screen, with font sized from screen width, and
 * destroys it after 30 seconds.
 */
using UnityEngine;

public class Alerta : MonoBehaviour {

	public static void mostrarAlerta(string texto) { // MUESTRA UN TEXTO EN LA POSICION X-Y POR X SEGUNDOS;
		GameObject textoAlerta = new GameObject ();
		textoAlerta.AddComponent <GUIText>();
		textoAlerta.transform.position = new Vector3 (0.5f, 0.9f, 0);
		textoAlerta.GetComponent<GUIText> ().text = texto;
		textoAlerta.GetComponent<GUIText> ().anchor = TextAnchor.UpperCenter;
		textoAlerta.GetComponent<GUIText> ().alignment = TextAlignment.Center;
		int tamLetra = 15;
		// Integer scaling: 15 at 800 px wide, so 1600 px gives 30.
		int guiTextSizeX = ((Screen.width * tamLetra)/800);
		GUIText.Destroy (textoAlerta, 30);
		textoAlerta.GetComponent<GUIText> ().fontSize = guiTextSizeX;
	}


}
