/*
 * Opens the pause/settings popup. A tap on "BotonSettings" runs mostrarSettings, which only acts
 * when no popup is open. It then sets GameManager.popup and, if nothing tagged "PopupSettings"
 * exists, plays the press animation and instantiates "Pausa" from Resources.
 */
using UnityEngine;
using System.Collections;

public class ControladorSettings : MonoBehaviour {

    
    private bool botonApretado;
    private GameObject pantallaSettings;

    // Use this for initialization
    void Start () {
        pantallaSettings = null;
        botonApretado = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount == 1)
        {
            Touch toque = Input.GetTouch(0);
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(toque.position), Vector2.zero);
            if (hit.collider)
            {
                GameObject o = hit.collider.gameObject;
                if (toque.phase == TouchPhase.Began && !botonApretado)
                {
                    switch (o.name)
                    {
                        case "BotonSettings":
                            StartCoroutine(mostrarSettings(o));
                            break;
                    }
                }
            }
        }
    }

    private IEnumerator mostrarSettings(GameObject o)
    {
        if (!botonApretado && !GameManager.popup)
        {
            botonApretado = true;
            pantallaSettings = GameObject.FindGameObjectWithTag("PopupSettings");
            GameManager.popup = true;
            if (pantallaSettings == null)
            {
                // Scaling speed and wait by Time.timeScale keeps the press at its real length. At
                // timeScale 0.5 the speed doubles, and a wait of L×0.5 scaled seconds lasts L real
                // seconds.
                o.GetComponent<Animation>()["boton"].speed /= Time.timeScale;
                o.GetComponent<Animation>().Play("boton");
                yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length * Time.timeScale);

                pantallaSettings = Instantiate(Resources.Load("Pausa")) as GameObject;
            }
            botonApretado = false;
        }
    }
}
