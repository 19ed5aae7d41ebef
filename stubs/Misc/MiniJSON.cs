// Stand-in for the MiniJSON script: JSON text to and from Hashtable, ArrayList, string, double, bool and null.
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class MiniJSON
{
    static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static object jsonDecode(string json)
    {
        if (json == null) return null;
        try
        {
            using (var doc = JsonDocument.Parse(json)) return ToValue(doc.RootElement);
        }
        catch (JsonException) { return null; }
    }

    public static string jsonEncode(object json)
    {
        var sb = new StringBuilder();
        Write(json, sb);
        return sb.ToString();
    }

    static object ToValue(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var table = new Hashtable();
                foreach (var p in e.EnumerateObject()) table[p.Name] = ToValue(p.Value);
                return table;
            case JsonValueKind.Array:
                var list = new ArrayList();
                foreach (var item in e.EnumerateArray()) list.Add(ToValue(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    static void Write(object value, StringBuilder sb)
    {
        switch (value)
        {
            case null: sb.Append("null"); break;
            case string s: sb.Append(JsonSerializer.Serialize(s, plain)); break;
            case bool b: sb.Append(b ? "true" : "false"); break;
            case char c: Write(c.ToString(), sb); break;
            case IDictionary dict:
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in dict)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(entry.Key.ToString(), sb);
                    sb.Append(':');
                    Write(entry.Value, sb);
                }
                sb.Append('}');
                break;
            case IEnumerable items:
                sb.Append('[');
                bool firstItem = true;
                foreach (var item in items)
                {
                    if (!firstItem) sb.Append(',');
                    firstItem = false;
                    Write(item, sb);
                }
                sb.Append(']');
                break;
            default:
                if (value.GetType().IsPrimitive || value is decimal) sb.Append(System.Convert.ToString(value, CultureInfo.InvariantCulture));
                else Write(value.ToString(), sb);
                break;
        }
    }
}
