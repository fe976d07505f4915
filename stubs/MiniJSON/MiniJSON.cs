// Replacement for MiniJSON (the small outside JSON helper the game calls as MiniJSON.jsonEncode/jsonDecode):
// both calls are handed on to System.Text.Json. Decoding gives Dictionary<string,object> for objects,
// List<object> for arrays, double for numbers, string, bool or null; malformed text gives null.
// Encoding gives compact JSON, or null for what System.Text.Json cannot encode.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

public class MiniJSON
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    public static string jsonEncode(object json)
    {
        try
        {
            return JsonSerializer.Serialize(json, options);
        }
        catch (Exception e) when (e is NotSupportedException || e is JsonException
                                  || e is ArgumentException || e is InvalidOperationException)
        {
            return null;
        }
    }

    public static object jsonDecode(string json)
    {
        if (json == null)
        {
            return null;
        }
        try
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return ToObject(document.RootElement);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object ToObject(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                var dictionary = new Dictionary<string, object>();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    dictionary[property.Name] = ToObject(property.Value);
                }
                return dictionary;
            case JsonValueKind.Array:
                var list = new List<object>();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    list.Add(ToObject(item));
                }
                return list;
            case JsonValueKind.Number:
                return element.GetDouble();
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }
}
