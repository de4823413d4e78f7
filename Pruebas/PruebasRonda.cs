/*
 * Xunit tests on Partida play rounds through scripted commands and check the category list,
 * question loading, scoring, streak bonuses, the timer, the results screen and when interstitials
 * show. Seen question ids are kept in PlayerPrefs under preguntas_ plus the category id, separated
 * by ';'. Several expected values are sums over the helper jugar; for example, ten correct answers
 * in a row give 10 × 10 + 50 + 100 = 250 points. GameManager, ControladorBonus and
 * ControladorCamara are read as static state shared by the game and the assertions.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PruebasRonda : Partida
{
    [Fact]
    public void la_lista_de_categorias_con_candados_records_y_limites()
    {
        // Rock is preset to 80% and Musica Pop to 40%, and category 1 is unlocked before the list
        // is built.
        PlayerPrefs.SetInt("porcentaje_categoria_1", 80);
        PlayerPrefs.SetInt("porcentaje_categoria_2", 40);
        PlayerPrefs.SetInt("categoria_habilitada_1", 1);
        abrirCategorias();
        GameObject rock = bloqueCategoria("Rock"), pop = bloqueCategoria("Musica Pop"), reggaeton = bloqueCategoria("Reggaeton");
        Assert.Equal("Rock", rock.transform.Find("Nombre").GetComponent<TextMesh>().text);
        Assert.False(rock.transform.Find("Candado").gameObject.activeSelf);
        Assert.Equal("80%", rock.transform.Find("porcentajeCategoria").GetComponent<TextMesh>().text);
        // 80% shows the won mark and 40% the pending one; PruebasRonda later shows that 70%
        // already counts as a pass.
        Assert.Equal("categoriaGanada", rock.transform.Find("Extra").GetComponent<SpriteRenderer>().sprite.name);
        // The stats bar for 80% has an x scale of 0.64, compared to 3 decimals.
        Assert.Equal(0.64f, rock.transform.Find("fondoBlancoStats/fondoVariableStats").localScale.x, 3);
        Assert.Equal("categoriaPendiente", pop.transform.Find("Extra").GetComponent<SpriteRenderer>().sprite.name);
        // Reggaeton is locked: its lock shows, its percentage is hidden, and a tap must neither
        // request questions nor leave the levels screen.
        Assert.True(reggaeton.transform.Find("Candado").gameObject.activeSelf);
        Assert.False(reggaeton.transform.Find("porcentajeCategoria").gameObject.activeSelf);
        // La lista cabe en la pantalla: arrastrarla no la saca de sus limites.
        hacer("arrastrar 3", "esperar 1");
        // After a drag of 3 the container must still sit at y = 4.
        Assert.Equal(4, objeto("ContenedorCategorias").transform.position.y);
        hacer("tocar Reggaeton", "esperar 2");
        Assert.Equal(0, veces("request/preguntas"));
        Assert.Equal(ControladorCamara.POSICION_NIVELES, ControladorCamara.POSICION_ACTUAL);
    }

    [Fact]
    public void una_categoria_abierta_baja_sus_preguntas_e_imagenes_y_empieza_el_juego()
    {
        empezarRonda();
        RecuperarDatos datos = Camera.main.GetComponent<RecuperarDatos>();
        // The round holds 10 questions. imagenes is indexed like the questions: null for the
        // first, which has no image, and a 256-pixel-wide texture for the second.
        Assert.Equal(10, datos.preguntas.Count);
        Assert.Equal(256, datos.imagenes[1].width);
        Assert.Null(datos.imagenes[0]);
        Assert.Equal("1", GameManager.categoriaActual);
        Assert.Equal("10", GameManager.puntajePregunta);
        Assert.Equal(ControladorCamara.POSICION_JUEGO, ControladorCamara.POSICION_ACTUAL);
        Assert.True(objeto("CartelAccion").activeSelf);
        Assert.Equal("comenzar", sprite("CartelAccion"));
    }

    [Fact]
    public void preguntar_muestra_la_pregunta_las_opciones_mezcladas_el_tiempo_y_guarda_el_id()
    {
        empezarRonda();
        preguntar();
        Assert.Equal("Que banda grabo \"Bohemian Rhapsody\"?", guiTexto("TextoPregunta"));
        // A question with text only uses font size 36. With an image it drops to 27, which is 0.75
        // of 36, and the text moves to y = 0.55.
        Assert.Equal(36, objeto("TextoPregunta").GetComponent<GUIText>().fontSize);
        string[] opciones = Object.FindObjectsOfType(typeof(BloqueRespuesta)).Cast<BloqueRespuesta>().Select(b => b.textoRespuesta).ToArray();
        Assert.Equal(new[] { "Led Zeppelin", "Pink Floyd", "Queen", "The Beatles" }, opciones.OrderBy(o => o).ToArray());
        Assert.Equal("1/10", guiTexto("Preguntas"));
        // The countdown reads 19 right after the question appears.
        Assert.Equal("19", guiTexto("Contador"));
        // The id is saved when the question is asked: "1", then "1;2" after the second one.
        Assert.Equal("1", PlayerPrefs.GetString("preguntas_1"));
        responder(true);
        preguntar();
        // La pregunta con imagen: la imagen a la vista y el texto movido y mas chico.
        Assert.True(objeto("Img").activeSelf);
        Assert.Equal(27, objeto("TextoPregunta").GetComponent<GUIText>().fontSize);
        Assert.Equal(0.55f, objeto("TextoPregunta").transform.localPosition.y);
        Assert.Equal("1;2", PlayerPrefs.GetString("preguntas_1"));
    }

    [Fact]
    public void el_historial_se_manda_y_se_borra_pasadas_300_o_cuando_el_panel_lo_pide()
    {
        PlayerPrefs.SetString("preguntas_1", "1;2;3;4;5;6;7;8;9");
        empezarRonda();
        // Quedaban 3 sin ver: el panel completa con vistas y pide borrar.
        Assert.Equal("", PlayerPrefs.GetString("preguntas_1"));
        preguntar();
        Assert.Equal("Que banda grabo \"Paint It Black\"?", GameManager.preguntaActual);
        // After the panel's reset only the id of the newly asked question, "10", is stored.
        Assert.Equal("10", PlayerPrefs.GetString("preguntas_1"));
        hacer("tecla Escape", "esperar 1", "tocar botonSalir", "esperar 2");
        // 301 copies of "1" exceed the 300 limit.
        PlayerPrefs.SetString("preguntas_1", string.Join(";", Enumerable.Repeat("1", 301)));
        hacer("tocar Rock", "esperar 2");
        preguntar();
        // Mas de 300: se borra antes de pedir, asi que vuelve la primera.
        Assert.Equal("Que banda grabo \"Bohemian Rhapsody\"?", GameManager.preguntaActual);
    }

    [Fact]
    public void responder_bien_suma_y_mal_resta_sin_bajar_de_cero_y_vibra()
    {
        hacer("tocar BotonCerrarAd", "esperar 1", "tocar botonSonidosOn", "esperar 1");
        empezarRonda();
        preguntar();
        // A correct answer adds 10 points, 10 coins and one step to the streak.
        hacer("tocar " + GameManager.respuestaCorrecta, "esperar 1");
        Assert.Equal(10, GameManager.puntaje);
        Assert.Equal(10, GameManager.monedas);
        Assert.Equal(1, ControladorBonus.contador);
        Assert.Equal("+10 pts", texto("PuntajeGanado"));
        Assert.Equal("correcto", sprite("Cartel/Mensaje"));
        hacer("esperar 3");
        Assert.Equal("siguiente", sprite("CartelAccion"));
        preguntar();
        responder(false);
        // A wrong answer from 10 drops the score to 0 and shows "-10 pts". A wrong answer from 0
        // shows "0 pts", so the label shows the real change after clamping at zero.
        Assert.Equal(0, GameManager.puntaje);
        Assert.Equal("-10 pts", texto("PuntajeGanado"));
        Assert.Equal(0, ControladorBonus.contador);
        Assert.Equal("incorrecto", sprite("Cartel/Mensaje"));
        // La vibracion sigue a su ajuste, no al del sonido (apagado arriba).
        Assert.Equal(1, veces("Vibracion"));
        preguntar();
        responder(false);
        Assert.Equal(0, GameManager.puntaje);
        Assert.Equal("0 pts", texto("PuntajeGanado"));
    }

    [Fact]
    public void al_acabarse_el_tiempo_cuenta_como_mal_sin_bajar_de_cero()
    {
        empezarRonda();
        jugar(1, 1);
        preguntar();
        // 21 seconds outlasts the 19-second countdown. The timeout counts as wrong, resets the
        // streak and takes no points below zero.
        hacer("esperar 21");
        Assert.Equal("tiempo", sprite("Cartel/Mensaje"));
        Assert.Equal(0, GameManager.puntaje);
        Assert.Equal(0, ControladorBonus.contador);
        hacer("esperar 4");
        preguntar();
        hacer("esperar 21");
        Assert.Equal(0, GameManager.puntaje);
        // The counter stops at "0" once the time has run out.
        Assert.Equal("0", guiTexto("Contador"));
    }

    [Fact]
    public void cinco_seguidas_dan_el_bonus_y_diez_el_mega_bonus()
    {
        empezarRonda();
        // Four correct answers plus this one make a streak of 5: 40 + 10 + a 50 bonus = 100.
        jugar(4, 4);
        preguntar();
        hacer("tocar " + GameManager.respuestaCorrecta, "esperar 1");
        Assert.Equal("X5", objeto("Bonus(Clone)").transform.Find("cantidadBonus").GetComponent<TextMesh>().text);
        Assert.Equal("+50", objeto("Bonus(Clone)").transform.Find("cantidadPuntaje").GetComponent<TextMesh>().text);
        // While the bonus shows, every answer label is emptied.
        Assert.All(Object.FindObjectsOfType(typeof(BloqueRespuesta)), b => Assert.Equal("", ((BloqueRespuesta)b).transform.Find("Opcion").GetComponent<GUIText>().text));
        Assert.Equal(100, GameManager.puntaje);
        hacer("esperar 3");
        jugar(4, 4);
        preguntar();
        hacer("tocar " + GameManager.respuestaCorrecta, "esperar 1");
        Assert.Equal("X10", objeto("BonusMega(Clone)").transform.Find("cantidadBonus").GetComponent<TextMesh>().text);
        Assert.Equal("+100", objeto("BonusMega(Clone)").transform.Find("cantidadPuntaje").GetComponent<TextMesh>().text);
        // Four more correct answers plus this one: 100 + 50 = 150, plus the 100 mega bonus = 250.
        Assert.Equal(250, GameManager.puntaje);
    }

    [Fact]
    public void los_resultados_guardan_todo_desbloquean_y_vuelven_a_las_categorias()
    {
        // The hint help starts at 2 and using one leaves 1, which is checked in PlayerPrefs below.
        PlayerPrefs.SetInt("ayuda_pista", 2);
        empezarRonda();
        preguntar();
        hacer("tocar BloquePista");
        responder(true);
        jugar(9, 9);
        Assert.Equal("Rock", texto("categoriaStats"));
        Assert.Equal("100%", texto("porcentajeCategoria"));
        Assert.Equal("Felicitaciones, has conseguido superar \ntu record en este nivel", texto("TextoFracaso"));
        Assert.True(objeto("incentivoRate").activeSelf);
        // Ten correct answers give 250 points, as in the bonus test.
        Assert.Equal("250", texto("ps"));
        Assert.Equal(1, PlayerPrefs.GetInt("categoria_habilitada_1"));
        Assert.Equal(1, PlayerPrefs.GetInt("categoria_ganada_0"));
        Assert.Equal(100, PlayerPrefs.GetInt("porcentaje_categoria_1"));
        Assert.Equal(250, PlayerPrefs.GetInt("puntaje"));
        // Coins are 10 per correct answer, 100 in all; the bonuses add points only.
        Assert.Equal(100, PlayerPrefs.GetInt("monedas"));
        Assert.Equal(1, PlayerPrefs.GetInt("ayuda_pista"));
        // The banner is removed once when the results appear.
        Assert.Equal(1, veces("AdMob: banner quitado"));
        Assert.Equal(1, veces("Google Play: puntaje 250 en CgkInfCL_pwbEAIQBg"));
        Assert.Equal(1, veces("Google Play: logro CgkInfCL_pwbEAIQAA al 100"));
        hacer("tocar logrosStats", "esperar 1", "tocar leaderboardStats", "esperar 1", "tocar rateStats", "esperar 1");
        Assert.Equal(1, veces("Google Play: logros [CgkInfCL_pwbEAIQAA=100]"));
        Assert.Equal(1, veces("Google Play: tabla CgkInfCL_pwbEAIQBg = 250"));
        Assert.Equal(1, veces("OpenURL: market://details?id=com.zalrovan.AdivinaLaCancion"));
        Assert.Equal(1, PlayerPrefs.GetInt("rate"));
        hacer("tocar siguienteStats", "esperar 3");
        Assert.Equal(ControladorCamara.POSICION_NIVELES, ControladorCamara.POSICION_ACTUAL);
        Assert.False(objeto("Stats(Clone)"));
        Assert.Equal("100%", bloqueCategoria("Rock").transform.Find("porcentajeCategoria").GetComponent<TextMesh>().text);
        Assert.False(bloqueCategoria("Musica Pop").transform.Find("Candado").gameObject.activeSelf);
        // El mega bonus no se vuelve a pagar fuera de la ronda.
        Assert.Equal(250, GameManager.puntaje);
        Assert.Equal(0, veces("Excepcion"));
    }

    [Fact]
    public void setenta_por_ciento_aprueba_y_menos_reprueba_con_la_frase_de_su_record()
    {
        empezarRonda();
        // 7 of 10 is 70%, which passes and unlocks the category. A later 60% fails and keeps the
        // stored 70%, so a lower result does not overwrite the record.
        jugar(10, 7);
        Assert.Equal("70%", texto("porcentajeCategoria"));
        Assert.Equal(1, PlayerPrefs.GetInt("categoria_habilitada_1"));
        hacer("tocar siguienteStats", "esperar 3", "tocar Rock", "esperar 2");
        jugar(10, 6);
        Assert.Equal("Reprobado!", texto("TextoTipoPrueba"));
        Assert.Equal("No has conseguido superar tu record en \neste nivel, pero puedes volver a intentarlo", texto("TextoFracaso"));
        Assert.False(objeto("Stats(Clone)").transform.Find("incentivoRate").gameObject.activeSelf);
        Assert.Equal(70, PlayerPrefs.GetInt("porcentaje_categoria_1"));
    }

    [Fact]
    public void el_intersticial_sale_en_la_presentacion_y_tras_cuatro_preguntas_y_se_reemplaza()
    {
        // One interstitial has been shown by the time the round starts. Because the stub closes it
        // at once, a replacement is requested, which makes 2 requests.
        empezarRonda();
        Assert.Equal(1, veces("AdMob: intersticial mostrado"));
        Assert.Equal(2, veces("AdMob: intersticial pedido"));
        jugar(3, 3);
        Assert.Equal(1, veces("AdMob: intersticial mostrado"));
        jugar(1, 1);
        // The fourth question triggers the second showing; three were not enough.
        Assert.Equal(2, veces("AdMob: intersticial mostrado"));
        // Cada reemplazo se reemplaza a su vez: el siguiente sale tras la novena.
        jugar(5, 5);
        Assert.Equal(3, veces("AdMob: intersticial mostrado"));
        Assert.Equal(4, veces("AdMob: intersticial pedido"));
    }
}
