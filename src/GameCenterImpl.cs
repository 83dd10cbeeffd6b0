/// <summary>
/// Platform game-service contract: sign-in state, score and achievement reporting, native
/// leaderboard and achievement screens, sharing, and rating.
/// </summary>
public interface GameCenterImpl {
    void Start();
    void Destroy();
    void Login();
    bool Logout(); //로그아웃

    bool IsConnected { get; }
    bool IsConnecting { get; }

    void ReportScore(long score, string leaderboardID);
    void ReportProgress(string id, float v);

    void ShowLeaderboardUI(string id);
    void ShowAchievementsUI();

    void OnShareBtn(string filePath, string msg);
    string GetImageSaveDir();

    void OnRateBtn();
} //public interface GameCenterImpl
