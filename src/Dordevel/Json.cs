/*
 * Walks the parsed JsonElement tree recursively and copies it into plain values. The results
 * outlive the JsonDocument, which is disposed before Deserialize returns.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace Dordevel.Ads {
    /// <summary>
    /// Reads JSON into Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long or double, bool
    /// and null; null where the text is not JSON.
    /// </summary>
    public static class Json {
        public static object Deserialize(string json) {
            // Null input returns null without parsing.
            if (json == null) return null;
            try {
                using (JsonDocument doc = JsonDocument.Parse(json)) {
                    return Read(doc.RootElement);
                }
            }
            catch (JsonException) {
                // Only a JsonException is caught; any other exception from parsing reaches the
                // caller.
                return null;
            }
        }

        private static object Read(JsonElement e) {
            switch (e.ValueKind) {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    // The indexer overwrites, so when an object has duplicate keys the last value
                    // wins.
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Read(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement i in e.EnumerateArray()) list.Add(Read(i));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    // A number that fits a long comes back as a long, any other as a double: 3
                    // gives 3L, while 3.5 or 1e30 give a double.
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
