// Sustituto del panel web del juego (su servidor PHP no esta aqui): sirve por HTTP, solo en
// 127.0.0.1, las categorias, las preguntas, las apps y los anuncios de panel.json, y las imagenes
// de img/. Los valores van como texto, como los manda el panel; "borrar" es un booleano.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Web;

public static class Panel
{
    static HttpListener servidor;
    // Lo que sirve, leido de panel.json; una prueba puede agregarle datos.
    public static JsonNode datos;
    static string carpeta = AppContext.BaseDirectory;

    public static void Main(string[] args)
    {
        int puerto = args.Length > 0 ? int.Parse(args[0]) : 5080;
        iniciar(puerto);
        Console.WriteLine("Panel en http://127.0.0.1:" + puerto + "/ (Ctrl+C para terminar)");
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }

    public static void iniciar(int puerto)
    {
        datos = JsonNode.Parse(File.ReadAllText(Path.Combine(carpeta, "panel.json")));
        servidor = new HttpListener();
        servidor.Prefixes.Add("http://127.0.0.1:" + puerto + "/");
        servidor.Start();
        new System.Threading.Thread(atender) { IsBackground = true }.Start();
    }

    static void atender()
    {
        while (servidor.IsListening)
        {
            HttpListenerContext c;
            try { c = servidor.GetContext(); }
            catch (HttpListenerException) { return; }
            try { responder(c); }
            catch (Exception e) { Console.WriteLine("Panel: " + e.Message); c.Response.StatusCode = 500; }
            c.Response.Close();
        }
    }

    static void responder(HttpListenerContext c)
    {
        string[] ruta = c.Request.Url.AbsolutePath.Trim('/').Split('/');
        Console.WriteLine("Panel: " + c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath);
        if (ruta[0] == "img")
        {
            string archivo = Path.Combine(carpeta, Path.Combine(ruta));
            if (File.Exists(archivo))
            {
                enviar(c, File.ReadAllBytes(archivo), "image/png");
                return;
            }
        }
        else if (ruta.Length >= 2 && ruta[0] == "request")
        {
            JsonNode respuesta = null;
            switch (ruta[1])
            {
                case "categorias":
                    respuesta = new JsonObject { ["categorias"] = new JsonArray(datos["categorias"].AsArray()
                        .Select(k => (JsonNode)new JsonObject { ["id"] = (string)k["id"], ["nombre"] = (string)k["nombre"], ["puntaje_preguntas"] = (string)k["puntaje_preguntas"] }).ToArray()) };
                    break;
                case "preguntas":
                    respuesta = preguntas(HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd()));
                    break;
                case "apps":
                case "ads":
                    respuesta = new JsonObject { [ruta[1]] = datos[ruta[1]].DeepClone() };
                    break;
            }
            if (respuesta != null)
            {
                enviar(c, Encoding.UTF8.GetBytes(respuesta.ToJsonString(new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping })), "application/json");
                return;
            }
        }
        c.Response.StatusCode = 404;
    }

    // "cantidad" preguntas de la categoria que no esten en preguntas_repetidas; si no alcanzan, se
    // completan con las ya vistas y se pide borrar el historial.
    static JsonNode preguntas(System.Collections.Specialized.NameValueCollection form)
    {
        int cantidad = int.Parse(form["cantidad"]);
        HashSet<string> repetidas = new HashSet<string>((form["preguntas_repetidas"] ?? "").Split(';'));
        JsonNode categoria = datos["categorias"].AsArray().FirstOrDefault(k => (string)k["id"] == form["categoria"]);
        List<JsonNode> todas = categoria == null ? new List<JsonNode>() : categoria["preguntas"].AsArray().ToList();
        List<JsonNode> nuevas = todas.Where(p => !repetidas.Contains((string)p["id"])).ToList();
        bool borrar = nuevas.Count < cantidad;
        List<JsonNode> elegidas = nuevas.Concat(todas.Where(p => repetidas.Contains((string)p["id"]))).Take(cantidad).ToList();
        return new JsonObject
        {
            ["preguntas"] = new JsonArray(elegidas.Select(p => p.DeepClone()).ToArray()),
            ["borrar"] = borrar
        };
    }

    static void enviar(HttpListenerContext c, byte[] cuerpo, string tipo)
    {
        c.Response.ContentType = tipo;
        c.Response.OutputStream.Write(cuerpo, 0, cuerpo.Length);
    }
}
