using UnityEngine;

public class BloqueRespuesta : MonoBehaviour {

	/// <summary>
	/// Answer text held for whoever reads this tile.
	/// </summary>
	public string textoRespuesta;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
