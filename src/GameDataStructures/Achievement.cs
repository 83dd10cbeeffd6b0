/*
 * Achievement kinds with explicit values 0 to 10, and a reward that pairs a character id with a
 * coin amount.
 */
namespace GameDataStructures {
    public enum Achievement {
        AccScore = 0,
        AccPages = 1,
        AccCoin = 2,
        ScoreForAGame = 3,
        PagesForAGame = 4,
        CoinsForAGame = 5,
        AccNumShields = 6,
        AccNumStarItems = 7,
        AccNumMagnets = 8,
        NumCompletedAchievements = 9,
        NumOwnCharacters = 10,
    }

    public struct AchievementReward {
        public int characterId;
        public int coin;
    }
}
