/*
 * Checks the settings in two places, the Pausa popup during a round and the sound and vibration
 * toggles on the presentation screen. It also checks that rating, achievements and leaderboard
 * open from both places only with a session. Every test starts from a fresh Splash through Partida
 * and drives the game with the same text commands the example reads. Results are read from
 * GameManager statics, PlayerPrefs, object sprites and alpha values, and from counts of lines in
 * Motor.registro.
 */
using UnityEngine;
using Xunit;

public class PruebasAjustes : Partida
{
    static float alfa(string bloque)
    {
        // Reads the material alpha of a settings tile. The tests expect 1 when the setting is on
        // and 0.5 when it is off.
        return objeto(bloque).GetComponent<Renderer>().material.color.a;
    }

    [Fact]
    public void los_ajustes_del_juego_cambian_sonido_y_vibracion_y_vuelven_a_la_ronda()
    {
        empezarRonda();
        hacer("tocar BotonSettings", "esperar 2");
        Assert.Equal(1, alfa("bloqueSonidos"));
        hacer("tocar bloqueSonidos", "esperar 1", "tocar bloqueVibracion", "esperar 1");
        Assert.Equal(0, GameManager.sonidos);
        Assert.Equal(0, PlayerPrefs.GetInt("vibracion"));
        Assert.Equal(0.5f, alfa("bloqueSonidos"));
        Assert.Equal(0.5f, alfa("bloqueVibracion"));
        hacer("tocar bloqueRate", "esperar 1", "tocar bloqueLogros", "esperar 1", "tocar bloqueClasificacion", "esperar 1");
        // Rating, achievements and leaderboard each appear exactly once, showing that each tap in
        // the Pausa popup logged one line.
        Assert.Equal(1, veces("OpenURL: market://details?id=com.zalrovan.AdivinaLaCancion"));
        Assert.Equal(1, veces("Google Play: logros"));
        Assert.Equal(1, veces("Google Play: tabla CgkInfCL_pwbEAIQBg"));
        hacer("tocar botonCerrarPausa", "esperar 2");
        // GameObject.Find only returns active objects, so null means the popup is gone or
        // inactive.
        Assert.Null(objeto("Pausa(Clone)"));
        Assert.True(GameManager.clickHabilitado);
        Assert.False(GameManager.popup);
        preguntar();
        // After the popup closes, the round goes on: the next question is counted as the first of
        // ten.
        Assert.Equal("1/10", guiTexto("Preguntas"));
    }

    [Fact]
    public void sin_sesion_los_ajustes_avisan_3_segundos_y_el_menu_lleva_a_la_presentacion()
    {
        // This tap on the header login button comes first, and the test name treats it as leaving
        // the game without a session, which the leaderboard warning depends on.
        hacer("tocar BotonLogin/boton", "esperar 1");
        empezarRonda();
        hacer("tocar BotonSettings", "esperar 2", "tocar bloqueClasificacion", "esperar 1");
        Assert.StartsWith("Para poder ver la tabla", texto("Aviso"));
        Assert.Equal(0, veces("Google Play: tabla"));
        // Three more seconds are enough for the warning to be cleared.
        hacer("esperar 3");
        Assert.Equal("", texto("Aviso"));
        hacer("tocar bloqueMenu", "esperar 2");
        // Position 0 matches the x of the Presentacion module built by Escena.
        Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
        Assert.Null(objeto("Pausa(Clone)"));
    }

    [Fact]
    public void los_botones_de_la_presentacion_apagan_el_sonido_y_la_vibracion()
    {
        hacer("tocar BotonCerrarAd", "esperar 1", "tocar botonSonidosOn", "esperar 1", "tocar botonVibracionOn", "esperar 1");
        Assert.Equal("sonidosOff", sprite("botonSonidosOn"));
        Assert.Equal("vibracionOff", sprite("botonVibracionOn"));
        Assert.Equal(0, PlayerPrefs.GetInt("sonidos"));
        Assert.Equal(0, GameManager.vibracion);
        // The current count of "Sonido:" lines is kept so that a whole round played afterwards can
        // be shown to add none.
        int sonidos = veces("Sonido:");
        empezarRonda();
        jugar(1, 0);
        Assert.Equal(sonidos, veces("Sonido:"));
        Assert.Equal(0, veces("Vibracion"));
    }

    [Fact]
    public void calificar_logros_y_ranking_desde_la_presentacion_solo_con_sesion()
    {
        hacer("tocar BotonCerrarAd", "esperar 1", "tocar BotonRate", "esperar 1", "tocar BotonLogros", "esperar 1", "tocar BotonRanking", "esperar 1");
        Assert.Equal(1, veces("OpenURL: market://details?id=com.zalrovan.AdivinaLaCancion"));
        Assert.Equal(1, veces("Google Play: logros"));
        Assert.Equal(1, veces("Google Play: tabla CgkInfCL_pwbEAIQBg"));
        hacer("tocar BotonLogin/boton", "esperar 1", "tocar BotonLogros", "esperar 1", "tocar BotonRanking", "esperar 1");
        Assert.Equal(1, veces("Google Play: logros"));
        // The check uses the shorter prefix "Google Play: tabla", which still matches the line
        // from the first tap. A total of 1 therefore means the taps after the login button logged
        // nothing.
        Assert.Equal(1, veces("Google Play: tabla"));
    }
}
