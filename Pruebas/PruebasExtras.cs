/*
 * Xunit tests built on Partida drive the running game with scripted hacer commands (tocar,
 * esperar, tecla, arrastrar) and then check scene objects, static GameManager and
 * ControladorCamara fields, PlayerPrefs and the count of matching log lines from veces. They cover
 * the rewarded video, the one-time Google Play and Facebook incentives, sharing a screenshot, the
 * more-games list, the internal ad and the exit popup during a round. Tests that edit Panel.datos
 * undo the edit in a finally block, so later tests read the original data even after a failed
 * assertion.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PruebasExtras : Partida
{
    /// <summary>
    /// 50 coins is the stub's default recompensa. Two request lines means one at start-up, which
    /// PruebasInicio counts as one, plus a second one after the video, and the button must stay
    /// visible.
    /// </summary>
    [Fact]
    public void el_video_con_recompensa_suma_monedas_y_se_pide_otro()
    {
        empezarRonda();
        Assert.True(objeto("BotonMostrarVideo").activeSelf);
        hacer("tocar BotonMostrarVideo", "esperar 1");
        Assert.Equal(50, GameManager.monedas);
        Assert.Equal(2, veces("AdMob: video con recompensa pedido"));
        Assert.True(objeto("BotonMostrarVideo").activeSelf);
    }

    /// <summary>
    /// Each incentive must pay once: 250 coins in total, both in GameManager and in PlayerPrefs.
    /// Each link must be opened once. The buttons must still be missing after relanzar, so the
    /// claim has to survive a restart.
    /// </summary>
    [Fact]
    public void los_incentivos_de_google_play_y_facebook_pagan_una_sola_vez()
    {
        empezarRonda();
        hacer("tocar BotonGooglePlay", "esperar 1", "tocar BotonFacebook", "esperar 1");
        Assert.Equal(250, GameManager.monedas);
        Assert.Equal(250, PlayerPrefs.GetInt("monedas"));
        Assert.Equal(1, veces("OpenURL: market://details?id=com.zalrovan.AdivinaLaCancion"));
        Assert.Equal(1, veces("OpenURL: fb://page/"));
        Assert.Null(objeto("BotonGooglePlay"));
        Assert.Null(objeto("BotonFacebook"));
        relanzar();
        empezarRonda();
        Assert.Null(objeto("BotonGooglePlay"));
        Assert.Null(objeto("BotonFacebook"));
    }

    [Fact]
    public void compartir_la_pregunta_escribe_la_captura_y_la_manda()
    {
        empezarRonda();
        preguntar();
        hacer("tocar BotonSharePregunta", "esperar 1");
        // Single fails unless sharing logged exactly one startActivity line.
        string inicio = Motor.registro.Single(l => l.Contains("startActivity"));
        string archivo = inicio.Split("file://")[1].Split(']')[0];
        Assert.StartsWith(Application.persistentDataPath, archivo);
        byte[] png = File.ReadAllBytes(archivo);
        // In a PNG file the width is the big-endian 32-bit value at bytes 16 to 19 and the height
        // is at bytes 20 to 23. Only the two low bytes are combined here, which is enough for 720
        // and 1280.
        Assert.Equal(720, png[18] << 8 | png[19]);
        Assert.Equal(1280, png[22] << 8 | png[23]);
        Assert.Contains("setType(image/png)", inicio);
    }

    [Fact]
    public void mas_juegos_lista_las_apps_con_su_imagen_y_abre_la_tocada()
    {
        hacer("tocar BotonCerrarAd", "esperar 1", "tocar BotonMasJuegos", "esperar 3");
        BloqueApp[] bloques = Object.FindObjectsOfType(typeof(BloqueApp)).Cast<BloqueApp>().ToArray();
        Assert.Equal(2, bloques.Length);
        Transform futbol = bloques[1].transform.Find("Container");
        Assert.Equal("Trivia de Futbol", futbol.Find("nombreApp").GetComponent<TextMesh>().text);
        Assert.Equal("Cuanto sabes de futbol?", futbol.Find("comentarioApp").GetComponent<TextMesh>().text);
        Assert.Equal(64, futbol.Find("imagen").GetComponent<SpriteRenderer>().sprite.texture.width);
        Assert.True(objeto("fondoNegro(Clone)"));
        // A drag of 2 must leave the Apps list at y = 0, so the short list is not allowed to
        // scroll.
        hacer("arrastrar 2", "esperar 1");
        Assert.Equal(0, objeto("Apps").transform.position.y);
        hacer("tocar Trivia de Futbol", "esperar 1");
        Assert.Equal(1, veces("OpenURL: market://details?id=com.ejemplo.trivia.futbol"));
        // Going back from the apps screen must return the camera to position 0 and destroy the
        // black backdrop.
        hacer("tocar BotonNavegacion/boton", "esperar 2");
        Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
        Assert.False(objeto("fondoNegro(Clone)"));
    }

    [Fact]
    public void descargar_el_anuncio_propio_paga_una_vez_lo_cierra_y_no_vuelve()
    {
        GameObject anuncio = objeto("InternalAds(Clone)");
        Assert.Equal("Descarga \"Trivia de Series\"\ny gana +100 monedas!", texto("TextoHeader"));
        // The expected orange is built from 0 to 255 channel values divided by 255, so it compares
        // equal to the color the ad sets.
        Assert.Equal(new Color(1, 128 / 255f, 0, 1), objeto("fondoImg").GetComponent<SpriteRenderer>().color);
        Assert.Equal(300, anuncio.transform.Find("Img").GetComponent<SpriteRenderer>().sprite.texture.width);
        hacer("tocar BotonDescargarAd", "esperar 2");
        Assert.Equal(1, veces("OpenURL: market://details?id=com.ejemplo.trivia.series"));
        Assert.Equal(100, GameManager.monedas);
        // Assert.False works on the destroyed ad because a destroyed UnityEngine.Object converts
        // to false.
        Assert.False(anuncio);
        Assert.False(GameManager.popup);
        // A second tap after the ad closed must leave the coins at 100, so the download pays only
        // once.
        hacer("tocar BotonDescargarAd", "esperar 2");
        Assert.Equal(100, GameManager.monedas);
        relanzar();
        Assert.Null(objeto("InternalAds(Clone)"));
    }

    [Fact]
    public void con_dos_anuncios_se_muestra_el_primero_con_su_imagen_y_cerrar_no_paga()
    {
        // Adding a second ad edits the shared data, and the finally block removes it again at
        // index 1.
        JsonArray anuncios = Panel.datos["ads"].AsArray();
        anuncios.Add(new JsonObject { ["color_fondo"] = "0,0,255", ["nombre"] = "Otra", ["monedas"] = "50", ["paquete"] = "com.ejemplo.otra", ["img"] = "ad2.png" });
        try
        {
            relanzar();
            GameObject anuncio = objeto("InternalAds(Clone)");
            // Width 300 is the first ad's image, so with two ads the first one is the one shown.
            Assert.Equal(300, anuncio.transform.Find("Img").GetComponent<SpriteRenderer>().sprite.texture.width);
            hacer("tocar BotonCerrarAd", "esperar 2");
            Assert.False(anuncio);
            Assert.Equal(0, GameManager.monedas);
        }
        finally
        {
            anuncios.RemoveAt(1);
        }
    }

    [Fact]
    public void escape_en_la_ronda_abre_la_salida_continuar_vuelve_y_salir_va_a_las_categorias()
    {
        // The score is set to 40 in both places so the test can check that leaving mid-round
        // leaves it unchanged.
        PlayerPrefs.SetInt("puntaje", 40);
        GameManager.puntaje = 40;
        empezarRonda();
        jugar(1, 1);
        hacer("tecla Escape", "esperar 1");
        Assert.True(objeto("PopupSalir(Clone)"));
        hacer("tocar botonContinuar", "esperar 2");
        Assert.Null(objeto("PopupSalir(Clone)"));
        Assert.True(GameManager.clickHabilitado);
        Assert.Equal(ControladorCamara.POSICION_JUEGO, ControladorCamara.POSICION_ACTUAL);
        // Salir mientras aparecen las respuestas.
        hacer("tocar CartelAccion", "esperar 1.2", "tecla Escape", "tocar botonSalir", "esperar 2");
        Assert.Equal(ControladorCamara.POSICION_NIVELES, ControladorCamara.POSICION_ACTUAL);
        Assert.Equal(40, GameManager.puntaje);
        // Leaving resets the correct-answer streak to 0.
        Assert.Equal(0, ControladorBonus.contador);
        // La ronda siguiente sigue como siempre al acabarse el tiempo.
        hacer("tocar Rock", "esperar 3", "tocar CartelAccion", "esperar 28");
        // Starting from 40, the timed-out question costs 10: 40 − 10 = 30. Waiting 28 seconds
        // outlasts the countdown, which reads 19 just after a question is asked.
        Assert.Equal(30, GameManager.puntaje);
        Assert.Equal("siguiente", sprite("CartelAccion"));
        Assert.Equal(0, veces("Excepcion"));
    }
}
