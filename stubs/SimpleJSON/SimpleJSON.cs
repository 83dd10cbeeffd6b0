// Stand-in for the SimpleJSON library (namespace SimpleJSON: JSON.Parse, JSONNode and its kinds
// JSONObject, JSONArray, JSONString, JSONNumber, JSONBool, JSONNull). The parsing is handed to
// System.Text.Json; JSON.Parse gives null for text that is not JSON. As in SimpleJSON, a missing key
// or index gives a placeholder node whose Value is "" and which compares equal to null.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON {
    public abstract class JSONNode {
        /// <summary>
        /// The indexers here are read-only, as are Value and the other properties. SimpleJSON also
        /// gives them setters, and there, assigning through the placeholder node that a missing key
        /// returns adds the value to the parent node.
        /// </summary>
        public virtual JSONNode this[int aIndex] {
            get { return new JSONLazyCreator(); }
        }

        public virtual JSONNode this[string aKey] {
            get { return new JSONLazyCreator(); }
        }

        public virtual string Value {
            get { return string.Empty; }
        }

        public virtual int Count { get { return 0; } }

        public virtual bool IsNumber { get { return false; } }
        public virtual bool IsString { get { return false; } }
        public virtual bool IsBoolean { get { return false; } }
        public virtual bool IsNull { get { return false; } }
        public virtual bool IsArray { get { return false; } }
        public virtual bool IsObject { get { return false; } }

        public virtual void Add(string aKey, JSONNode aItem) {
        }

        public virtual void Add(JSONNode aItem) {
            Add(null, aItem);
        }

        /// <summary>The items of an array or the values of an object.</summary>
        public virtual IEnumerable<JSONNode> Children {
            get { yield break; }
        }

        public virtual bool AsBool {
            get {
                bool v;
                return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value);
            }
        }

        public JSONObject AsObject { get { return this as JSONObject; } }

        private static bool IsNullLike(object o) {
            return ReferenceEquals(o, null) || o is JSONNull || o is JSONLazyCreator;
        }

        public static bool operator ==(JSONNode a, object b) {
            if (ReferenceEquals(a, b)) {
                return true;
            }
            bool aIsNull = IsNullLike(a);
            bool bIsNull = IsNullLike(b);
            if (aIsNull && bIsNull) {
                return true;
            }
            return !aIsNull && a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b) {
            return !(a == b);
        }

        public override bool Equals(object obj) {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }

    public class JSONArray : JSONNode {
        private readonly List<JSONNode> list = new List<JSONNode>();

        public override bool IsArray { get { return true; } }
        public override int Count { get { return list.Count; } }

        public override JSONNode this[int aIndex] {
            get {
                if (aIndex < 0 || aIndex >= list.Count) {
                    return new JSONLazyCreator();
                }
                return list[aIndex];
            }
        }

        public override void Add(string aKey, JSONNode aItem) {
            list.Add(aItem == null ? new JSONNull() : aItem);
        }

        public override IEnumerable<JSONNode> Children {
            get {
                foreach (var n in list) {
                    yield return n;
                }
            }
        }
    }

    public class JSONObject : JSONNode {
        private readonly OrderedDictionary<string, JSONNode> dict = new OrderedDictionary<string, JSONNode>();

        public override bool IsObject { get { return true; } }
        public override int Count { get { return dict.Count; } }

        public override JSONNode this[string aKey] {
            get {
                JSONNode n;
                if (aKey != null && dict.TryGetValue(aKey, out n)) {
                    return n;
                }
                return new JSONLazyCreator();
            }
        }

        /// <summary>The value at a position, in the order the keys were written.</summary>
        public override JSONNode this[int aIndex] {
            get {
                if (aIndex < 0 || aIndex >= dict.Count) {
                    return new JSONLazyCreator();
                }
                return dict.GetAt(aIndex).Value;
            }
        }

        public override void Add(string aKey, JSONNode aItem) {
            if (aKey == null) {
                aKey = Guid.NewGuid().ToString();
            }
            dict[aKey] = aItem == null ? new JSONNull() : aItem;
        }

        public bool HasKey(string aKey) {
            return dict.ContainsKey(aKey);
        }

        public override IEnumerable<JSONNode> Children {
            get {
                foreach (var pair in dict) {
                    yield return pair.Value;
                }
            }
        }
    }

    public class JSONString : JSONNode {
        private string data;

        public JSONString(string aData) {
            data = aData ?? string.Empty;
        }

        public override bool IsString { get { return true; } }

        public override string Value {
            get { return data; }
        }
    }

    public class JSONNumber : JSONNode {
        // The number's text as written (parsed) or formatted, so long integers keep every digit.
        private string text;

        internal JSONNumber(string rawText) {
            text = rawText;
        }

        public override bool IsNumber { get { return true; } }

        /// <summary>
        /// Gives the number's text exactly as parsed. For example, 1.50 stays "1.50", where
        /// SimpleJSON's JSONNumber keeps a double and formats it back as "1.5".
        /// </summary>
        public override string Value {
            get { return text; }
        }
    }

    public class JSONBool : JSONNode {
        private bool data;

        public JSONBool(bool aData) {
            data = aData;
        }

        public override bool IsBoolean { get { return true; } }

        public override string Value {
            get { return data ? "true" : "false"; }
        }

        public override bool AsBool {
            get { return data; }
        }
    }

    public class JSONNull : JSONNode {
        public override bool IsNull { get { return true; } }

        public override string Value {
            get { return "null"; }
        }

        public override bool AsBool {
            get { return false; }
        }
    }

    /// <summary>What a missing key or index gives: Value "", equal to null.</summary>
    internal class JSONLazyCreator : JSONNode {
    }

    public static class JSON {
        private static readonly JsonDocumentOptions options = new JsonDocumentOptions {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        /// <summary>The tree of the JSON text, or null when the text is not JSON.</summary>
        public static JSONNode Parse(string aJSON) {
            if (string.IsNullOrEmpty(aJSON)) {
                return null;
            }
            try {
                using (var doc = JsonDocument.Parse(aJSON, options)) {
                    return FromElement(doc.RootElement);
                }
            } catch (JsonException) {
                return null;
            }
        }

        private static JSONNode FromElement(JsonElement e) {
            switch (e.ValueKind) {
            case JsonValueKind.Object: {
                var obj = new JSONObject();
                foreach (var p in e.EnumerateObject()) {
                    obj.Add(p.Name, FromElement(p.Value));
                }
                return obj;
            }
            case JsonValueKind.Array: {
                var arr = new JSONArray();
                foreach (var item in e.EnumerateArray()) {
                    arr.Add(FromElement(item));
                }
                return arr;
            }
            case JsonValueKind.String:
                return new JSONString(e.GetString());
            case JsonValueKind.Number:
                return new JSONNumber(e.GetRawText());
            case JsonValueKind.True:
                return new JSONBool(true);
            case JsonValueKind.False:
                return new JSONBool(false);
            default:
                return new JSONNull();
            }
        }
    }
}
