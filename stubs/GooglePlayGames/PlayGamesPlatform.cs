// Sustituto del plug-in Google Play Games (no esta aqui): el inicio de sesion, los logros y la
// tabla quedan en memoria y se registran; no hay servidor de Google.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance = new PlayGamesPlatform();
        // Solo una prueba lo pone en true, para que el inicio de sesion se rechace.
        public static bool rechazarInicio;

        Dictionary<string, long> puntajes = new Dictionary<string, long>();
        Dictionary<string, double> logros = new Dictionary<string, double>();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("Google Play: inicio de sesion " + (rechazarInicio ? "rechazado" : "aceptado"));
            callback(!rechazarInicio);
        }

        public void SignOut()
        {
            Debug.Log("Google Play: sesion cerrada");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            puntajes[board] = score;
            Debug.Log("Google Play: puntaje " + score + " en " + board);
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            logros[achievementID] = progress;
            Debug.Log("Google Play: logro " + achievementID + " al " + progress);
            callback(true);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Google Play: logros [" + string.Join(", ", logros.Select(l => l.Key + "=" + l.Value)) + "]");
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Debug.Log("Google Play: tabla " + leaderboardId + " = " + (puntajes.TryGetValue(leaderboardId, out long p) ? p.ToString() : "sin puntaje"));
        }
    }
}

// Declaraciones vacias de los tipos que nombra src/Com/Google/Android/Gms/Common/Api/Stats.cs.
namespace GooglePlayGames.Native
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
    public class Stats_LoadPlayerStatsResultObject { }
}
