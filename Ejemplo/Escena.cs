// Ejemplo de anfitrion: hace la parte del editor de Unity. Arma las escenas Splash y Main y los
// prefabs de Resources con los objetos, nombres, etiquetas, colliders, posiciones y valores del
// inspector que buscan los scripts, y registra los mensajes de fin de clip. El arte no esta aqui:
// sprites, sonidos y texturas van en blanco, con un nombre.
using UnityEngine;

/// <summary>
/// Builds the Splash and Main scenes and every prefab in code instead of loading them. Program.Main
/// and the Partida tests both call registrar before Application.LoadLevel("Splash").
/// </summary>
public static class Escena
{
    /// <summary>
    /// The lambda captures urlPanel. alCargarEscena is assigned rather than added to, so each call
    /// replaces the previous handler and the last URL registered wins.
    /// </summary>
    public static void registrar(string urlPanel)
    {
        // Each pair links a clip name to a message name. The clip names must match the
        // clipPorDefecto values set on the Splash logo, on Presentacion and on the fondoNegro
        // prefab, or no message is paired with them.
        Motor.registrarFinDeClip("splash", "iniciar");
        Motor.registrarFinDeClip("presentacion", "pedirLogueo");
        Motor.registrarFinDeClip("fondoNegro", "destruir");
        // These scene names must match the strings passed to Application.LoadLevel, "Splash" in
        // Program and Partida.
        Motor.registrarEscena("Splash", splash);
        Motor.registrarEscena("Main", principal);
        registrarPrefabs();
        // El panel lo da el anfitrion: nunca se llama a la direccion del juego.
        Motor.alCargarEscena = nombre =>
        {
            // Only loading Main sets the URL; any other scene leaves urlWebServer as it was.
            if (nombre == "Main") GameManager.urlWebServer = urlPanel;
        };
    }

    /// <summary>
    /// Builds a camera and one object, "Splash", with Solvenix and an Animation that plays the
    /// "splash" clip as soon as it is active. Through the pairing above, that clip is linked to
    /// "iniciar".
    /// </summary>
    static void splash()
    {
        camara();
        GameObject logo = new GameObject("Splash");
        logo.AddComponent<Solvenix>();
        Animation animacion = logo.AddComponent<Animation>();
        animacion.clipPorDefecto = "splash";
        animacion.reproducirAlActivar = true;
    }

