using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace JsonIO {
    public static class Util {
        static readonly Dictionary<Type, FieldProp[]> fieldCache = new Dictionary<Type, FieldProp[]>();

        /// <summary>
        /// Full path of a file in the app data folder (Application.persistentDataPath). The folder
        /// holding it is created if missing, so the path can be written at once.
        /// </summary>
        public static string AppDataFilePath(string fileName) {
            string path = Path.Combine(Application.persistentDataPath, fileName);
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir)) {
                Directory.CreateDirectory(dir);
            }
            return path;
        }

        public static bool IsDataSerializable(Type type) {
            return type != null && type.IsDefined(typeof(DataSerializableAttribute), false);
        }

        /// <summary>
        /// Calls f for each instance field, then each property, that carries a DataName, in
        /// declaration order. A member with several DataNames is passed once, with its first.
        /// </summary>
        public static void EnumFields(Type type, Action<FieldProp> f) {
            FieldProp[] fields = FieldsOf(type);
            for (int i = 0; i < fields.Length; i++) {
                f(fields[i]);
            }
        }

        internal static FieldProp[] FieldsOf(Type type) {
            FieldProp[] fields;
            lock (fieldCache) {
                if (fieldCache.TryGetValue(type, out fields)) {
                    return fields;
                }
            }

            var list = new List<FieldProp>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

            var fieldInfos = type.GetFields(flags);
            Array.Sort(fieldInfos, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
            foreach (var fi in fieldInfos) {
                var attr = FirstDataName(fi);
                if (attr != null) {
                    list.Add(FieldProp.Create(fi, attr));
                }
            }

            var propInfos = type.GetProperties(flags);
            Array.Sort(propInfos, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
            foreach (var pi in propInfos) {
                if (pi.GetIndexParameters().Length > 0) {
                    continue;
                }
                var attr = FirstDataName(pi);
                if (attr != null) {
                    list.Add(FieldProp.Create(pi, attr));
                }
            }

            fields = list.ToArray();
            lock (fieldCache) {
                fieldCache[type] = fields;
            }
            return fields;
        }

        static DataNameAttribute FirstDataName(MemberInfo m) {
            var attrs = m.GetCustomAttributes(typeof(DataNameAttribute), true);
            return attrs.Length > 0 ? (DataNameAttribute)attrs[0] : null;
        }
    }
}
