/// <summary>
/// A value type, so every copy holds its own GameResult.
/// </summary>
public struct LastGameResult {
    public GameResult Result;
} //public struct LastGameResult
