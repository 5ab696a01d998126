/*
 * Turns plain values to JSON and back. Read back, arrays are object[], whole numbers that fit are
 * boxed ints (other numbers double), objects are Dictionary<string, object>.
 */
using System.Collections.Generic;
using System.Text.Json;

public class JsonParseClass
{
    public static string jsonSerializeObject(object obj)
    {
        return JsonSerializer.Serialize(obj);
    }

    public static object jsonDeserializeObject(string json)
    {
        // The whole tree becomes plain objects before the document is disposed. Invalid JSON
        // throws from Parse.
        using (JsonDocument document = JsonDocument.Parse(json))
        {
            return toObject(document.RootElement);
        }
    }

    private static object toObject(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Array:
                object[] array = new object[element.GetArrayLength()];
                int i = 0;
                foreach (JsonElement item in element.EnumerateArray())
                {
                    array[i++] = toObject(item);
                }
                return array;
            case JsonValueKind.Object:
                Dictionary<string, object> dic = new Dictionary<string, object>();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    // When a property name repeats, the last value wins.
                    dic[property.Name] = toObject(property.Value);
                }
                return dic;
            case JsonValueKind.Number:
                int intValue;
                // 42 gives a boxed int, while 1.5 or 3000000000 gives a double.
                if (element.TryGetInt32(out intValue))
                {
                    return intValue;
                }
                return element.GetDouble();
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                // JSON null gives null.
                return null;
        }
    }
}
