namespace GooglePlayGames.BasicApi {
	/// <summary>
	/// Leaderboard collection.
	/// </summary>
	public enum LeaderboardCollection
	{
		/// <summary>
        /// Public shows leaderboards sorted by all scores.
        /// </summary>
		Public = 1,
		/// <summary>
        /// Social shows leaderboard sorted only by scores from social circles.
        /// </summary>
		Social = 2
	}
}
