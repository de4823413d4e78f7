/*
 * Full-screen dark backdrop. Start scales its sprite to cover the orthographic camera's view at
 * ControladorCamara.POSICION_ACTUAL and plays its fade-in. cerrar plays "fondoNegro" in reverse,
 * and destruir removes the object only after cerrar has set reversa.
 */
using UnityEngine;

public class FondoNegro : MonoBehaviour
{
    private bool reversa;

    // Use this for initialization
    void Start()
    {
        ResizeSpriteToScreen();
        mostrar();

    }

    private void ResizeSpriteToScreen()
    {
        // Resetting the scale first makes bounds report the sprite's unscaled size. A 2-unit-wide
        // sprite in a 10-unit-wide view then gets x scale 5.
        transform.localScale = new Vector3(1, 1, 1);
        var width = GetComponent<Renderer>().bounds.size.x;
        var height = GetComponent<Renderer>().bounds.size.y;

        var worldScreenHeight = Camera.main.orthographicSize * 2;
        var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

        transform.localScale = new Vector3(worldScreenWidth / width, worldScreenHeight / height, 1);

        transform.position = new Vector3(ControladorCamara.POSICION_ACTUAL, 0);
    }

    private void mostrar()
    {
        GetComponent<Animation>().Play();
    }

    public void cerrar()
    {
        reversa = true;
        GetComponent<Animation>()["fondoNegro"].normalizedTime = 1;
        GetComponent<Animation>()["fondoNegro"].speed = -1;
        GetComponent<Animation>().Play("fondoNegro");
    }

    public void destruir()
    {
        // A call made before cerrar leaves the backdrop in place.
        if (reversa)
        {
            Destroy(gameObject);
        }
    }
}
