// Sustituto del motor Unity (no esta aqui): los componentes del motor que tocan los scripts.
// No se dibuja nada: los renderers guardan lo que se les pone, y los limites de un renderer o
// collider son un cuadrado de 1x1 centrado en el objeto y escalado por su escala en el mundo.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class Material
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material material = new Material();

        public Bounds bounds
        {
            get
            {
                Vector3 escala = transform.lossyScale;
                return new Bounds { center = transform.position, size = new Vector3(System.Math.Abs(escala.x), System.Math.Abs(escala.y), 0) };
            }
        }

        internal override Component copiar()
        {
            Renderer r = (Renderer)base.copiar();
            r.material = new Material { color = material.color };
            return r;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
    }

    public class GUIText : Component
    {
        public string text = "";
        public int fontSize;
        public TextAnchor anchor;
        public TextAlignment alignment;
    }

    public class Collider2D : Component { }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        float unidadesPorPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            // Unlike Unity, where the input z is a distance in front of the camera and shifts the
            // result's z, this stub passes position.z through unchanged and ignores camera
            // rotation.
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unidadesPorPixel, c.y + (position.y - Screen.height / 2f) * unidadesPorPixel, position.z);
        }

        /// <summary>
        /// Unity's version is public and gives the distance from the camera as z. This one is
        /// internal, ignores camera rotation and always gives z 0.
        /// </summary>
        internal Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / unidadesPorPixel + Screen.width / 2f, (position.y - c.y) / unidadesPorPixel + Screen.height / 2f, 0);
        }
    }

    public class AnimationState
    {
        public float speed = 1;
        public float length = Animation.DURACION_CLIP;
        internal float tiempo;
        internal bool reproduciendo;

        public float normalizedTime { get { return tiempo / length; } set { tiempo = value * length; } }
    }

    // Los clips no estan aqui: cada uno dura DURACION_CLIP y corre en tiempo de juego. Al terminar,
    // el objeto recibe el mensaje que el anfitrion registro para ese clip.
    public class Animation : Component
    {
        public const float DURACION_CLIP = 0.5f;

        // El clip por defecto (el que corre Play()) y si corre solo al activarse el objeto.
        public string clipPorDefecto;
        public bool reproducirAlActivar;
        Dictionary<string, AnimationState> estados = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                if (!estados.ContainsKey(name)) estados[name] = new AnimationState();
                return estados[name];
            }
        }

        public bool Play()
        {
            return clipPorDefecto != null && Play(clipPorDefecto);
        }

        /// <summary>
        /// This stub always returns true, even for a clip name it has never seen, and leaves other
        /// playing clips running. Unity returns false when there is no such clip, and by default
        /// stops the other clips on the same layer.
        /// </summary>
        public bool Play(string animation)
        {
            AnimationState e = this[animation];
            if (e.speed < 0 && e.tiempo <= 0) e.tiempo = e.length;
            e.reproduciendo = true;
            return true;
        }

        internal void avanzar(float dt)
        {
            if (reproducirAlActivar)
            {
                reproducirAlActivar = false;
                Play();
            }
            foreach (KeyValuePair<string, AnimationState> par in estados.ToList())
            {
                AnimationState e = par.Value;
                if (!e.reproduciendo) continue;
                e.tiempo += dt * e.speed;
                if (e.tiempo < e.length && e.tiempo > 0) continue;
                e.reproduciendo = false;
                e.tiempo = 0;
                if (Motor.finesDeClip.TryGetValue(par.Key, out string mensaje)) gameObject.SendMessage(mensaje);
            }
        }

        internal override Component copiar()
        {
            Animation a = (Animation)base.copiar();
            a.estados = estados.ToDictionary(p => p.Key, p => new AnimationState { speed = p.Value.speed, length = p.Value.length });
            return a;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // Unlike Unity, rect, pivot and pixelsPerUnit are ignored: the sprite only keeps the
            // texture and takes its name.
            return new Sprite { texture = texture, name = texture?.name };
        }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The format and mipmap arguments are ignored here.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        /// <summary>
        /// Empty in this stub, while Unity copies pixels from the active render target. Apply below
        /// likewise does nothing.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        // Un PNG de verdad, de su tamano, en negro (no hay pantalla que leer).
        public byte[] EncodeToPNG()
        {
            MemoryStream comprimido = new MemoryStream();
            using (ZLibStream z = new ZLibStream(comprimido, CompressionLevel.Fastest, true))
            {
                z.Write(new byte[(width * 3 + 1) * height]);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] cabecera = new byte[13];
            entero(cabecera, 0, (uint)width);
            entero(cabecera, 4, (uint)height);
            cabecera[8] = 8;
            cabecera[9] = 2;
            bloque(png, "IHDR", cabecera);
            bloque(png, "IDAT", comprimido.ToArray());
            bloque(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void bloque(MemoryStream png, string tipo, byte[] datos)
        {
            byte[] largo = new byte[4], crc = new byte[4];
            byte[] contenido = Encoding.ASCII.GetBytes(tipo).Concat(datos).ToArray();
            uint c = 0xFFFFFFFF;
            foreach (byte b in contenido)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            entero(largo, 0, (uint)datos.Length);
            entero(crc, 0, ~c);
            png.Write(largo);
            png.Write(contenido);
            png.Write(crc);
        }

        static void entero(byte[] destino, int i, uint valor)
        {
            destino[i] = (byte)(valor >> 24);
            destino[i + 1] = (byte)(valor >> 16);
            destino[i + 2] = (byte)(valor >> 8);
            destino[i + 3] = (byte)valor;
        }

        // El tamano sale de la cabecera IHDR de un PNG.
        internal static Texture2D desdePNG(byte[] datos)
        {
            if (datos.Length < 24 || datos[1] != 'P' || datos[2] != 'N' || datos[3] != 'G') return new Texture2D(0, 0);
            return new Texture2D(datos[16] << 24 | datos[17] << 16 | datos[18] << 8 | datos[19], datos[20] << 24 | datos[21] << 16 | datos[22] << 8 | datos[23]);
        }
    }

    public class AudioClip : Object { }
}
