/// <summary>
/// 중요 이 값을 바꾸면 LevelInfo도 같이 바꿔줘야 한다.
/// </summary>
public enum GameMode {
    None = -1,

    EasyMode = 0,
    NormalMode = 1,
    HardMode = 2,
    /// <summary>
    /// Don't set it to NumEasyLevel!
    /// </summary>
    ResultView = 101,

    /// <summary>
    /// Follows ResultView, so its value is 102, not the number of modes.
    /// </summary>
    ModeCount
} //public enum GameMode 
