namespace GooglePlayGames.BasicApi {
	/// <summary>
	/// Leaderboard start.
	/// </summary>
	public enum LeaderboardStart
	{
		/// <summary>
        /// The top scores start.
        /// </summary>
		TopScores = 1,

		/// <summary>
        /// The player centered start.
        /// </summary>
		PlayerCentered = 2
	}
}
