/*
 * Shows a popup that advertises another app and pays coins for following it to the store. Start
 * sets GameManager.popup, which blocks HeaderPrincipal's touch handling, and fills the popup from
 * the first entry of RecuperarDatos.instancia.ads: background tint, thumbnail and header text.
 * Tapping download opens the store page, reverses the opening animation, closes the dark overlay,
 * then adds the ad's coins, records the package in PlayerPrefs, clears the popup flag and destroys
 * the popup. Tapping close does the same without coins or the PlayerPrefs record.
 */
using UnityEngine;
using System.Collections;

public class InternalAds : MonoBehaviour {
    /// <summary>
    /// Only the first instance to awake is stored; later instances leave it pointing at the first.
    /// </summary>
    public static InternalAds instancia = null;
    private GameObject _fondoNegro;
    private GameObject _fondoGeneral;
    private GameObject _img;
    private GameObject _header;
    private GameObject _textoHeader;
    private GameObject _cantidadMonedas;
    private GameObject _boton;
    private GameObject _textoBoton;
    private bool _botonApretado;
	/// <summary>
	/// The ad entry being shown; its keys color_fondo, nombre, monedas and paquete are read below.
	/// </summary>
	IDictionary objeto;

    void Awake() {
        if (instancia == null) {
            instancia = this;
        }
        _fondoGeneral = transform.Find("fondoImg").gameObject;
        _img = transform.Find("Img").gameObject;
        _header = transform.Find("Header").gameObject;
        _textoHeader = _header.transform.Find("TextoHeader").gameObject;
        _cantidadMonedas = _header.transform.Find("Monedas").gameObject;
    }

	void Start(){
		// Set at once so header taps are ignored while the popup is open.
		GameManager.popup = true;
		_textoHeader.GetComponent<Renderer>().sortingLayerName = "SuperGUI";
		_textoHeader.GetComponent<Renderer>().sortingOrder = 80;
		_img.SetActive (false);
		inicializar ();
	}

    public void inicializar() {
		// Always shows index 0; an empty ads list throws here.
		objeto = (IDictionary) RecuperarDatos.instancia.ads [0];
        _fondoNegro = (GameObject)Instantiate(Resources.Load("fondoNegro"));
        _fondoNegro.GetComponent<Renderer>().sortingLayerName = "SuperGUI";
        _fondoNegro.GetComponent<Renderer>().sortingOrder = 50;
		// color_fondo holds "r,g,b" in 0-255; "255,128,0" becomes (1, 0.502, 0).
		string[] tempColor = objeto["color_fondo"].ToString().Split(',');
		float r = int.Parse (tempColor[0])/255f;
		float g = int.Parse (tempColor[1])/255f;
		float b = int.Parse (tempColor[2])/255f;
		_fondoGeneral.GetComponent<SpriteRenderer> ().color = new Color (r,g,b,1);
		Texture2D textura = RecuperarDatos.instancia.thumbAd;
		// Pivot (0,0) is the bottom-left corner and 50 pixels make one unit, so a 200x100 texture
		// spans 4x2 units.
		_img.GetComponent<SpriteRenderer> ().sprite = Sprite.Create (textura,new Rect(0,0,textura.width, textura.height), Vector3.zero, 50);
		_img.SetActive (true);
		_textoHeader.GetComponent<TextMesh> ().text = "Descarga \"" + objeto ["nombre"].ToString() + "\"\ny gana +" + objeto ["monedas"].ToString () + " monedas!";
    }
	void Update(){
		if (Input.touchCount == 1) {
			foreach (Touch touch in Input.touches) {
				Vector2 posTouch = Camera.main.ScreenToWorldPoint (touch.position);
				RaycastHit2D hit = Physics2D.Raycast (posTouch, Vector2.zero);

				if (hit.collider) {
					GameObject objeto = hit.collider.gameObject;
					if (touch.phase == TouchPhase.Began) {
						if (!_botonApretado) {
							// Buttons are matched by object name here, unlike the tag match in
							// HeaderPrincipal.
							switch (objeto.name){
							case "BotonDescargarAd":
								StartCoroutine(descargarApp ());
								break;
							case "BotonCerrarAd":
								StartCoroutine(cerrarAd ());
								break;
							}
						}
					}
				}
			}
		}
	}

	IEnumerator descargarApp(){
		_botonApretado = true;
		string url = "market://details?id=" + objeto ["paquete"].ToString();
		// Only a UnityException from OpenURL is swallowed; the popup still closes and pays out.
		try {Application.OpenURL (url);}catch(UnityException){}
		yield return new WaitForSeconds (1);
		// Speed -1 from normalizedTime 1 plays the opening animation backwards from its end,
		// closing the popup.
		GetComponent<Animation> ()["abrirAd"].speed = -1;
		GetComponent<Animation> ()["abrirAd"].normalizedTime = 1f;
		GetComponent<Animation> ().Play("abrirAd");
		_fondoNegro.GetComponent<FondoNegro> ().cerrar ();
		yield return new WaitForSeconds(GetComponent<Animation> () ["abrirAd"].length);
		// int.Parse throws if monedas is not an integer, which would leave the popup flag set.
		GameManager.monedas += int.Parse(objeto ["monedas"].ToString());
		PlayerPrefs.SetInt(objeto["paquete"].ToString(), 1);
		_botonApretado = false;
		GameManager.popup = false;
		// The popup destroys itself, so showing another ad needs a new instance.
		Destroy (gameObject);
	}

	IEnumerator cerrarAd(){
		_botonApretado = true;
		GetComponent<Animation> ()["abrirAd"].speed = -1;
		GetComponent<Animation> ()["abrirAd"].normalizedTime = 1f;
		GetComponent<Animation> ().Play("abrirAd");
		_fondoNegro.GetComponent<FondoNegro> ().cerrar ();
		yield return new WaitForSeconds(GetComponent<Animation> () ["abrirAd"].length);
		GameManager.popup = false;
		Destroy (gameObject);
	}
}