    /// <summary>
    /// The camera carries the game-wide scripts. The modules are separate root objects at x = 0,
    /// 10, -10 and 20, and their cross-references are only assigned at the end, once every module
    /// exists.
    /// </summary>
    static void principal()
    {
        GameObject camaraPrincipal = camara();
        camaraPrincipal.AddComponent<GameManager>();
        RecuperarDatos datos = camaraPrincipal.AddComponent<RecuperarDatos>();
        ControladorBonus bonus = camaraPrincipal.AddComponent<ControladorBonus>();

        // Encabezado, hijo de la camara.
        GameObject encabezado = objeto("HeaderPrincipal", camaraPrincipal.transform, 0, 4.5f);
        // The header sits at y 4.5 as a child of the camera, so it follows the camera from module
        // to module.
        GameObject contenedor = objeto("ContenedorHeaderPrincipal", encabezado.transform, 0, 0);
        GameObject fondoEncabezado = objeto("FondoHeader", contenedor.transform, 0, 0);
        // Each header button is a wrapper holding a "fondoNegro" child and a tappable child called
        // "boton". That is why the login script goes on Find("boton") and why tests tap
        // "BotonLogin/boton".
        GameObject botonNavegacion = botonDeEncabezado("BotonNavegacion", contenedor.transform, "Navegacion");
        GameObject botonLogin = botonDeEncabezado("BotonLogin", contenedor.transform, "Untagged");
        GameObject botonShare = botonDeEncabezado("BotonShare", contenedor.transform, "Share");
        // The status GUIText, size 30, is created here and is handed to the login script further
        // down.
        GameObject textoEstado = guiTexto("TextoEstado", encabezado.transform, 30);
        HeaderPrincipal cabecera = encabezado.AddComponent<HeaderPrincipal>();
        cabecera.fondo = fondoEncabezado;
        cabecera.botonNavegacion = botonNavegacion;
        cabecera.botonLogin = botonLogin;
        cabecera.botonShare = botonShare;
        cabecera.imgNavegacion = new[] { sprite("salir"), sprite("volver") };
        // Tras HeaderPrincipal, que busca Apps: su Awake escala todos los GUIText y apaga los modulos,
        // cuyos scripts despiertan al activarse.
        ControladorCamara controlCamara = camaraPrincipal.AddComponent<ControladorCamara>();

        // Presentacion (x = 0).
        GameObject presentacion = objeto("Presentacion", null, 0, 0);
        ControladorPresentacion controlPresentacion = presentacion.AddComponent<ControladorPresentacion>();
        controlPresentacion.sonidoGenerico = sonido("generico");
        controlPresentacion.musica = objeto("Musica", presentacion.transform, 0, 0);
        controlPresentacion.botonLogin = botonLogin;
        presentacion.AddComponent<Animation>().clipPorDefecto = "presentacion";
        boton("BotonJugar", presentacion.transform, 0, 1, 3, 1);
        boton("BotonMasJuegos", presentacion.transform, 0, -0.5f, 3, 1);
        // The login script goes on the inner collider, not on the BotonLogin wrapper, so a tap
        // that reaches the collider reaches this script.
        ControladorLogin login = botonLogin.transform.Find("boton").gameObject.AddComponent<ControladorLogin>();
        login.spriteLogin = sprite("login");
        login.spriteLogout = sprite("logout");
        login.moduloPresentacion = presentacion;
        login.textoEstado = textoEstado;
        GameObject botonera = objeto("Botonera", presentacion.transform, 0, -2);
        ControladorBotonera controlBotonera = botonera.AddComponent<ControladorBotonera>();
        controlBotonera.sonidoBoton = sonido("boton");
        controlBotonera.botonSonidosOn = sprite("sonidosOn");
        controlBotonera.botonSonidosOff = sprite("sonidosOff");
        controlBotonera.botonVibracionOn = sprite("vibracionOn");
        controlBotonera.botonVibracionOff = sprite("vibracionOff");
        // bm is the botonera object itself. The two toggles keep their "On" object names while
        // their sprites change, and tests find them by those names.
        controlBotonera.bm = botonera;
        controlBotonera.bs = boton("botonSonidosOn", botonera.transform, -1, 0);
        controlBotonera.bv = boton("botonVibracionOn", botonera.transform, 1, 0);
        GameObject botonesGP = objeto("BotonesGooglePlay", presentacion.transform, 0, -3.5f);
        ControladorBotoneraGP controlGP = botonesGP.AddComponent<ControladorBotoneraGP>();
        controlGP.moduloPresentacion = presentacion;
        controlGP.sonido = sonido("boton");
        boton("BotonRate", botonesGP.transform, -1.5f, 0);
        boton("BotonLogros", botonesGP.transform, 0, 0);
        boton("BotonRanking", botonesGP.transform, 1.5f, 0);

        // Categorias (x = 10).
        GameObject categorias = objeto("Categorias", null, 10, 0);
        ControladorCategorias controlCategorias = categorias.AddComponent<ControladorCategorias>();
        // ReferenciaBottom lies 4.5 below the Categorias root, and the scrolling container starts
        // 4 above it.
        controlCategorias.referenciaBottom = objeto("ReferenciaBottom", categorias.transform, 0, -4.5f);
        controlCategorias.contenedorMovible = objeto("ContenedorCategorias", categorias.transform, 0, 4);
        controlCategorias.extras = new[] { sprite("categoriaGanada"), sprite("categoriaPendiente") };
        // Two colours, green first and then red. The same pair is given to ControladorJuego and to
        // the Stats prefab.
        controlCategorias.coloresPorcentaje = new[] { new Color(0, 0.8f, 0), new Color(0.9f, 0, 0) };
        controlCategorias.sonido = sonido("boton");

        // Mas juegos (x = -10).
        GameObject apps = objeto("Apps", null, -10, 0);
        // No field points to this container. It is created before ControladorApps is added, so it
        // already exists when that script is attached.
        objeto("ContenedorBloquesApps", apps.transform, 0, 0);
        ControladorApps controlApps = apps.AddComponent<ControladorApps>();
        controlApps.referenciaTop = objeto("ReferenciaTop", apps.transform, 0, 3);
        controlApps.referenciaBottom = objeto("ReferenciaBottom", apps.transform, 0, -4);

        // Juego (x = 20).
        GameObject juego = objeto("Juego", null, 20, 0);
        ControladorJuego controlJuego = juego.AddComponent<ControladorJuego>();
        juego.AddComponent<ControladorSettings>();
        controlJuego.colores = new[] { new Color(0, 0.8f, 0), new Color(0.9f, 0, 0) };
        controlJuego.sonidoError = sonido("error");
        controlJuego.sonidoCorrecto = sonido("correcto");
        controlJuego.sonidoBoton = sonido("boton");
        controlJuego.sonidoRespuestas = sonido("respuesta");
        controlJuego.cartelCorrecto = sprite("correcto");
        controlJuego.cartelIncorrecto = sprite("incorrecto");
        controlJuego.cartelTiempo = sprite("tiempo");
        // The action banner is a 3 x 1.5 collider tagged "CartelAccion" at y 0.5. Tests start each
        // question by tapping it by name.
        controlJuego.cartelAccion = boton("CartelAccion", juego.transform, 0, 0.5f, 3, 1.5f, "CartelAccion");
        controlJuego.spriteCartelAccion = new[] { sprite("comenzar"), sprite("siguiente") };
        controlJuego.img = objeto("Img", juego.transform, 0, 2);
        controlJuego.botonSettings = boton("BotonSettings", juego.transform, 2.3f, 4.3f);
        controlJuego.puntajeGanadoCartel = texto("PuntajeGanado", juego.transform, 0, 2.5f, "");
        controlJuego.pts = texto("Pts", juego.transform, 1.5f, 2.5f, "");
        controlJuego.musica = objeto("MusicaJuego", juego.transform, 0, 0);
        controlJuego.bannersFace = new[] { sprite("face"), sprite("faceHecho") };
        controlJuego.posicionTextoPregunta = new[] { 0.7f, 0.55f };
        // The four answer positions share x 0.5 and step down by 0.06 in y: 0.45, 0.39, 0.33,
        // 0.27.
        controlJuego.posicionTextoRespuestas = new[] { new Vector3(0.5f, 0.45f), new Vector3(0.5f, 0.39f), new Vector3(0.5f, 0.33f), new Vector3(0.5f, 0.27f) };
        // The tag on each of these buttons is the name of the action it stands for. Tests reach
        // them through their object names.
        boton("BotonMostrarVideo", juego.transform, -1.8f, -4.3f, 1, 1, "MostrarVideo");
        boton("BotonGooglePlay", juego.transform, 0, -4.3f, 1, 1, "incentivoGPlay");
        boton("BotonFacebook", juego.transform, 1.8f, -4.3f, 1, 1, "incentivoFace");
        boton("BotonSharePregunta", juego.transform, -2.3f, 4.3f, 1, 1, "SharePregunta");
        boton("BannerStore", juego.transform, 0, -3.2f, 4, 0.8f, "BannerStore");
        objeto("Cartel", juego.transform, 0, 0.5f);
        objeto("Contenido", juego.transform, 0, -1);
        guiTexto("TextoPregunta", juego.transform, 40);
        // HeaderJuego is local to Juego, so in the world it sits at (20, 4.5).
        GameObject cabeceraJuego = objeto("HeaderJuego", juego.transform, 0, 4.5f);
        ControladorHeader controlHeader = cabeceraJuego.AddComponent<ControladorHeader>();
        controlHeader.puntaje = guiTexto("Puntaje", cabeceraJuego.transform, 30);
        controlHeader.preguntasRealizadas = guiTexto("Preguntas", cabeceraJuego.transform, 30);
        controlHeader.contador = guiTexto("Contador", cabeceraJuego.transform, 40);
        controlJuego.header = cabeceraJuego;
        GameObject ayudas = objeto("Ayudas", juego.transform, 0, 3.3f);
        // The hint block sits 0.8 below Ayudas, which is itself at 3.3, so it ends up 2.5 above
        // the centre of Juego.
        GameObject bloquePista = objeto("BloqueTextoPista", ayudas.transform, 0, -0.8f);
        guiTexto("TextoPista", bloquePista.transform, 28);
        ControladorBloquesAyuda controlAyudas = ayudas.AddComponent<ControladorBloquesAyuda>();
        controlAyudas.sonidoError = sonido("error");
        controlAyudas.sonidoAyuda = sonido("ayuda");
        // The three help blocks lie at x -1.8, 0 and 1.8 and are tagged "BloqueAyuda". Their tipo
        // strings, "Pistas", "50/50" and "Comodin", are the same strings given to the store
        // blocks.
        bloqueAyuda("BloquePista", ayudas.transform, -1.8f, "Pistas");
        bloqueAyuda("Bloque5050", ayudas.transform, 0, "50/50");
        bloqueAyuda("BloqueComodin", ayudas.transform, 1.8f, "Comodin");

        datos.moduloCategorias = categorias;
        datos.moduloApps = apps;
        // posicionBonus (20, 0, 0) is the world position of the Juego module built above.
        bonus.posicionBonus = new Vector3(20, 0, 0);
        bonus.moduloJuego = juego;

        controlCamara.moduloPresentacion = presentacion;
        controlCamara.moduloCategorias = categorias;
        controlCamara.moduloJuego = juego;
        controlCamara.moduloApps = apps;
        // Fondo is its own root object at the origin and is not a child of any module.
        controlCamara.fondo = objeto("Fondo", null, 0, 0);
        controlCamara.headerPrincipal = encabezado;
        controlCamara.negro = new Color(0, 0, 0);
        controlCamara.blanco = new Color(1, 1, 1);
    }

