// Stands in for UnityEngine.LayerMask (Unity's built-in layer names).
namespace UnityEngine {
    public struct LayerMask {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName) {
            // Only these built-in names resolve here, while Unity also resolves layers named in
            // the project's settings.
            for (int i = 0; i < s_Names.Length; i++) {
                if (s_Names[i].Length > 0 && s_Names[i] == layerName) return i;
            }
            return -1;
        }
    }
}
