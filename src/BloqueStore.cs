/*
 * Store block that caches its four child TextMesh objects in Awake and fills them in Start from
 * the inspector fields tipo, cantidad, precio and descripcion.
 */
using UnityEngine;

public class BloqueStore : MonoBehaviour {
	public int precio;
	public int cantidad;
	public string tipo;
	public string descripcion;
	public bool habilitado;
	GameObject textoTipo;
	GameObject numeroCantidad;
	GameObject textoPrecio;
	GameObject descripcionBloque;

	/// <summary>
	/// Lookups run in Awake so the references exist before Start calls cargarValores; a missing
	/// child name makes Find return null and the .gameObject access throw.
	/// </summary>
	void Awake(){
		textoTipo = this.transform.Find ("textoTipoBloque").gameObject;
		numeroCantidad = this.transform.Find ("cantidadOtorgada").Find ("numeroCantidadOtorgada").gameObject;
		textoPrecio = this.transform.Find ("textoPrecio").gameObject;
		descripcionBloque = this.transform.Find ("descripcionBloqueStore").gameObject;
	}

	// Use this for initialization
	void Start () {
		cargarValores ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void cargarValores(){
		textoTipo.GetComponent<TextMesh> ().text = tipo;
		numeroCantidad.GetComponent<TextMesh> ().text = "" + cantidad;
		textoPrecio.GetComponent<TextMesh> ().text = "" + precio;
		descripcionBloque.GetComponent<TextMesh> ().text = descripcion;

	}

}
