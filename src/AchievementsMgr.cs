/// <summary>
/// Reports stage achievements to Game Center when a game ends. Each "stage" achievement is reported
/// once the cleared-stage escape count crosses its goal since the last check. The last count
/// checked is kept in a static field that starts at zero on each run.
/// </summary>
public class AchievementsMgr {
    static int LastCheckClearedStageEscapeCount = 0;

    public void Init() {
    }
	
    public void SaveData() {
    }

    public int GetNumRewards() {
        return 0;
    }
	
    public void OnGameOver(GameResult result) {
        if (!GameCenter.Instance.IsConnected) {
            return;
        }

        int prevStageEscapeCount = LastCheckClearedStageEscapeCount;
        int curStageEscapeCount = LevelPlayData.ClearedStageEscapeCount;
        // If the count has not grown there is nothing to report, and the stored count stays as it
        // was.
        if (curStageEscapeCount <= prevStageEscapeCount) {
            return;
        }

        GameResources.Instance.Data.EnumAchievements((GameResourcesData.Achievement info) => {
            if (info.type == "stage") {
                // if achieved, report to gamecenter with stage-id
                if (curStageEscapeCount >= info.goal && prevStageEscapeCount < info.goal) {
                    // Example: with goal 10, previous 9 and current 11, the achievement is
                    // reported at 100 percent; with previous 10 it is skipped.
                    GameCenter.Instance.ReportProgress(GameCenterIds.Name(info.id), 100.0f);
                }

            }
        });

        // This is reached only when connected and the count has grown. While disconnected the old
        // count is kept, so crossings made then are reported on a later connected call.
        LastCheckClearedStageEscapeCount = curStageEscapeCount;
    }
}	