    /// <summary>
    /// Each factory builds a new object tree every time it is called, so no two instances share
    /// children or components.
    /// </summary>
    static void registrarPrefabs()
    {
        Motor.registrarPrefab("fondoNegro", () =>
        {
            // The "FondoNegro" tag and the "fondoNegro" clip go together. That clip is paired with
            // "destruir" in registrar.
            GameObject o = objeto("fondoNegro", null, 0, 0);
            o.tag = "FondoNegro";
            o.AddComponent<SpriteRenderer>();
            o.AddComponent<Animation>().clipPorDefecto = "fondoNegro";
            o.AddComponent<FondoNegro>();
            return o;
        });
        Motor.registrarPrefab("CargandoGrande", () => texto("CargandoGrande", null, 0, 0, "Cargando..."));
        // Both bonus prefabs come from the same builder and differ only in their name and in tipo
        // "simple" or "mega".
        Motor.registrarPrefab("Bonus", () => bonusPrefab("Bonus", "simple"));
        Motor.registrarPrefab("BonusMega", () => bonusPrefab("BonusMega", "mega"));
        Motor.registrarPrefab("Error", () =>
        {
            GameObject o = objeto("Error", null, 0, 0);
            o.AddComponent<ErrorHandler>().sonidoGenerico = sonido("generico");
            texto("TextoError", o.transform, 0, 1, "Error de conexion");
            boton("BotonCerrarError", o.transform, 0, -1, 2, 0.8f, "CerrarError");
            return o;
        });
        Motor.registrarPrefab("PopupSalir", () =>
        {
            // PopupSalir, Pausa, Store and Stats are built as roots at x 20, the same x as the
            // Juego module.
            GameObject o = objeto("PopupSalir", null, 20, 0);
            o.tag = "PopupSalir";
            o.AddComponent<ControladorPopupSalir>();
            texto("TextoSalir", o.transform, 0, 1, "Seguro que quieres salir?");
            boton("botonContinuar", o.transform, -1, -0.5f, 1.8f, 0.8f);
            boton("botonSalir", o.transform, 1, -0.5f, 1.8f, 0.8f);
            return o;
        });
        Motor.registrarPrefab("Pausa", () =>
        {
            GameObject o = objeto("Pausa", null, 20, 0);
            o.tag = "PopupSettings";
            o.AddComponent<SettingsHandler>().sonido = sonido("boton");
            // Six settings tiles in two columns (x -1 and 1) and three rows (y 2, 0.5 and -1).
            // Tests tap each tile by its object name.
            bloqueSettings("bloqueSonidos", o.transform, -1, 2, "Sonidos");
            bloqueSettings("bloqueVibracion", o.transform, 1, 2, "Vibracion");
            bloqueSettings("bloqueRate", o.transform, -1, 0.5f, "Calificar");
            bloqueSettings("bloqueLogros", o.transform, 1, 0.5f, "Logros");
            bloqueSettings("bloqueClasificacion", o.transform, -1, -1, "Clasificacion");
            bloqueSettings("bloqueMenu", o.transform, 1, -1, "Menu principal");
            // Aviso starts empty. The tests expect a warning here that is cleared again a few
            // seconds later.
            texto("Aviso", o.transform, 0, -2.5f, "");
            boton("botonCerrarPausa", o.transform, 2, 3.5f, 0.8f, 0.8f);
            return o;
        });
        Motor.registrarPrefab("Store", () =>
        {
            GameObject o = objeto("Store", null, 20, 0);
            ControladorStore tienda = o.AddComponent<ControladorStore>();
            tienda.sonidoMonedas = sonido("monedas");
            tienda.sonidoError = sonido("error");
            texto("saldoDisponible", o.transform, 0, 3.5f, "");
            texto("mensaje", o.transform, 0, -3.8f, "");
            boton("BotonCerrarStore", o.transform, 2.3f, 4.2f, 0.8f, 0.8f, "CerrarStore");
            // The store blocks lie at y 2, 0 and -2. The offers are 3 hints for 100 coins, 3 uses
            // of 50/50 for 150 and 1 wildcard for 200. Starting from 150 coins, buying hints
            // leaves 50, which is too few for the wildcard.
            bloqueStore("BloqueStorePistas", o.transform, 2, "Pistas", 3, 100, "Muestra una pista de la respuesta");
            bloqueStore("BloqueStore5050", o.transform, 0, "50/50", 3, 150, "Quita dos opciones incorrectas");
            bloqueStore("BloqueStoreComodin", o.transform, -2, "Comodin", 1, 200, "Responde bien por ti");
            return o;
        });
        Motor.registrarPrefab("Stats", () =>
        {
            GameObject o = objeto("Stats", null, 20, 0);
            StatsHandler resultados = o.AddComponent<StatsHandler>();
            resultados.sonidoBoton = sonido("boton");
            resultados.coloresPorcentaje = new[] { new Color(0, 0.8f, 0), new Color(0.9f, 0, 0) };
            resultados.fondoPuntaje = new[] { sprite("puntajeGanado"), sprite("puntajePerdido") };
            texto("categoriaStats", o.transform, 0, 3.2f, "");
            texto("porcentajeCategoria", o.transform, 0, 2.4f, "");
            // The variable bar is a child of the white bar at y 1.8, with a local scale of 4 x
            // 0.3.
            objeto("fondoVariableStats", objeto("fondoBlancoStats", o.transform, 0, 1.8f).transform, 0, 0, 4, 0.3f);
            texto("TextoTipoPrueba", o.transform, 0, 1.1f, "Aprobado!");
            texto("TextoFracaso", o.transform, 0, 0.3f, "");
            texto("ps", objeto("puntajeStats", o.transform, 0, -0.8f).transform, 0, 0, "");
            texto("incentivoRate", o.transform, 0, -1.8f, "Te gusta el juego? Califícalo!");
            boton("rateStats", o.transform, -1.5f, -2.8f);
            boton("logrosStats", o.transform, 0, -2.8f);
            boton("leaderboardStats", o.transform, 1.5f, -2.8f);
            boton("siguienteStats", o.transform, 0, -4, 2.5f, 0.8f);
            boton("botonCerrarStats", o.transform, 2.3f, 4.2f, 0.8f, 0.8f);
            return o;
        });
        Motor.registrarPrefab("InternalAds", () =>
        {
            GameObject o = objeto("InternalAds", null, 0, 0);
            o.AddComponent<InternalAds>();
            objeto("fondoImg", o.transform, 0, 0, 5, 8);
            objeto("Img", o.transform, 0, 0.5f);
            GameObject cabecera = objeto("Header", o.transform, 0, 3);
            texto("TextoHeader", cabecera.transform, 0, 0, "");
            texto("Monedas", cabecera.transform, 0, -0.8f, "");
            boton("BotonDescargarAd", o.transform, 0, -2.7f, 2.5f, 0.8f);
            boton("BotonCerrarAd", o.transform, 2.3f, 3.8f, 0.8f, 0.8f);
            return o;
        });
        Motor.registrarPrefab("BloqueApp", () =>
        {
            GameObject o = objeto("BloqueApp", null, 0, 0);
            GameObject contenedor = objeto("Container", o.transform, 0, 0);
            // The tappable background is tagged "BloqueApp" and also carries a SpriteRenderer.
            boton("fondo", contenedor.transform, 0, 0, 5, 1.6f, "BloqueApp").AddComponent<SpriteRenderer>();
            texto("nombreApp", contenedor.transform, 0.5f, 0.3f, "");
            texto("comentarioApp", contenedor.transform, 0.5f, -0.3f, "");
            objeto("imagen", contenedor.transform, -1.8f, 0);
            return o;
        });
        Motor.registrarPrefab("BloqueCategoria", () =>
        {
            // Here the prefab root is itself the button, so the whole block is the tap target.
            GameObject o = boton("BloqueCategoria", null, 0, 0, 5, 1.2f, "BloqueCategoria");
            o.AddComponent<SpriteRenderer>();
            objeto("fondoVariableStats", objeto("fondoBlancoStats", o.transform, 0, -0.3f).transform, 0, 0, 0.8f, 0.1f);
            return o;
        });
        Motor.registrarPrefab("BloqueRespuesta", () =>
        {
            // Each answer is a 4 x 0.5 collider holding a size-34 GUIText "Opcion" and plays the
            // "bloqueRespuesta" clip.
            GameObject o = boton("BloqueRespuesta", null, 0, 0, 4, 0.5f, "BloqueRespuesta");
            o.AddComponent<Animation>().clipPorDefecto = "bloqueRespuesta";
            guiTexto("Opcion", o.transform, 34);
            objeto("fondoBlanco", o.transform, 0, 0).AddComponent<SpriteRenderer>();
            return o;
        });
    }

