// Sustituto del motor Unity (no esta aqui): el bucle de frames, el ciclo de vida de los scripts,
// las corrutinas, las escenas y prefabs que registra el anfitrion, y el mango del anfitrion
// (reiniciar, correr frames, tocar, arrastrar, pulsar una tecla).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Motor
    {
        const float DURACION_FRAME = 1f / 30;

        // Lineas que el juego y los sustitutos registran, en orden.
        public static List<string> registro = new List<string>();
        // Se llama tras cargar una escena (Awake y OnEnable ya corridos), con su nombre.
        public static Action<string> alCargarEscena;
        // Application.Quit lo pone en true.
        public static bool terminado;

        internal static List<GameObject> objetos = new List<GameObject>();
        internal static List<Rutina> rutinas = new List<Rutina>();
        internal static List<(float hora, MonoBehaviour mb, string metodo)> invocaciones = new List<(float, MonoBehaviour, string)>();
        internal static List<(float hora, Object obj)> porDestruir = new List<(float, Object)>();
        internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static Dictionary<string, Action> escenas = new Dictionary<string, Action>();
        internal static Dictionary<string, string> finesDeClip = new Dictionary<string, string>();
        internal static bool construyendo, construyendoPrefab;
        internal static string escenaPendiente;
        internal static int frameActual, secuencia;
        internal static Touch[] toques = new Touch[0];
        internal static HashSet<KeyCode> teclas = new HashSet<KeyCode>();

        public static void reiniciar()
        {
            registro.Clear();
            objetos.Clear(); rutinas.Clear(); invocaciones.Clear(); porDestruir.Clear();
            prefabs.Clear(); escenas.Clear(); finesDeClip.Clear();
            alCargarEscena = null; terminado = false; escenaPendiente = null;
            construyendo = construyendoPrefab = false;
            frameActual = 0; toques = new Touch[0]; teclas.Clear();
            Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
            Screen.width = 720; Screen.height = 1280;
            PlayerPrefs.valores.Clear();
            Social.Active = null;
        }

        public static void registrarEscena(string nombre, Action construir)
        {
            escenas[nombre] = construir;
        }

        // Construye el prefab ahora, fuera de la escena: no corre nada hasta instanciarlo.
        public static void registrarPrefab(string nombre, Func<GameObject> construir)
        {
            construyendo = construyendoPrefab = true;
            try { prefabs[nombre] = construir(); }
            finally { construyendo = construyendoPrefab = false; }
        }

        // Mensaje que recibe el objeto cuando termina el clip (los eventos de animacion de Unity).
        public static void registrarFinDeClip(string clip, string mensaje)
        {
            finesDeClip[clip] = mensaje;
        }

        public static void frame()
        {
            frame(new Touch[0]);
        }

        public static void esperar(float segundos)
        {
            for (int i = 0; i < Mathf.Round(segundos / DURACION_FRAME); i++)
            {
                frame();
            }
        }

        // Un toque en el centro del objeto: un frame Began y otro Ended en el mismo punto.
        public static void tocar(GameObject objeto)
        {
            Vector2 punto = Camera.main.WorldToScreenPoint(objeto.transform.position);
            frame(new[] { new Touch { position = punto, phase = TouchPhase.Began } });
            frame(new[] { new Touch { position = punto, phase = TouchPhase.Ended } });
        }

        // Arrastra la pantalla dy unidades del mundo, desde el borde izquierdo, en diez frames.
        public static void arrastrar(float dy)
        {
            Vector2 inicio = new Vector2(2, Screen.height / 2f);
            float pixeles = dy * Screen.height / (2 * Camera.main.orthographicSize);
            frame(new[] { new Touch { position = inicio, phase = TouchPhase.Began } });
            for (int i = 1; i <= 10; i++)
            {
                frame(new[] { new Touch { position = inicio + new Vector2(0, pixeles * i / 10), phase = TouchPhase.Moved } });
            }
            frame(new[] { new Touch { position = inicio + new Vector2(0, pixeles), phase = TouchPhase.Ended } });
        }

        public static void tecla(KeyCode codigo)
        {
            teclas.Add(codigo);
            frame();
        }

        /// <summary>
        /// Unlike Unity, each frame advances time by a fixed 1/30 s scaled by timeScale, not by
        /// real elapsed time. Only Start and Update are called on scripts, so FixedUpdate and
        /// LateUpdate never run here.
        /// </summary>
        static void frame(Touch[] entrada)
        {
            frameActual++;
            toques = entrada;
            Time.deltaTime = DURACION_FRAME * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour mb in scripts())
            {
                if (mb.vivo && mb.despierto && !mb.iniciado && mb.gameObject.activeInHierarchy)
                {
                    mb.iniciado = true;
                    llamar(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in scripts())
            {
                if (mb.vivo && mb.iniciado && mb.gameObject.activeInHierarchy)
                {
                    llamar(mb, "Update");
                }
            }
            foreach (var inv in invocaciones.Where(i => i.hora <= Time.time).ToList())
            {
                invocaciones.Remove(inv);
                if (inv.mb.vivo) llamar(inv.mb, inv.metodo);
            }
            foreach (Rutina r in rutinas.ToList())
            {
                if (r.lista(false)) r.avanzar();
            }
            foreach (GameObject o in objetos.ToList())
            {
                if (o.activeInHierarchy)
                {
                    foreach (Animation a in o.componentes.OfType<Animation>().ToList()) a.avanzar(Time.deltaTime);
                }
            }
            foreach (Rutina r in rutinas.ToList())
            {
                if (r.lista(true)) r.avanzar();
            }
            rutinas.RemoveAll(r => r.terminada);
            foreach (var d in porDestruir.Where(d => d.hora <= Time.time).ToList())
            {
                porDestruir.Remove(d);
                destruirYa(d.obj);
            }
            toques = new Touch[0];
            teclas.Clear();
            if (escenaPendiente != null)
            {
                string nombre = escenaPendiente;
                escenaPendiente = null;
                cargarEscena(nombre);
            }
        }

        static void cargarEscena(string nombre)
        {
            foreach (GameObject o in objetos.ToList()) destruirYa(o);
            rutinas.Clear(); invocaciones.Clear(); porDestruir.Clear();
            construyendo = true;
            try { escenas[nombre](); }
            finally { construyendo = false; }
            activar(objetos);
            Debug.Log("Escena cargada: " + nombre);
            alCargarEscena?.Invoke(nombre);
        }

        // Los scripts vivos de la escena, en el orden en que se agregaron.
        static List<MonoBehaviour> scripts()
        {
            return objetos.SelectMany(o => o.componentes.OfType<MonoBehaviour>()).OrderBy(mb => mb.orden).ToList();
        }

        // Awake (la primera vez) y OnEnable de los scripts activos de esos objetos, en orden de alta.
        internal static void activar(IEnumerable<GameObject> grupo)
        {
            activar(grupo.SelectMany(o => o.componentes.OfType<MonoBehaviour>()));
        }

        internal static void activar(IEnumerable<MonoBehaviour> scripts)
        {
            foreach (MonoBehaviour mb in scripts.OrderBy(mb => mb.orden).ToList())
            {
                if (!mb.vivo || !mb.gameObject.activeInHierarchy) continue;
                if (!mb.despierto)
                {
                    mb.despierto = true;
                    llamar(mb, "Awake");
                }
                if (mb.vivo && mb.gameObject.activeInHierarchy) llamar(mb, "OnEnable");
            }
        }

        internal static void destruirYa(Object obj)
        {
            if (obj.destruido) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                obj.destruido = true;
                ((Component)obj).gameObject.componentes.Remove((Component)obj);
                rutinas.RemoveAll(r => r.duenio == obj);
                return;
            }
            foreach (Transform hijo in go.transform.hijos.ToList()) destruirYa(hijo.gameObject);
            go.destruido = true;
            foreach (Component c in go.componentes) c.destruido = true;
            rutinas.RemoveAll(r => r.duenio.gameObject == go);
            objetos.Remove(go);
            go.transform.parent = null;
        }

        internal static MethodInfo metodo(Type tipo, string nombre, int parametros)
        {
            for (Type t = tipo; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == nombre && x.GetParameters().Length == parametros);
                if (m != null) return m;
            }
            return null;
        }

        // Llama al metodo por nombre; un IEnumerator se corre como corrutina. Como en Unity, una
        // excepcion se registra y el juego sigue.
        internal static bool llamar(MonoBehaviour mb, string nombre, params object[] argumentos)
        {
            MethodInfo m = metodo(mb.GetType(), nombre, argumentos.Length);
            if (m == null) return false;
            try
            {
                if (m.Invoke(mb, argumentos) is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                excepcion(ex.InnerException);
            }
            return true;
        }

        internal static void excepcion(Exception ex)
        {
            Debug.LogError("Excepcion: " + ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal Rutina rutina;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float segundos;
        public WaitForSeconds(float seconds) { segundos = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    internal class Rutina
    {
        internal MonoBehaviour duenio;
        internal Stack<IEnumerator> pila = new Stack<IEnumerator>();
        internal bool terminada, alFinalDelFrame;
        internal int frameEspera;
        internal float hasta;
        internal Rutina esperando;

        internal bool lista(bool finalDelFrame)
        {
            if (terminada || alFinalDelFrame != finalDelFrame || !duenio.vivo || !duenio.gameObject.activeInHierarchy) return false;
            if (esperando != null) return esperando.terminada;
            return finalDelFrame || (Motor.frameActual > frameEspera && Time.time >= hasta);
        }

        internal void avanzar()
        {
            esperando = null; alFinalDelFrame = false; hasta = 0;
            while (pila.Count > 0)
            {
                IEnumerator actual = pila.Peek();
                bool sigue;
                try { sigue = actual.MoveNext(); }
                catch (Exception ex) { Motor.excepcion(ex); break; }
                if (!sigue) { pila.Pop(); continue; }
                object y = actual.Current;
                if (y is IEnumerator anidada) { pila.Push(anidada); continue; }
                frameEspera = Motor.frameActual;
                if (y is WaitForSeconds w) hasta = Time.time + w.segundos;
                else if (y is WaitForEndOfFrame) alFinalDelFrame = true;
                else if (y is Coroutine c) esperando = c.rutina;
                return;
            }
            terminada = true;
        }
    }
}
