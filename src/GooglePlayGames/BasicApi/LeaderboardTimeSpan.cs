namespace GooglePlayGames.BasicApi {
	/// <summary>
	/// Leaderboard time span.
	/// </summary>
	public enum LeaderboardTimeSpan
	{
		/// <summary>
        /// The daily filter.
        /// </summary>
		Daily = 1,
		/// <summary>
        /// The weekly filter.
        /// </summary>
		Weekly = 2,
		/// <summary>
        /// All the available data.
        /// </summary>
		AllTime = 3
	}
}
