/*
 * JsonWriter serializes an object to indented UTF-8 JSON text with System.Text.Json's
 * Utf8JsonWriter, writing into a memory stream. WriteValue picks the output form by the value's
 * runtime type rather than its declared type. It recurses into lists and into DataName objects
 * through WriteObject. WriteObject uses the same Util.FieldsOf member list as JsonReader, so keys
 * and their order match on the way back.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace JsonIO {
    /// <summary>
    /// Writes [DataSerializable] types as JSON objects keyed by their [DataName]s, in the form
    /// JsonReader reads back: enums by name, DateTime as round-trip ("o") text, arrays and lists
    /// as JSON arrays.
    /// </summary>
    public static class JsonWriter {
        /// <summary>
        /// Relaxed escaping leaves non-ASCII text and characters such as &lt; or &amp; as they are,
        /// keeping the file readable. Quotes and control characters are still escaped.
        /// </summary>
        static readonly JsonWriterOptions writerOptions = new JsonWriterOptions {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            Indented = true,
        };

        public static string WriteToString(object obj) {
            using (var stream = new MemoryStream()) {
                // The writer must be disposed, which flushes it, before the stream is read.
                // Otherwise buffered output would be missing from ToArray.
                using (var writer = new Utf8JsonWriter(stream, writerOptions)) {
                    WriteValue(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void WriteValue(Utf8JsonWriter w, object v) {
            if (v == null) {
                w.WriteNullValue();
                return;
            }

            Type t = v.GetType();
            if (t.IsEnum) {
                // Flags combinations come out as "A, B", and values matching no member come out as
                // digits; JsonReader's Enum.TryParse reads both forms.
                w.WriteStringValue(v.ToString());
                return;
            }

            switch (Type.GetTypeCode(t)) {
            case TypeCode.String:
                w.WriteStringValue((string)v);
                return;
            case TypeCode.Char:
                w.WriteStringValue(v.ToString());
                return;
            case TypeCode.Boolean:
                w.WriteBooleanValue((bool)v);
                return;
            case TypeCode.SByte:
            case TypeCode.Byte:
            case TypeCode.Int16:
            case TypeCode.UInt16:
            case TypeCode.Int32:
            case TypeCode.UInt32:
            case TypeCode.Int64:
                // Every integer type up to Int64 fits in a long.
                w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
                return;
            case TypeCode.UInt64:
                w.WriteNumberValue((ulong)v);
                return;
            case TypeCode.Single: {
                float f = (float)v;
                if (float.IsNaN(f) || float.IsInfinity(f)) {
                    // NaN and infinities are not valid JSON numbers, so they are written as text
                    // such as "NaN". JsonReader's double.TryParse reads that text back.
                    w.WriteStringValue(f.ToString(CultureInfo.InvariantCulture));
                } else {
                    w.WriteNumberValue(f);
                }
                return;
            }
            case TypeCode.Double: {
                double d = (double)v;
                if (double.IsNaN(d) || double.IsInfinity(d)) {
                    w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
                } else {
                    w.WriteNumberValue(d);
                }
                return;
            }
            case TypeCode.Decimal:
                w.WriteNumberValue((decimal)v);
                return;
            case TypeCode.DateTime:
                // The "o" format keeps the Kind and seven fractional digits for a lossless read
                // back.
                w.WriteStringValue(((DateTime)v).ToString("o", CultureInfo.InvariantCulture));
                return;
            }

            // IList covers both arrays and List<T>.
            if (v is IList list) {
                w.WriteStartArray();
                for (int i = 0; i < list.Count; i++) {
                    WriteValue(w, list[i]);
                }
                w.WriteEndArray();
                return;
            }

            if (Util.IsDataSerializable(t) || Util.FieldsOf(t).Length > 0) {
                WriteObject(w, v, t);
                return;
            }

            // The fallback writes ToString text, which JsonReader cannot turn back into the type.
            w.WriteStringValue(v.ToString());
        }

        static void WriteObject(Utf8JsonWriter w, object obj, Type t) {
            w.WriteStartObject();
            FieldProp[] fields = Util.FieldsOf(t);
            for (int i = 0; i < fields.Length; i++) {
                FieldProp field = fields[i];
                // Write-only properties are skipped. A null member is still written as null, and
                // on reading that null clears it.
                if (field.prop != null && !field.prop.CanRead) {
                    continue;
                }
                w.WritePropertyName(field.attr.Name);
                WriteValue(w, field.GetValue(obj));
            }
            w.WriteEndObject();
        }
    }
}
