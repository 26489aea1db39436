// Stand-in for SimpleJSON, the JSON library: JSON.Parse hands the parsing on to System.Text.Json; a node reads its
// children by key or index; a missing child reads as an empty node (0, "", an empty array).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        protected readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        public JSONNode this[string key]
        {
            get
            {
                return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement child)
                    ? new JSONNode(child) : new JSONNode(default(JsonElement));
            }
        }

        public JSONNode this[int index]
        {
            get { return new JSONNode(index < Count ? element[index] : default(JsonElement)); }
        }

        public int Count
        {
            // Objects count as 0 here; SimpleJSON counts an object's entries.
            get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0; }
        }

        public IEnumerable<JSONNode> Children
        {
            get { return Enumerable.Range(0, Count).Select(i => this[i]); }
        }

        public JSONArray AsArray
        {
            // Wraps any node here; SimpleJSON's AsArray is null for a node that is not an array.
            get { return new JSONArray(element); }
        }

        public string Value
        {
            get
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String:
                        return element.GetString();
                    case JsonValueKind.Undefined:
                    case JsonValueKind.Null:
                        return "";
                    // Objects and arrays give their raw JSON text here; SimpleJSON gives an empty
                    // string for them.
                    default:
                        return element.GetRawText();
                }
            }
        }

        public int AsInt
        {
            get { return double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? (int)d : 0; }
        }

        public static implicit operator int(JSONNode node)
        {
            return node.AsInt;
        }

        public static implicit operator string(JSONNode node)
        {
            return node.Value;
        }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element) : base(element)
        {
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            return new JSONNode(JsonDocument.Parse(json).RootElement);
        }
    }
}
