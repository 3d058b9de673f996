// Stand-in for the game servers' JSON handling: JSON text <-> Hashtable / ArrayList / string / number.
using System.Collections;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace GameServer {
    public static class JsonHash {
        static readonly JsonDocumentOptions ReadOptions = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // Objects become Hashtables, arrays ArrayLists, numbers long (or double), true/false bool, null null.
        public static object Parse(string text) {
            using (var doc = JsonDocument.Parse(text, ReadOptions)) return From(doc.RootElement);
        }

        public static string Write(object value) {
            return JsonSerializer.Serialize(value, WriteOptions);
        }

        static object From(JsonElement e) {
            switch (e.ValueKind) {
                case JsonValueKind.Object:
                    var ht = new Hashtable();
                    foreach (var p in e.EnumerateObject()) ht[p.Name] = From(p.Value);
                    return ht;
                case JsonValueKind.Array:
                    var list = new ArrayList();
                    foreach (var item in e.EnumerateArray()) list.Add(From(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
