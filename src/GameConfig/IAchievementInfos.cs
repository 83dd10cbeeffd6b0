/*
 * Gives, for each achievement, its number of goals and each indexed goal's value and reward.
 */
using GameDataStructures;

namespace GameConfig {
    public interface IAchievementInfos {
        int NumGoals(Achievement a);

        int Goal(Achievement a, int index);
        AchievementReward Reward(Achievement a, int index);
    }
}
