// Ejemplo de anfitrion: carga Splash y lee comandos, uno por linea, haciendo de pantalla tactil.
// Lo que registran el juego y los sustitutos se imprime a medida que pasa.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    const string AYUDA = "Comandos: tocar X | arrastrar DY | tecla Escape|Space | esperar S | pantalla | salir";

    public static void Main()
    {
        // Without a PANEL_URL environment variable, the local loopback address is used.
        Escena.registrar(Environment.GetEnvironmentVariable("PANEL_URL") ?? "http://127.0.0.1:5080/");
        Application.LoadLevel("Splash");
        Motor.frame();
        Console.WriteLine(AYUDA);
        string linea;
        // The loop ends on whichever comes first: Motor.terminado, the end of input (ReadLine
        // returns null), or the line "salir".
        while (!Motor.terminado && (linea = Console.ReadLine()) != null && linea.Trim() != "salir")
        {
            ejecutar(linea);
        }
    }

    public static void ejecutar(string linea)
    {
        // Splitting into at most two parts keeps spaces in the argument: "tocar Seguro que quieres
        // salir?" gives "tocar" and the whole question.
        string[] partes = linea.Trim().Split(' ', 2);
        string argumento = partes.Length > 1 ? partes[1].Trim() : "";
        switch (partes[0])
        {
            case "tocar":
                GameObject objeto = buscar(argumento);
                if (objeto == null) Console.WriteLine("No hay nada activo llamado \"" + argumento + "\" ni que lo muestre");
                else Motor.tocar(objeto);
                break;
            case "arrastrar":
                // The invariant culture makes "0.5" parse the same on any machine. Text that is
                // not a number throws FormatException, which ejecutar does not catch.
                Motor.arrastrar(float.Parse(argumento, CultureInfo.InvariantCulture));
                break;
            case "tecla":
                // Enum.Parse is case-sensitive here, so "Escape" works and "escape" throws.
                Motor.tecla(Enum.Parse<KeyCode>(argumento));
                break;
            case "esperar":
                Motor.esperar(float.Parse(argumento, CultureInfo.InvariantCulture));
                break;
            case "pantalla":
                pantalla();
                break;
            // An empty or all-space line does nothing instead of printing the help.
            case "":
                break;
            default:
                Console.WriteLine(AYUDA);
                break;
        }
    }

    // El objeto activo con ese nombre (o ruta A/B), o el que muestra ese texto; se toca el primero
    // que tenga collider, de el hacia arriba.
    public static GameObject buscar(string nombre)
    {
        // GameObject.Find looks first for an active object by name or path; otherwise the first
        // active text equal to the name is used. The loop then climbs from that object to the
        // first ancestor with a Collider2D. If there is none, the object found is returned as it
        // is, possibly null.
        GameObject objeto = GameObject.Find(nombre) ?? textos().FirstOrDefault(t => t.Value == nombre).Key;
        for (Transform t = objeto?.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<Collider2D>()) return t.gameObject;
        }
        return objeto;
    }

    // Los textos activos: GUIText (en coordenadas de pantalla) y TextMesh.
    static List<KeyValuePair<GameObject, string>> textos()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(GUIText)).Cast<GUIText>().Select(g => new KeyValuePair<GameObject, string>(g.gameObject, g.text))
            .Concat(UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)).Cast<TextMesh>().Select(t => new KeyValuePair<GameObject, string>(t.gameObject, t.text)))
            .Where(t => !string.IsNullOrEmpty(t.Value)).ToList();
    }

    static bool aLaVista(GameObject o)
    {
        Camera camara = Camera.main;
        Vector3 c = camara.transform.position, p = o.transform.position;
        // Half the visible width is orthographicSize times the aspect ratio. With size 5 on a 480
        // x 800 screen, 5 * 480 / 800 gives 3. The float multiplication happens first, so the
        // division is not done in integers.
        float medioAncho = camara.orthographicSize * Screen.width / Screen.height;
        return Math.Abs(p.x - c.x) <= medioAncho && Math.Abs(p.y - c.y) <= camara.orthographicSize;
    }

    static void pantalla()
    {
        Console.WriteLine("== Pantalla en x = " + Camera.main.transform.position.x.ToString("0.##", CultureInfo.InvariantCulture));
        List<GameObject> guiTextos = UnityEngine.Object.FindObjectsOfType(typeof(GUIText)).Cast<GUIText>().Select(g => g.gameObject).ToList();
        List<KeyValuePair<GameObject, string>> activos = textos();
        // GUITexts are always listed because they are placed in screen coordinates; TextMesh
        // labels are listed only when they are inside the camera view.
        foreach (KeyValuePair<GameObject, string> t in activos.Where(t => guiTextos.Contains(t.Key) || aLaVista(t.Key)))
        {
            Console.WriteLine("   " + t.Key.name + ": " + t.Value.Replace("\n", " "));
        }
        List<string> tocables = new List<string>();
        List<Collider2D> colliders = UnityEngine.Object.FindObjectsOfType(typeof(Collider2D)).Cast<Collider2D>().Where(c => aLaVista(c.gameObject)).ToList();
        foreach (Collider2D c in colliders)
        {
            // A tappable object's label is the first text whose direct parent is that collider.
            string texto = activos.Where(t => t.Key.transform.parent == c.transform).Select(t => t.Value).FirstOrDefault();
            // When two colliders in view share a name, the parent's name is put in front, as in
            // "BloqueStorePistas/BotonCanjear". That is the same path form buscar accepts.
            string nombre = colliders.Count(otro => otro.name == c.name) > 1 && c.transform.parent != null ? c.transform.parent.name + "/" + c.name : c.name;
            tocables.Add(nombre + (texto == null ? "" : " \"" + texto.Replace("\n", " ") + "\""));
        }
        Console.WriteLine("   Se puede tocar: " + string.Join(", ", tocables));
        Console.WriteLine("   Monedas: " + GameManager.monedas + "   Puntaje: " + GameManager.puntaje);
    }
}
