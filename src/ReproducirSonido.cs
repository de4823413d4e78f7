using UnityEngine;

/*Clase que se encarga de reproducir el sonido que vaya correspondiendo en cada oportunidad
 * Se encarga solo de reproducir un sonido y colocarlo en la posicion del objeto que guarda el script
 */
public class ReproducirSonido
{
    /// <summary>
    /// Plays the clip only when the sound setting is 1, so 0 mutes every button sound routed
    /// through here.
    /// </summary>
    public static void sonido(AudioClip sonido, Vector3 posicion)
    {
        if (GameManager.sonidos == 1)
        {
            AudioSource.PlayClipAtPoint(sonido, posicion);
        }
    }
}
