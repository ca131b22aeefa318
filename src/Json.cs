/*
 * Turns JSON text into plain Dictionary, List and primitive trees that the data classes read, and
 * serializes objects back with System.Text.Json. Deserialize returns null for empty or malformed
 * input instead of throwing.
 */
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// JSON读写：对象为Dictionary&lt;string, object&gt;，数组为List&lt;object&gt;，
/// 整数能放进int时为int，否则为long，小数为double
/// </summary>
public class Json
{
    public static object Deserialize(string json)
    {
        if (string.IsNullOrEmpty(json))
            return null;
        try
        {
            // ToObject runs inside the using block, so every value is read into plain objects
            // before the document is disposed.
            using (JsonDocument doc = JsonDocument.Parse(json))
                return ToObject(doc.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    public static string Serialize(object obj)
    {
        return JsonSerializer.Serialize(obj);
    }

    private static object ToObject(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // If a key repeats, the later value overwrites the earlier one.
                foreach (JsonProperty p in e.EnumerateObject())
                    dict[p.Name] = ToObject(p.Value);
                return dict;
            case JsonValueKind.Array:
                List<object> list = new List<object>();
                foreach (JsonElement item in e.EnumerateArray())
                    list.Add(ToObject(item));
                return list;
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Number:
                int i;
                long l;
                // The checks run from narrowest to widest: 42 gives an int, 3000000000 a long, and
                // 1.5 a double.
                if (e.TryGetInt32(out i)) return i;
                if (e.TryGetInt64(out l)) return l;
                return e.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            // A JSON null becomes null.
            default:
                return null;
        }
    }
}
