// Sustituto del motor Unity (no esta aqui): entrada, fisica de un punto, pantalla, tiempo,
// PlayerPrefs en memoria, Application, Resources, el registro, WWW sobre HTTP de verdad, sonido y
// vibracion contados, Social y el puente a Java de Android (sin Android: se anotan las llamadas).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int fingerId;
    }

    public static class Input
    {
        public static int touchCount => Motor.toques.Length;
        public static Touch[] touches => Motor.toques.ToArray();
        public static Touch GetTouch(int index) { return Motor.toques[index]; }
        public static bool GetKey(KeyCode key) { return Motor.teclas.Contains(key); }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // Una prueba de punto: de los colliders activos que contienen el punto, el de centro mas
        // cercano; en un empate, el mas nuevo.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction argument is never read, and the hit box comes from the transform's
            // lossy scale rather than the collider's shape; Unity's Raycast casts along direction
            // against the real collider.
            Collider2D elegido = null;
            float mejor = float.MaxValue;
            foreach (Collider2D c in Motor.objetos.Where(o => o.activeInHierarchy).SelectMany(o => o.componentes.OfType<Collider2D>()))
            {
                Vector3 centro = c.transform.position, escala = c.transform.lossyScale;
                float dx = Math.Abs(origin.x - centro.x), dy = Math.Abs(origin.y - centro.y);
                if (dx > Math.Abs(escala.x) / 2 || dy > Math.Abs(escala.y) / 2) continue;
                if (dx * dx + dy * dy <= mejor)
                {
                    mejor = dx * dx + dy * dy;
                    elegido = c;
                }
            }
            return new RaycastHit2D { collider = elegido };
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; internal set; } = 1;
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> valores = new Dictionary<string, object>();

        public static bool HasKey(string key) { return valores.ContainsKey(key); }
        public static int GetInt(string key) { return valores.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { valores[key] = value; }
        public static string GetString(string key) { return valores.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetString(string key, string value) { valores[key] = value; }
    }

    public static class Application
    {
        /// <summary>
        /// Always false here, while Unity gives true when running inside the Editor.
        /// </summary>
        public static bool isEditor => false;

        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Assembly-CSharp")).FullName; }
        }

        /// <summary>
        /// Only logs the address; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Motor.terminado = true;
        }

        // Construye, al final del frame, la escena que el anfitrion registro con ese nombre.
        public static void LoadLevel(string name) { Motor.escenaPendiente = name; }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Motor.prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Motor.registro.Add(message?.ToString());
            Console.WriteLine(message);
        }

        /// <summary>
        /// Logged as an ordinary message with an Error: prefix, unlike Unity, which records it as
        /// an error entry.
        /// </summary>
        public static void LogError(object message) { Log("Error: " + message); }
    }

    public class HideInInspector : Attribute { }

    public class UnityException : Exception { }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> campos = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { campos.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    // Una peticion HTTP de verdad (GET, o POST de formulario), terminada antes de que la corrutina
    // siga.
    public class WWW
    {
        static HttpClient cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        byte[] bytes = new byte[0];

        public string error { get; private set; }
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture => Texture2D.desdePNG(bytes);

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage r = form == null ? cliente.GetAsync(url).Result : cliente.PostAsync(url, new FormUrlEncodedContent(form.campos)).Result;
                bytes = r.Content.ReadAsByteArrayAsync().Result;
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
            Debug.Log("WWW " + (form == null ? "GET " : "POST ") + url + (error == null ? "" : " -> " + error));
        }
    }

    public class AudioSource
    {
        // No se reproduce: se anota.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("Sonido: " + clip?.name); }
    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs; Unity vibrates the device.
        /// </summary>
        public static void Vibrate() { Debug.Log("Vibracion"); }
    }

    public static class Social
    {
        /// <summary>
        /// Null until a host sets it, so localUser and the other calls throw
        /// NullReferenceException; Unity supplies a default platform when none was set.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }

    // Sin Android: cada objeto anota sus llamadas; startActivity se registra con lo que lleva.
    public class AndroidJavaObject
    {
        internal string clase;
        internal List<string> llamadas = new List<string>();

        public AndroidJavaObject(string className) { clase = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            llamadas.Add(methodName + "(" + string.Join(", ", args) + ")");
            // Returns this object cast to T, so a string or int T throws InvalidCastException;
            // Unity returns the Java method's result.
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            llamadas.Add(methodName + "(" + string.Join(", ", args) + ")");
            Debug.Log("Android " + clase + "." + methodName + ": " + string.Join(", ", args));
        }

        public override string ToString() { return clase + "[" + string.Join(", ", llamadas) + "]"; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(string)) return (T)(object)(clase + "." + fieldName);
            return (T)(object)new AndroidJavaObject(clase + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            AndroidJavaObject resultado = new AndroidJavaObject(clase + "." + methodName);
            resultado.llamadas.Add(string.Join(", ", args));
            return (T)(object)resultado;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }
}

// Los scripts solo hacen using de estos espacios de nombres.
namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
