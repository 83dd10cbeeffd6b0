/*
 * JsonReader fills objects through two entry points, ReadFromString and LoadObject, which both
 * hand a JSON object to ReadObject. ReadObject walks the member list that Util.FieldsOf caches for
 * the type and gives ReadValue each member's node together with its current value. ReadValue picks
 * a conversion by the member's type, and the member is written only when that conversion returns
 * true. Nested objects are filled into the instance already held by the member. Arrays and lists
 * are always rebuilt from scratch, and an element that cannot be read becomes a default value
 * rather than being dropped.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace JsonIO {
    /// <summary>
    /// Reads [DataSerializable] types from JSON by their [DataName] fields and properties. A name
    /// missing from the JSON, or a value of the wrong kind, leaves the member as it was.
    /// </summary>
    public static class JsonReader {
        /// <summary>
        /// A new T filled from the text; null when the text is null, empty, not JSON or not an
        /// object.
        /// </summary>
        public static T ReadFromString<T>(string txt) where T : class, new() {
            JSONNode json = JSON.Parse(txt);
            if (json == null || !json.IsObject) {
                return null;
            }
            T obj = new T();
            ReadObject(json.AsObject, obj, typeof(T));
            return obj;
        }

        /// <summary>
        /// Fills obj (a new instance of type when null) from a parsed node and returns it; for a
        /// struct the filled copy is returned boxed.
        /// </summary>
        public static object LoadObject(JSONNode node, object obj, Type type) {
            if (obj == null) {
                // The true argument allows a non-public parameterless constructor. For a struct
                // type this gives a zeroed boxed value, which ReadObject then fills in place.
                obj = Activator.CreateInstance(type, true);
            }
            // A null or non-object node returns obj untouched, or the fresh default instance.
            if (node != null && node.IsObject) {
                ReadObject(node.AsObject, obj, type);
            }
            return obj;
        }

        static void ReadObject(JSONObject json, object obj, Type type) {
            FieldProp[] fields = Util.FieldsOf(type);
            for (int i = 0; i < fields.Length; i++) {
                FieldProp field = fields[i];
                // Read-only properties are skipped, while fields are always tried.
                if (field.prop != null && !field.prop.CanWrite) {
                    continue;
                }
                JSONNode value = FindMember(json, field);
                // SimpleJSON's == treats a JSON null node as equal to null, so ReferenceEquals is
                // used to skip only an absent key. An explicit null still reaches ReadValue and
                // can clear the member.
                if (ReferenceEquals(value, null)) {
                    continue;
                }
                object result;
                // Passing the current value lets a nested object keep the members its JSON omits.
                // Writing the result back is what stores a filled struct, because GetValue hands
                // out a boxed copy.
                if (ReadValue(value, field.FieldType, field.GetValue(obj), out result)) {
                    field.SetValue(obj, result);
                }
            }
        }

        /// <summary>
        /// The node under the member's DataName; null when absent.
        /// </summary>
        static JSONNode FindMember(JSONObject json, FieldProp field) {
            // HasKey is checked first so that an absent key stays apart from a key that is
            // present.
            return json.HasKey(field.attr.Name) ? json[field.attr.Name] : null;
        }

        static bool ReadValue(JSONNode e, Type t, object current, out object result) {
            result = null;

            if (e.IsNull) {
                // null clears a reference or a nullable; a plain value type keeps its value.
                return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
            }

            // A Nullable<T> is read as its T; for example, "5" for an int? gives a boxed int,
            // which reflection stores into the int?.
            Type underlying = Nullable.GetUnderlyingType(t);
            if (underlying != null) {
                t = underlying;
            }

            if (t == typeof(string)) {
                // Numbers and booleans are kept as their text, so 12 becomes "12".
                if (e.IsString || e.IsNumber || e.IsBoolean) {
                    result = e.Value;
                    return true;
                }
                return false;
            }

            if (t == typeof(bool)) {
                if (e.IsBoolean) {
                    result = e.AsBool;
                    return true;
                }
                if (e.IsNumber || e.IsString) {
                    string s = e.Value.Trim();
                    bool b;
                    // bool.TryParse ignores case, so "True" and "false" both parse.
                    if (bool.TryParse(s, out b)) {
                        result = b;
                        return true;
                    }
                    double d;
                    if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
                        // Any number counts as a flag: "0" gives false, while 2.5 or "-1" give
                        // true.
                        result = d != 0.0;
                        return true;
                    }
                }
                return false;
            }

            if (t.IsEnum) {
                // Enum.TryParse also takes digits not matching any member, so "7" gives value 7,
                // and it takes comma-joined names for flags.
                if (e.IsString || e.IsNumber) {
                    // A name (any case) or a number, as Enum.TryParse takes them.
                    object v;
                    if (Enum.TryParse(t, e.Value.Trim(), true, out v)) {
                        result = v;
                        return true;
                    }
                }
                return false;
            }

            if (t == typeof(DateTime)) {
                if (e.IsString) {
                    DateTime dt;
                    // RoundtripKind keeps the Kind carried by the "o" text that JsonWriter emits.
                    if (DateTime.TryParse(e.Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dt)) {
                        result = dt;
                        return true;
                    }
                    return false;
                }
                if (e.IsNumber) {
                    // A number is taken as Unix time in seconds.
                    long secs;
                    // Fractional seconds such as 1.5 fail this parse, and the member is then left
                    // unchanged.
                    if (long.TryParse(e.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out secs)) {
                        result = DateTimeOffset.FromUnixTimeSeconds(secs).UtcDateTime;
                        return true;
                    }
                }
                return false;
            }

            if (IsNumberType(t)) {
                return ReadNumber(e, t, out result);
            }

            if (t.IsArray) {
                // Jagged arrays pass this check, but multi-dimensional arrays are rejected.
                if (!e.IsArray || t.GetArrayRank() != 1) {
                    return false;
                }
                Type elemType = t.GetElementType();
                var items = ReadItems(e, elemType);
                // Any array the member held before is replaced, not merged.
                Array arr = Array.CreateInstance(elemType, items.Count);
                for (int i = 0; i < items.Count; i++) {
                    arr.SetValue(items[i], i);
                }
                result = arr;
                return true;
            }

            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                if (!e.IsArray) {
                    return false;
                }
                Type elemType = t.GetGenericArguments()[0];
                // The member's existing list is likewise replaced by this new one.
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in ReadItems(e, elemType)) {
                    list.Add(item);
                }
                result = list;
                return true;
            }

            // This branch handles classes and structs that carry DataName members.
            if (e.IsObject && (Util.IsDataSerializable(t) || Util.FieldsOf(t).Length > 0)) {
                // A fresh instance is made when there is nothing to fill, as for array elements or
                // a null member.
                object target = current ?? Activator.CreateInstance(t, true);
                ReadObject(e.AsObject, target, t);
                result = target;
                return true;
            }

            // Any other type, for example a dictionary, leaves the member unchanged.
            return false;
        }

        static List<object> ReadItems(JSONNode e, Type elemType) {
            var items = new List<object>();
            foreach (JSONNode item in e.Children) {
                object v;
                if (!ReadValue(item, elemType, null, out v)) {
                    // A bad element keeps its slot: [1,"x",3] read into int[] gives [1,0,3].
                    v = elemType.IsValueType ? Activator.CreateInstance(elemType) : null;
                }
                items.Add(v);
            }
            return items;
        }

        static bool IsNumberType(Type t) {
            // Char is not listed here, so a char member falls through to the later branches.
            switch (Type.GetTypeCode(t)) {
            case TypeCode.SByte:
            case TypeCode.Byte:
            case TypeCode.Int16:
            case TypeCode.UInt16:
            case TypeCode.Int32:
            case TypeCode.UInt32:
            case TypeCode.Int64:
            case TypeCode.UInt64:
            case TypeCode.Single:
            case TypeCode.Double:
            case TypeCode.Decimal:
                return true;
            }
            return false;
        }

        static bool ReadNumber(JSONNode e, Type t, out object result) {
            result = null;
            string s;
            if (e.IsNumber || e.IsString) {
                s = e.Value.Trim();
            } else if (e.IsBoolean) {
                // A boolean counts as a number, so true becomes 1.
                s = e.AsBool ? "1" : "0";
            } else {
                return false;
            }

            TypeCode code = Type.GetTypeCode(t);
            try {
                if (code == TypeCode.Single || code == TypeCode.Double) {
                    double d;
                    if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
                        return false;
                    }
                    result = code == TypeCode.Single ? (object)(float)d : d;
                    return true;
                }
                if (code == TypeCode.Decimal) {
                    decimal m;
                    if (!decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out m)) {
                        return false;
                    }
                    result = m;
                    return true;
                }
                // ulong is tried first because values above long.MaxValue fit only there. A
                // negative value falls through to the long path, and converting it to ulong then
                // overflows.
                if (code == TypeCode.UInt64) {
                    ulong u;
                    if (ulong.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out u)) {
                        result = u;
                        return true;
                    }
                }
                long n;
                if (!long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) {
                    // A whole-number field given 2.0 or 1e3 takes the rounded value.
                    double d;
                    if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
                        return false;
                    }
                    // Math.Round rounds halves to even, so 2.5 gives 2 and 3.5 gives 4. A value
                    // outside the long range throws here, and the catch turns that into false.
                    n = checked((long)Math.Round(d));
                }
                // ChangeType narrows to the field's type and throws when the value does not fit;
                // for example, 300 into a byte becomes false and the member keeps its value.
                result = Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
                return true;
            } catch (OverflowException) {
                return false;
            }
        }
    }
}
