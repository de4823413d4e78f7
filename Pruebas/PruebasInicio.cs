/*
 * Xunit tests on Partida check start-up and navigation. They cover the splash-to-presentation flow
 * with its ad and analytics log lines, the alert, Google Play sign-in through the
 * PlayGamesPlatform stub, moving between screens and sharing the app. They also check where the
 * error popup appears when the panel or an image cannot be loaded, and how GUIText sizes scale
 * with the screen width. Tests that change Panel.datos put back the original image names in
 * finally, because other tests read the same data.
 */
using System.Linq;
using System.Text.Json.Nodes;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class PruebasInicio : Partida
{
    [Fact]
    public void el_splash_lleva_a_la_presentacion_con_anuncios_y_analitica()
    {
        Assert.True(objeto("Presentacion").activeInHierarchy);
        Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
        // Two banner requests but one interstitial request and one video request are expected by
        // the time the presentation is showing.
        Assert.Equal(2, veces("AdMob: banner pedido"));
        Assert.Equal(1, veces("AdMob: intersticial pedido"));
        Assert.Equal(1, veces("AdMob: video con recompensa pedido"));
        Assert.Equal(1, veces("Analytics: progress percent=0.4"));
        Assert.Equal(0, veces("Excepcion"));
    }

    [Fact]
    public void la_alerta_se_muestra_arriba_escalada_y_se_va_a_los_30_segundos()
    {
        // The width is set before mostrarAlerta so the alert is sized for 1080; it is expected at
        // font 20 and at y = 0.9 of the viewport.
        Screen.width = 1080;
        Alerta.mostrarAlerta("Hola");
        GUIText alerta = Object.FindObjectsOfType(typeof(GUIText)).Cast<GUIText>().Single(g => g.text == "Hola");
        Assert.Equal(20, alerta.fontSize);
        Assert.Equal(0.9f, alerta.transform.position.y);
        // Still present after 29 seconds and gone at 30.5, so the alert lasts between those two
        // times.
        Motor.esperar(29);
        Assert.True(alerta.gameObject);
        Motor.esperar(1.5f);
        Assert.False(alerta.gameObject);
    }

    [Fact]
    public void la_sesion_se_abre_al_final_de_la_presentacion_y_el_boton_la_cierra_y_la_abre()
    {
        // The stub accepts sign-in unless rechazarInicio is set, so the session is open at the
        // start. The status text must clear within 2 seconds.
        Assert.True(GameManager.logueado);
        Assert.Equal("Perfecto!", guiTexto("TextoEstado"));
        hacer("esperar 2");
        Assert.Equal("", guiTexto("TextoEstado"));
        // The first tap signs out, stores 0 in aceptaLogueo and switches the sprite to login. The
        // second tap signs back in, stores 1 and switches it to logout.
        hacer("tocar BotonLogin/boton", "esperar 1");
        Assert.False(GameManager.logueado);
        Assert.Equal(0, PlayerPrefs.GetInt("aceptaLogueo"));
        Assert.Equal("login", sprite("BotonLogin/boton"));
        hacer("tocar BotonLogin/boton", "esperar 1");
        Assert.True(GameManager.logueado);
        Assert.Equal(1, PlayerPrefs.GetInt("aceptaLogueo"));
        Assert.Equal("logout", sprite("BotonLogin/boton"));
    }

    [Fact]
    public void una_sesion_rechazada_borra_el_texto_y_no_se_vuelve_a_pedir()
    {
        hacer("tocar BotonLogin/boton", "esperar 1");
        // The first tap signs out; then the stub is told to refuse sign-in, so the second tap must
        // leave the session closed, the status text empty and aceptaLogueo at 0.
        PlayGamesPlatform.rechazarInicio = true;
        hacer("tocar BotonLogin/boton", "esperar 1");
        Assert.False(GameManager.logueado);
        Assert.Equal("", guiTexto("TextoEstado"));
        Assert.Equal(0, PlayerPrefs.GetInt("aceptaLogueo"));
    }

    [Fact]
    public void se_va_y_se_vuelve_entre_pantallas_y_se_sale_desde_la_presentacion()
    {
        // The levels screen puts the camera at x = 10, and the navigation button shows volver
        // there and salir on the presentation.
        hacer("tocar BotonCerrarAd", "esperar 1", "tocar BotonJugar", "esperar 2");
        Assert.Equal(ControladorCamara.POSICION_NIVELES, ControladorCamara.POSICION_ACTUAL);
        Assert.Equal(10, Camera.main.transform.position.x);
        Assert.Equal("volver", sprite("BotonNavegacion/boton"));
        hacer("tocar BotonNavegacion/boton", "esperar 1");
        Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
        Assert.Equal("salir", sprite("BotonNavegacion/boton"));
        hacer("tocar BotonMasJuegos", "esperar 2");
        Assert.Equal(ControladorCamara.POSICION_APPS, ControladorCamara.POSICION_ACTUAL);
        // Escape must return to position 0 from both the apps screen and the levels screen. Only
        // the navigation button on the presentation sets Motor.terminado.
        hacer("tecla Escape", "esperar 1");
        Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
        hacer("tocar BotonJugar", "esperar 2", "tecla Escape", "esperar 1");
        Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
        Assert.True(objeto("Presentacion").activeInHierarchy);
        Assert.False(Motor.terminado);
        hacer("tocar BotonNavegacion/boton", "esperar 1");
        Assert.True(Motor.terminado);
        Assert.Equal(0, veces("Excepcion"));
        // "no receiver" is the text Unity logs when a SendMessage call finds no method to take it;
        // none may appear.
        Assert.Equal(0, veces("no receiver"));
    }

    [Fact]
    public void compartir_la_app_desde_el_encabezado()
    {
        // Sharing the app sends plain text rather than the PNG used when a question is shared.
        hacer("tocar BotonCerrarAd", "esperar 1", "tocar BotonShare/boton", "esperar 2");
        string inicio = Motor.registro.Single(l => l.Contains("startActivity"));
        Assert.Contains("EXTRA_TEXT, Descarga gratis la aplicacion", inicio);
        Assert.Contains("setType(text/plain)", inicio);
    }

    [Fact]
    public void sin_panel_el_error_sale_donde_esta_la_camara_y_al_cerrarlo_se_vuelve()
    {
        hacer("tocar BotonCerrarAd", "esperar 1");
        // The web server URL is pointed at a local address; the error popup must then appear at x
        // = 10, where the camera stands on the levels screen.
        GameManager.urlWebServer = "http://127.0.0.1:9/";
        hacer("tocar BotonJugar", "esperar 2");
        GameObject error = objeto("Error(Clone)");
        Assert.Equal(10, error.transform.position.x);
        hacer("tocar BotonCerrarError", "esperar 2");
        Assert.False(error);
        Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
    }

    [Fact]
    public void una_imagen_que_falta_muestra_el_error_donde_esta_la_camara()
    {
        hacer("tocar BotonCerrarAd", "esperar 1");
        // One image is broken in each of an ad, the second question of the first category and the
        // second app. The finally block restores their original file names.
        JsonNode anuncio = Panel.datos["ads"][0], pregunta = Panel.datos["categorias"][0]["preguntas"][1], app = Panel.datos["apps"][1];
        foreach (JsonNode conImagen in new[] { anuncio, pregunta, app }) conImagen["img"] = "falta.png";
        try
        {
            relanzar();
            // The ad image fails at start-up, so the error sits at the presentation's x = 0 and
            // the internal ad is not created. The question image fails at x = 10 and the app image
            // on the apps screen at x = −10.
            Assert.Equal(0, objeto("Error(Clone)").transform.position.x);
            Assert.Null(objeto("InternalAds(Clone)"));
            hacer("tocar BotonCerrarError", "esperar 2", "tocar BotonJugar", "esperar 2", "tocar Rock", "esperar 2");
            Assert.Equal(10, objeto("Error(Clone)").transform.position.x);
            hacer("tocar BotonCerrarError", "esperar 2");
            Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
            hacer("tocar BotonMasJuegos", "esperar 3");
            Assert.Equal(-10, objeto("Error(Clone)").transform.position.x);
        }
        finally
        {
            anuncio["img"] = "ad1.png";
            pregunta["img"] = "pregunta1.png";
            app["img"] = "app2.png";
        }
    }

    [Fact]
    public void los_textos_se_escalan_al_ancho_de_la_pantalla()
    {
        // Integer arithmetic scales size 30 by 720/800: 21600 / 800 = 27.
        Assert.Equal(30 * 720 / 800, objeto("TextoEstado").GetComponent<GUIText>().fontSize);
        // Tambien el de la pista, que empieza oculto en la pantalla del juego.
        GameObject juego = Camera.main.GetComponent<ControladorCamara>().moduloJuego;
        // 28 * 720 / 800 = 20160 / 800 = 25.2, which truncates to 25. The check runs on the hidden
        // hint text as well.
        Assert.Equal(28 * 720 / 800, juego.transform.Find("Ayudas/BloqueTextoPista/TextoPista").GetComponent<GUIText>().fontSize);
    }
}
