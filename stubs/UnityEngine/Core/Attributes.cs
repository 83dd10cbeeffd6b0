// Stands in for the UnityEngine attributes that src uses: RequireComponent, ExecuteInEditMode, Range.
using System;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute {
        internal Type m_Type0;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute {
        /// <summary>
        /// Drops min and max; Unity's RangeAttribute keeps them as fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
}
