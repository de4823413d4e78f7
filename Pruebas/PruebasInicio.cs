using System.Linq;
using UnityEngine;
using Xunit;

public class PruebasInicio : Partida
{
    [Fact]
    public void J1_el_splash_lleva_a_la_presentacion_con_anuncios_y_analitica()
    {
        Assert.True(objeto("Presentacion").activeInHierarchy);
        Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
        Assert.Equal(2, veces("AdMob: banner pedido"));
        Assert.Equal(1, veces("AdMob: intersticial pedido"));
        Assert.Equal(1, veces("AdMob: video con recompensa pedido"));
        Assert.Equal(1, veces("Analytics: progress percent=0.4"));
        Assert.Equal(0, veces("Excepcion"));
    }

    [Fact]
    public void J28_la_alerta_se_muestra_arriba_escalada_y_se_va_a_los_30_segundos()
    {
        Screen.width = 1080;
        Alerta.mostrarAlerta("Hola");
        GUIText alerta = Object.FindObjectsOfType(typeof(GUIText)).Cast<GUIText>().Single(g => g.text == "Hola");
        Assert.Equal(20, alerta.fontSize);
        Assert.Equal(0.9f, alerta.transform.position.y);
        Motor.esperar(29);
        Assert.True(alerta.gameObject);
        Motor.esperar(1.5f);
        Assert.False(alerta.gameObject);
    }
}