    /// <summary>
    /// The camera sits at z -10, in front of everything built at z 0. Its "MainCamera" tag is what
    /// Camera.main finds, and Program relies on Camera.main.
    /// </summary>
    static GameObject camara()
    {
        GameObject o = objeto("Main Camera", null, 0, 0);
        o.transform.position = new Vector3(0, 0, -10);
        o.tag = "MainCamera";
        o.AddComponent<Camera>();
        return o;
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent; with a null
    /// parent they are world coordinates. Scale is ancho by alto by 1.
    /// </summary>
    static GameObject objeto(string nombre, Transform padre, float x, float y, float ancho = 1, float alto = 1)
    {
        GameObject o = new GameObject(nombre);
        o.transform.parent = padre;
        o.transform.localPosition = new Vector3(x, y, 0);
        o.transform.localScale = new Vector3(ancho, alto, 1);
        return o;
    }

    /// <summary>
    /// A button is an object with a tag and a Collider2D. Program.buscar and Program.pantalla treat
    /// a Collider2D as what makes an object tappable.
    /// </summary>
    static GameObject boton(string nombre, Transform padre, float x, float y, float ancho = 1, float alto = 1, string etiqueta = "Untagged")
    {
        GameObject o = objeto(nombre, padre, x, y, ancho, alto);
        o.tag = etiqueta;
        o.AddComponent<Collider2D>();
        return o;
    }

    static GameObject botonDeEncabezado(string nombre, Transform padre, string etiqueta)
    {
        GameObject o = objeto(nombre, padre, 0, 0);
        objeto("fondoNegro", o.transform, 0, 0);
        boton("boton", o.transform, 0, 0, 1, 1, etiqueta);
        return o;
    }

    /// <summary>
    /// An empty contenido is allowed. Program.textos skips empty texts, so such a label is neither
    /// listed nor findable by its text until something fills it.
    /// </summary>
    static GameObject texto(string nombre, Transform padre, float x, float y, string contenido)
    {
        GameObject o = objeto(nombre, padre, x, y);
        o.AddComponent<TextMesh>().text = contenido;
        return o;
    }

    /// <summary>
    /// The GUIText sits at the parent's local origin; only its font size varies.
    /// </summary>
    static GameObject guiTexto(string nombre, Transform padre, int tamano)
    {
        GameObject o = objeto(nombre, padre, 0, 0);
        o.AddComponent<GUIText>().fontSize = tamano;
        return o;
    }

    static void bloqueAyuda(string nombre, Transform padre, float x, string tipo)
    {
        boton(nombre, padre, x, 0, 1, 1, "BloqueAyuda").AddComponent<BloqueAyuda>().tipoAyuda = tipo;
    }

    static void bloqueSettings(string nombre, Transform padre, float x, float y, string contenido)
    {
        GameObject o = boton(nombre, padre, x, y, 1.8f, 1.2f, "BloqueSettings");
        texto("Texto", o.transform, 0, 0, contenido);
    }

    /// <summary>
    /// The block itself has no collider; the tap target is its child "BotonCanjear" at x 1.6. All
    /// three blocks share that child name, so tests address it as "BloqueStorePistas/BotonCanjear".
    /// </summary>
    static void bloqueStore(string nombre, Transform padre, float y, string tipo, int cantidad, int precio, string descripcion)
    {
        GameObject o = objeto(nombre, padre, 0, y);
        o.tag = "BloqueStore";
        BloqueStore bloque = o.AddComponent<BloqueStore>();
        bloque.tipo = tipo;
        bloque.cantidad = cantidad;
        bloque.precio = precio;
        bloque.descripcion = descripcion;
        boton("BotonCanjear", o.transform, 1.6f, 0, 1.2f, 0.8f, "BotonCanjear");
    }

    static GameObject bonusPrefab(string nombre, string tipo)
    {
        // The builder sets both sounds whatever the tipo is.
        GameObject o = objeto(nombre, null, 0, 0);
        BonusHandler manejador = o.AddComponent<BonusHandler>();
        manejador.tipo = tipo;
        manejador.sonidoBonusSimple = sonido("bonus");
        manejador.sonidoBonusMega = sonido("bonusMega");
        return o;
    }

    static Sprite sprite(string nombre)
    {
        // A 1 x 1 blank texture with a full rect, a zero pivot and 100 pixels per unit. Only the
        // name carries meaning, and tests compare sprite names.
        Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero, 100);
        s.name = nombre;
        return s;
    }

    static AudioClip sonido(string nombre)
    {
        // The clip has no audio data; only its name is set.
        return new AudioClip { name = nombre };
    }
}
