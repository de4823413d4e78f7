/*
 * Checks the three in-round helps (hint, 50/50 and wildcard) and the coin store that sells more of
 * them. Each test seeds help counts in PlayerPrefs or sets coins directly, opens a Rock round and
 * then taps the help blocks or store buttons. Results come from GameManager statics, the TextMesh
 * counters under each help block and the number of BloqueRespuesta objects still present. The
 * one-help-per-question rule is tested across two questions.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PruebasAyudas : Partida
{
    static string numero(string bloque)
    {
        // Reads the counter text under a help block, the number the player sees.
        return objeto(bloque).transform.Find("Circulo/CantidadVariable").GetComponent<TextMesh>().text;
    }

    static string[] opciones()
    {
        // Collects the text of every remaining answer block; its length is how many options are
        // still on screen.
        return Object.FindObjectsOfType(typeof(BloqueRespuesta)).Cast<BloqueRespuesta>().Select(b => b.textoRespuesta).ToArray();
    }

    [Fact]
    public void la_pista_se_muestra_gasta_una_y_se_oculta_al_terminar_la_pregunta()
    {
        // Two hints are seeded, so using one should leave 1 both in GameManager and on the
        // counter.
        PlayerPrefs.SetInt("ayuda_pista", 2);
        empezarRonda();
        preguntar();
        hacer("tocar BloquePista", "esperar 1");
        Assert.Equal("Su cantante era Freddie Mercury", guiTexto("TextoPista"));
        Assert.Equal(1, GameManager.ayudaPista);
        Assert.Equal("1", numero("BloquePista"));
        responder(true);
        // The hint block is no longer found as active once the question has been answered.
        Assert.Null(objeto("BloqueTextoPista"));
    }

    [Fact]
    public void el_50_50_quita_dos_opciones_incorrectas()
    {
        // With one 50/50, four options become two, the correct "Queen" is still among them, and
        // the count drops to 0.
        PlayerPrefs.SetInt("ayuda_50", 1);
        empezarRonda();
        preguntar();
        hacer("tocar Bloque5050", "esperar 2");
        Assert.Equal(2, opciones().Length);
        Assert.Contains("Queen", opciones());
        Assert.Equal(0, GameManager.ayuda50);
        Assert.Equal("0", numero("Bloque5050"));
    }

    [Fact]
    public void el_comodin_responde_bien_como_un_toque()
    {
        PlayerPrefs.SetInt("ayuda_comodin", 1);
        empezarRonda();
        preguntar();
        hacer("tocar BloqueComodin", "esperar 1");
        // The wildcard scores like a correct tap: 10 points, one bonus count and the "correcto"
        // banner.
        Assert.Equal(10, GameManager.puntaje);
        Assert.Equal(1, ControladorBonus.contador);
        Assert.Equal("correcto", sprite("Cartel/Mensaje"));
        Assert.Equal(0, GameManager.ayudaComodin);
        Assert.Equal("0", numero("BloqueComodin"));
    }

    [Fact]
    public void sin_ayudas_suena_el_error_y_una_sola_ayuda_por_pregunta()
    {
        PlayerPrefs.SetInt("ayuda_pista", 1);
        PlayerPrefs.SetInt("ayuda_50", 1);
        empezarRonda();
        preguntar();
        // The wildcard is not seeded, so tapping it only plays the error sound and all four
        // options remain.
        hacer("tocar BloqueComodin", "esperar 1");
        Assert.Equal(1, veces("Sonido: error"));
        Assert.Equal(4, opciones().Length);
        // The hint is used first, so the 50/50 that follows changes nothing and its count stays at
        // 1.
        hacer("tocar BloquePista", "esperar 1", "tocar Bloque5050", "esperar 2");
        Assert.Equal(4, opciones().Length);
        Assert.Equal(1, GameManager.ayuda50);
        responder(true);
        preguntar();
        // On the next question the same 50/50 works again, which shows the limit is one help per
        // question.
        hacer("tocar Bloque5050", "esperar 2");
        Assert.Equal(2, opciones().Length);
    }

    [Fact]
    public void la_tienda_canjea_con_monedas_suficientes_y_se_cierra_con_boton_o_escape()
    {
        empezarRonda();
        // Coins are set after the round opens: 150 covers the 100-coin hint offer but, once it is
        // bought, not the 200-coin wildcard.
        GameManager.monedas = 150;
        hacer("tocar BannerStore", "esperar 2");
        Assert.Equal("Disponible : 150", texto("saldoDisponible"));
        Assert.Equal("Comodin", objeto("BloqueStoreComodin").transform.Find("textoTipoBloque").GetComponent<TextMesh>().text);
        Assert.Equal("200", objeto("BloqueStoreComodin").transform.Find("textoPrecio").GetComponent<TextMesh>().text);
        Assert.Null(objeto("BotonSettings"));
        hacer("tocar BloqueStorePistas/BotonCanjear", "esperar 1");
        Assert.Equal("Canje realizado!", texto("mensaje"));
        // Buying the hint offer leaves 150 - 100 = 50 coins, and 0 + 3 hints gives 3.
        Assert.Equal(50, GameManager.monedas);
        Assert.Equal(3, GameManager.ayudaPista);
        Assert.Equal("3", numero("BloquePista"));
        Assert.Equal("Disponible : 50", texto("saldoDisponible"));
        hacer("tocar BloqueStoreComodin/BotonCanjear", "esperar 1");
        Assert.Equal("No tienes suficientes monedas", texto("mensaje"));
        Assert.Equal(0, GameManager.ayudaComodin);
        hacer("tocar BotonCerrarStore", "esperar 2");
        Assert.Null(objeto("Store(Clone)"));
        Assert.True(objeto("BotonSettings").activeSelf);
        Assert.True(objeto("CartelAccion").activeSelf);
        Assert.False(GameManager.popup);
        // Escape closes the store without opening the exit popup and gives taps back to the game.
        hacer("tocar BannerStore", "esperar 2", "tecla Escape", "esperar 2");
        Assert.Null(objeto("Store(Clone)"));
        Assert.Null(objeto("PopupSalir(Clone)"));
        Assert.True(GameManager.clickHabilitado);
    }
}
