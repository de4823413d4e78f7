// Sustituto de mMiniJSON (no esta aqui): pasa el trabajo a System.Text.Json y devuelve
// Dictionary<string,object>, List<object>, string, long, double, bool o null.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace mMiniJSON
{
    public static class mJson
    {
        public static object Deserialize(string json)
        {
            using (JsonDocument documento = JsonDocument.Parse(json))
            {
                return convertir(documento.RootElement);
            }
        }

        static object convertir(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => convertir(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(convertir).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
