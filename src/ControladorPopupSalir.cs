/*
 * Drives an exit-confirmation popup. Start turns off global clicks and spawns a "fondoNegro"
 * backdrop from Resources. Update maps taps on "botonContinuar" or "botonSalir" to boton, which
 * plays the press and closing animations and closes the backdrop. For "salir" it also sends
 * "volverCategorias" to the "Juego" object, reloads the saved score and resets
 * ControladorBonus.contador. It then re-enables clicks and destroys the popup.
 */
using UnityEngine;
using System.Collections;

public class ControladorPopupSalir : MonoBehaviour
{

    private GameObject moduloJuego;
    private bool botonApretado;
    private GameObject fondoNegro;

    private void Awake()
    {
        moduloJuego = GameObject.Find("Juego");
    }

    // Use this for initialization
    void Start()
    {
        // Global clicks stay off from creation until boton turns them back on, just before the
        // popup is destroyed.
        GameManager.clickHabilitado = false;
        fondoNegro = Instantiate(Resources.Load("fondoNegro")) as GameObject;
    }

    // Update is called once per frame
    void Update()
    {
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
                        case "botonContinuar":
                            StartCoroutine(boton(o, "continuar"));
                            break;
                        case "botonSalir":
                            StartCoroutine(boton(o, "salir"));
                            break;
                    }
                }
            }
        }
    }

    private IEnumerator boton(GameObject o, string accion)
    {
        if (!botonApretado)
        {
            botonApretado = true;
            o.GetComponent<Animation>().Play();
            yield return new WaitForSeconds(o.GetComponent<Animation>()["boton"].length);

            // Speed -1 starting from normalized time 1 plays the opening clip backwards, as a
            // closing animation.
            GetComponent<Animation>()["popupSalir"].speed = -1;
            GetComponent<Animation>()["popupSalir"].normalizedTime = 1;
            GetComponent<Animation>().Play("popupSalir");
            fondoNegro.GetComponent<FondoNegro>().cerrar();
            yield return new WaitForSeconds(GetComponent<Animation>()["popupSalir"].length);
            if (accion == "salir")
            {
                moduloJuego.SendMessage("volverCategorias");
                // Restores GameManager.puntaje to the last value in preferences, dropping any
                // change guardarPuntaje has not yet stored.
                GameManager.puntaje = PlayerPrefs.GetInt("puntaje");
                ControladorBonus.contador = 0;
            }
            GameManager.clickHabilitado = true;
            Destroy(gameObject);
        }
    }
}
