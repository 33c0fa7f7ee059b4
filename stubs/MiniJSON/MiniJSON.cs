// Stand-in for the older MiniJSON script (jsonDecode into Hashtable and ArrayList) that the time
// query uses; the parsing is handed on to System.Text.Json. The Facebook SDK's MiniJSON uses the
// same conversion into Dictionary and List.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

public class MiniJSON
{
    /// <summary>A Hashtable, ArrayList, string, double, bool or null; null for text that is not JSON.</summary>
    public static object jsonDecode(string json)
    {
        return JsonTree.Parse(json, true);
    }
}

internal static class JsonTree
{
    internal static object Parse(string json, bool legacy)
    {
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return Convert(doc.RootElement, legacy);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object Convert(JsonElement e, bool legacy)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                IDictionary map = legacy ? (IDictionary)new Hashtable() : new Dictionary<string, object>();
                foreach (JsonProperty p in e.EnumerateObject()) map[p.Name] = Convert(p.Value, legacy);
                return map;
            case JsonValueKind.Array:
                IList list = legacy ? (IList)new ArrayList() : new List<object>();
                foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item, legacy));
                return list;
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Number:
                long l;
                if (!legacy && e.TryGetInt64(out l)) return l;
                return e.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }
}
