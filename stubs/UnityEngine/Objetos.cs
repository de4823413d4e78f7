// Sustituto del motor Unity (no esta aqui): Object, GameObject, Component, Transform y
// MonoBehaviour, con la jerarquia, la busqueda por nombre y etiqueta, Instantiate, Destroy y
// SendMessage como los usan los scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destruido;
        string nombre;

        public virtual string name { get { return nombre; } set { nombre = value; } }

        internal bool vivo => !destruido;

        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || b.destruido;
            if (b is null) return a.destruido;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object o) { return ReferenceEquals(this, o); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original)
        {
            // Unity can clone any Object and returns a cloned component when given one. This stub
            // casts to GameObject, so any other Object throws InvalidCastException.
            GameObject o = (GameObject)original;
            return Instantiate(original, o.transform.position, o.transform.rotation);
        }

        // Clona el GameObject con sus hijos y componentes, "X(Clone)", y lo pone en la escena.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copia = ((GameObject)original).clonar(null);
            copia.name = original.name + "(Clone)";
            copia.transform.position = position;
            copia.transform.rotation = rotation;
            if (!Motor.construyendo) Motor.activar(copia.transform.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject));
            return copia;
        }

        // Surte efecto al final del frame, o pasados los segundos dados.
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj) Motor.porDestruir.Add((Time.time + t, obj));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            // Only components are searched here, so asking for typeof(GameObject) gives an empty
            // array, unlike Unity, which returns the active GameObjects.
            List<Object> hallados = Motor.objetos.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.componentes).Where(c => type.IsInstanceOfType(c)).Cast<Object>().ToList();
            Array arreglo = Array.CreateInstance(type, hallados.Count);
            for (int i = 0; i < hallados.Count; i++) arreglo.SetValue(hallados[i], i);
            return (Object[])arreglo;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> componentes = new List<Component>();
        internal bool enEscena;
        bool activo = true;

        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, !Motor.construyendoPrefab) { }

        internal GameObject(string nombre, bool escena)
        {
            name = nombre;
            enEscena = escena;
            transform = new Transform { gameObject = this };
            componentes.Add(transform);
            if (enEscena) Motor.objetos.Add(this);
        }

        public bool activeSelf => activo;

        public bool activeInHierarchy => activo && !destruido && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool antes = activeInHierarchy;
            activo = value;
            if (!enEscena || Motor.construyendo || antes == activeInHierarchy) return;
            List<GameObject> grupo = transform.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
            if (value) Motor.activar(grupo);
            else Motor.rutinas.RemoveAll(r => grupo.Contains(r.duenio.gameObject));
        }

        // Los componentes del motor que pide un script y el objeto no tiene se agregan en blanco
        // (el arte no esta aqui); los scripts del proyecto nunca.
        public T GetComponent<T>() where T : Component
        {
            T hallado = componentes.OfType<T>().FirstOrDefault();
            if (hallado == null && (typeof(T) == typeof(Renderer) || typeof(T) == typeof(SpriteRenderer) || typeof(T) == typeof(TextMesh)
                || typeof(T) == typeof(GUIText) || typeof(T) == typeof(Animation)))
            {
                hallado = (T)Activator.CreateInstance(typeof(T));
                agregar(hallado);
            }
            return hallado;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            agregar(c);
            if (c is MonoBehaviour mb && enEscena && !Motor.construyendo) Motor.activar(new[] { mb });
            return c;
        }

        void agregar(Component c)
        {
            c.gameObject = this;
            if (c is MonoBehaviour mb) mb.orden = ++Motor.secuencia;
            componentes.Add(c);
        }

        public void SendMessage(string methodName)
        {
            enviar(methodName, new object[0]);
        }

        public void SendMessage(string methodName, object value)
        {
            enviar(methodName, new[] { value });
        }

        void enviar(string metodo, object[] argumentos)
        {
            bool recibido = false;
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour mb in componentes.OfType<MonoBehaviour>().ToList())
                {
                    recibido |= Motor.llamar(mb, metodo, argumentos) || (argumentos.Length > 0 && Motor.llamar(mb, metodo));
                }
            }
            if (!recibido) Debug.LogError("SendMessage " + metodo + " has no receiver! (" + name + ")");
        }

        public static GameObject Find(string name)
        {
            string[] partes = name.Split('/');
            return Motor.objetos.FirstOrDefault(o => o.activeInHierarchy && o.tieneRuta(partes));
        }

        bool tieneRuta(string[] partes)
        {
            Transform t = transform;
            for (int i = partes.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || t.gameObject.name != partes[i]) return false;
            }
            return true;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }

        /// <summary>
        /// Any tag string is accepted here: a tag that is not defined gives an empty array, and
        /// null from FindGameObjectWithTag, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Motor.objetos.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
        }

        internal GameObject clonar(Transform padre)
        {
            GameObject copia = new GameObject(name, padre == null || padre.gameObject.enEscena) { tag = tag, activo = activo };
            copia.transform.padre = padre;
            padre?.hijos.Add(copia.transform);
            copia.transform.localPosition = transform.localPosition;
            copia.transform.localScale = transform.localScale;
            copia.transform.rotation = transform.rotation;
            foreach (Component c in componentes.Where(c => !(c is Transform)))
            {
                copia.agregar(c.copiar());
            }
            foreach (Transform hijo in transform.hijos) hijo.gameObject.clonar(copia.transform);
            return copia;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        /// <summary>
        /// Read-only in this stub; Unity's Component.tag can also be set.
        /// </summary>
        public string tag => gameObject.tag;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> lista = new List<T>();
            if (includeInactive || gameObject.activeInHierarchy)
            {
                lista.AddRange(gameObject.componentes.OfType<T>());
                foreach (Transform hijo in transform.hijos) lista.AddRange(hijo.GetComponentsInChildren<T>(includeInactive));
            }
            return lista.ToArray();
        }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

        internal virtual Component copiar()
        {
            Component c = (Component)MemberwiseClone();
            c.destruido = false;
            return c;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal int orden;
        internal bool despierto, iniciado;

        public static void print(object message) { Debug.Log(message); }

        // Corre en el acto hasta el primer yield.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Rutina r = new Rutina { duenio = this };
            r.pila.Push(routine);
            Motor.rutinas.Add(r);
            r.avanzar();
            return new Coroutine { rutina = r };
        }

        public Coroutine StartCoroutine(string methodName)
        {
            // Unlike Unity, this always returns null rather than a Coroutine, so the caller cannot
            // yield on it to wait.
            if (!Motor.llamar(this, methodName)) Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public void StopAllCoroutines()
        {
            Motor.rutinas.RemoveAll(r => r.duenio == this);
        }

        public void Invoke(string methodName, float time)
        {
            Motor.invocaciones.Add((Time.time + time, this, methodName));
        }

        internal override Component copiar()
        {
            MonoBehaviour mb = (MonoBehaviour)base.copiar();
            mb.despierto = mb.iniciado = false;
            return mb;
        }
    }

    public class Transform : Component
    {
        internal Transform padre;
        internal List<Transform> hijos = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        internal Vector3 lossyScale => padre == null ? localScale : Vector3.Scale(padre.lossyScale, localScale);

        public Vector3 position
        {
            // Parent rotation plays no part here. A child's world position is its parent's
            // position plus the local position scaled by the parent's lossy scale, and rotation is
            // a plain field. Unity instead rotates local offsets by the parent's rotation and
            // keeps rotation and localRotation apart.
            get { return padre == null ? localPosition : padre.position + Vector3.Scale(padre.lossyScale, localPosition); }
            set
            {
                if (padre == null) { localPosition = value; return; }
                Vector3 escala = padre.lossyScale;
                Vector3 d = value - padre.position;
                localPosition = new Vector3(d.x / noCero(escala.x), d.y / noCero(escala.y), d.z / noCero(escala.z));
            }
        }

        static float noCero(float f) { return f == 0 ? 1 : f; }

        // Conserva la posicion en el mundo.
        public Transform parent
        {
            get { return padre; }
            set
            {
                Vector3 p = position;
                padre?.hijos.Remove(this);
                padre = value;
                padre?.hijos.Add(this);
                position = p;
            }
        }

        // Un hijo que el script busca y la escena no hizo se crea en blanco (el arte no esta aqui).
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string parte in name.Split('/'))
            {
                Transform hijo = t.hijos.FirstOrDefault(h => h.gameObject.name == parte);
                if (hijo == null)
                {
                    hijo = new GameObject(parte, t.gameObject.enEscena).transform;
                    hijo.padre = t;
                    t.hijos.Add(hijo);
                }
                t = hijo;
            }
            return t;
        }

        internal override Component copiar() { throw new InvalidOperationException(); }
    }
}
