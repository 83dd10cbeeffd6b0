/*
 * An attribute carrying a data field's key Name, its display Title and a numeric Group used for
 * filtering. Title starts equal to Name, and assigning TitlePrefix rebuilds Title as the prefix
 * followed by Name. Group defaults to 0.
 */
using UnityEngine;
using System;

namespace JsonIO {
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class DataNameAttribute : Attribute {
        string titlePrefix = string.Empty;
        public string Name { get; private set; }
        public int Group { get; private set; }
        public string Title { get; private set; }
        public string TitlePrefix {
            get { return titlePrefix; }
            private set {
                titlePrefix = value;
                Title = titlePrefix + Name;
            }
        }

        public DataNameAttribute(string name) {
            Name = name;
            Title = name;
            Group = 0;
        }
    }
}
