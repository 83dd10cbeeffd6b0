// Stand-in for the SimpleJSON library (namespace SimpleJSON: JSON.Parse, JSONNode and its kinds
// JSONObject, JSONArray, JSONString, JSONNumber, JSONBool, JSONNull). The parsing is handed to
// System.Text.Json; JSON.Parse gives null for text that is not JSON. As in SimpleJSON, a missing key
// or index gives a placeholder node whose Value is "" and which compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON {
    public enum JSONNodeType {
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        NullValue = 5,
        Boolean = 6,
        None = 7
    }

    public abstract class JSONNode : IEnumerable<KeyValuePair<string, JSONNode>> {
        public abstract JSONNodeType Tag { get; }

        public virtual JSONNode this[int aIndex] {
            get { return new JSONLazyCreator(); }
            set { }
        }

        public virtual JSONNode this[string aKey] {
            get { return new JSONLazyCreator(); }
            set { }
        }

        public virtual string Value {
            get { return string.Empty; }
            set { }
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

        /// <summary>The keys of an object.</summary>
        public virtual IEnumerable<string> Keys {
            get { yield break; }
        }

        /// <summary>Key/value pairs of an object; for an array the keys are "".</summary>
        public virtual IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() {
            yield break;
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public virtual double AsDouble {
            get {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
            }
            set { Value = value.ToString("R", CultureInfo.InvariantCulture); }
        }

        public virtual int AsInt {
            get { return (int)AsDouble; }
            set { AsDouble = value; }
        }

        public virtual long AsLong {
            get {
                long v;
                return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : (long)AsDouble;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual float AsFloat {
            get { return (float)AsDouble; }
            set { AsDouble = value; }
        }

        public virtual bool AsBool {
            get {
                bool v;
                return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value);
            }
            set { Value = value ? "true" : "false"; }
        }

        public JSONArray AsArray { get { return this as JSONArray; } }

        public JSONObject AsObject { get { return this as JSONObject; } }

        /// <summary>The node as JSON text.</summary>
        public override string ToString() {
            var sb = new StringBuilder();
            WriteToStringBuilder(sb);
            return sb.ToString();
        }

        internal abstract void WriteToStringBuilder(StringBuilder sb);

        internal static void WriteString(StringBuilder sb, string s) {
            sb.Append('"');
            foreach (char c in s) {
                switch (c) {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                default:
                    if (c < ' ') {
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    } else {
                        sb.Append(c);
                    }
                    break;
                }
            }
            sb.Append('"');
        }

        public static implicit operator JSONNode(string s) {
            return s == null ? (JSONNode)new JSONNull() : new JSONString(s);
        }

        public static implicit operator string(JSONNode d) {
            return ReferenceEquals(d, null) ? null : d.Value;
        }

        public static implicit operator JSONNode(double n) {
            return new JSONNumber(n);
        }

        public static implicit operator JSONNode(int n) {
            return new JSONNumber(n);
        }

        public static implicit operator JSONNode(bool b) {
            return new JSONBool(b);
        }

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

        public override JSONNodeType Tag { get { return JSONNodeType.Array; } }
        public override bool IsArray { get { return true; } }
        public override int Count { get { return list.Count; } }

        public override JSONNode this[int aIndex] {
            get {
                if (aIndex < 0 || aIndex >= list.Count) {
                    return new JSONLazyCreator();
                }
                return list[aIndex];
            }
            set {
                if (value == null) {
                    value = new JSONNull();
                }
                if (aIndex < 0 || aIndex >= list.Count) {
                    list.Add(value);
                } else {
                    list[aIndex] = value;
                }
            }
        }

        public override JSONNode this[string aKey] {
            get { return new JSONLazyCreator(); }
            set { Add(value); }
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

        public override IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() {
            foreach (var n in list) {
                yield return new KeyValuePair<string, JSONNode>(string.Empty, n);
            }
        }

        internal override void WriteToStringBuilder(StringBuilder sb) {
            sb.Append('[');
            for (int i = 0; i < list.Count; i++) {
                if (i > 0) {
                    sb.Append(',');
                }
                list[i].WriteToStringBuilder(sb);
            }
            sb.Append(']');
        }
    }

    public class JSONObject : JSONNode {
        private readonly OrderedDictionary<string, JSONNode> dict = new OrderedDictionary<string, JSONNode>();

        public override JSONNodeType Tag { get { return JSONNodeType.Object; } }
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
            set {
                Add(aKey, value);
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
            set {
                if (aIndex >= 0 && aIndex < dict.Count) {
                    dict.SetAt(aIndex, value == null ? new JSONNull() : value);
                }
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

        public override IEnumerable<string> Keys {
            get {
                foreach (var pair in dict) {
                    yield return pair.Key;
                }
            }
        }

        public override IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() {
            foreach (var pair in dict) {
                yield return pair;
            }
        }

        internal override void WriteToStringBuilder(StringBuilder sb) {
            sb.Append('{');
            bool first = true;
            foreach (var pair in dict) {
                if (!first) {
                    sb.Append(',');
                }
                first = false;
                WriteString(sb, pair.Key);
                sb.Append(':');
                pair.Value.WriteToStringBuilder(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONString : JSONNode {
        private string data;

        public JSONString(string aData) {
            data = aData ?? string.Empty;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.String; } }
        public override bool IsString { get { return true; } }

        public override string Value {
            get { return data; }
            set { data = value ?? string.Empty; }
        }

        internal override void WriteToStringBuilder(StringBuilder sb) {
            WriteString(sb, data);
        }
    }

    public class JSONNumber : JSONNode {
        // The number's text as written (parsed) or formatted, so long integers keep every digit.
        private string text;

        public JSONNumber(double aData) {
            text = aData.ToString("R", CultureInfo.InvariantCulture);
        }

        internal JSONNumber(string rawText) {
            text = rawText;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.Number; } }
        public override bool IsNumber { get { return true; } }

        public override string Value {
            get { return text; }
            set {
                double v;
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) {
                    text = value.Trim();
                }
            }
        }

        internal override void WriteToStringBuilder(StringBuilder sb) {
            sb.Append(text);
        }
    }

    public class JSONBool : JSONNode {
        private bool data;

        public JSONBool(bool aData) {
            data = aData;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.Boolean; } }
        public override bool IsBoolean { get { return true; } }

        public override string Value {
            get { return data ? "true" : "false"; }
            set {
                bool v;
                if (bool.TryParse(value, out v)) {
                    data = v;
                }
            }
        }

        public override bool AsBool {
            get { return data; }
            set { data = value; }
        }

        internal override void WriteToStringBuilder(StringBuilder sb) {
            sb.Append(data ? "true" : "false");
        }
    }

    public class JSONNull : JSONNode {
        public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }
        public override bool IsNull { get { return true; } }

        public override string Value {
            get { return "null"; }
            set { }
        }

        public override bool AsBool {
            get { return false; }
            set { }
        }

        internal override void WriteToStringBuilder(StringBuilder sb) {
            sb.Append("null");
        }
    }

    /// <summary>What a missing key or index gives: Value "", equal to null.</summary>
    internal class JSONLazyCreator : JSONNode {
        public override JSONNodeType Tag { get { return JSONNodeType.None; } }

        internal override void WriteToStringBuilder(StringBuilder sb) {
            sb.Append("null");
        }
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
