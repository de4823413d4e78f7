/*
 * Data holder for one category block; habilitada starts at 0.
 */
using UnityEngine;

public class BloqueCategoria : MonoBehaviour {
	public string id;
	public string nombre;
	public string puntaje;
	public int i;
	public int habilitada = 0;
}
