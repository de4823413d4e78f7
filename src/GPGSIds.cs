/* ***************
 * Clase que me facilita los ID de google, para poder usarlos siempre y
 * no pasar errores a la hora de escribir, por ejemplo cambios de mayusculas
 * ************** */
public static class GPGSIds
{
    public const string achievement_msica_de_los_90s = "CgkI2YydiecCEAIQBg";
    public const string achievement_reggaeton = "CgkI2YydiecCEAIQAw";
    public const string achievement_msica_de_los_70s = "CgkI2YydiecCEAIQBA";
    public const string achievement_rock = "CgkI2YydiecCEAIQAQ";
    public const string achievement_msica_de_los_80s = "CgkI2YydiecCEAIQBQ";
    public const string achievement_msica_pop = "CgkI2YydiecCEAIQAg";
    public const string achievement_msica_clsica = "CgkI2YydiecCEAIQAA";
    /// <summary>
    /// The leaderboard and achievement ids in the other scripts are literal strings, not these
    /// constants.
    /// </summary>
    public const string leaderboard_tabla_de_clasificacion = "CgkI2YydiecCEAIQCg";
}
