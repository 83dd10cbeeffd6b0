/*
 * A marker attribute for classes and structs; it carries no data.
 */
using UnityEngine;
using System;

namespace JsonIO {
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class DataSerializableAttribute : Attribute {
        public DataSerializableAttribute() {
        }
    }
}
