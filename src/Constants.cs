/// <summary>
/// Compile-time flags; code that branches on them is fixed when the game is built.
/// </summary>
internal static class Constants {
    public const bool APPCHIL = true;
    public const bool AU = false;
    public const bool HUNGRY = false;
} //internal static class Constants
