using UnityEngine;

/// <summary>
/// Colour helpers used as extension methods.
/// </summary>
public static class ColorExt {
    /// <summary>
    /// The same colour with another alpha.
    /// </summary>
    public static Color WithA(this Color c, float a) {
        c.a = a;
        return c;
    }
}
