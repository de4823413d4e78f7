/*
 * Closes an error popup. A tap on an object tagged "CerrarError" plays a sound and the press
 * animation through boton, which then starts cerrarError by name. cerrarError sends
 * "cambiarCamara" with no argument to the main camera, plays "popupError" backwards and destroys
 * the popup once the clip ends.
 */
using UnityEngine;
using System.Collections;

public class ErrorHandler : MonoBehaviour {
    
    public AudioClip sonidoGenerico;
    private bool botonApretado;

    // Use this for initialization
    void Start () {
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
                    switch (o.tag)
                    {
                        case "CerrarError":
                            StartCoroutine(boton(o, "cerrarError"));
                            break;
                    }
                }
            }
        }
    }

    private IEnumerator boton(GameObject o, string funcion)
    {
        botonApretado = true;
        ReproducirSonido.sonido(sonidoGenerico, transform.position);
        // Dividing speed by Time.timeScale and multiplying the wait by it makes both last the
        // clip's real length. At 0.5 the speed doubles and the wait is half the length in scaled
        // seconds.
        o.GetComponent<Animation>()["boton"].speed /= Time.timeScale;
        o.GetComponent<Animation>().Play("boton");
        yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length * Time.timeScale);


        if (funcion != null)
        {
            StartCoroutine(funcion);
        }

        // Cleared only after the action has started, so taps during the press animation are
        // ignored.
        botonApretado = false;
    }

    private IEnumerator cerrarError()
    {
        Camera.main.SendMessage("cambiarCamara");
        GetComponent<Animation>()["popupError"].speed = -1;
        GetComponent<Animation>()["popupError"].normalizedTime = 1;
        GetComponent<Animation>().Play("popupError");
        yield return new WaitForSeconds(GetComponent<Animation>()["popupError"].length);
        Destroy(gameObject);
    }
}
