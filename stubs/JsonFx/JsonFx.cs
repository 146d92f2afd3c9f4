// Stand-in for JsonFx as bundled with the A* Pathfinding Project (Pathfinding.Serialization.JsonFx): not the real
// library. It hands on to Newtonsoft.Json (public fields and properties, as JsonFx writes and reads them).
using Newtonsoft.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }

    public class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }
    }
}
