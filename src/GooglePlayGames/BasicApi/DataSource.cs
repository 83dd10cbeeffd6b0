namespace GooglePlayGames.BasicApi {
    /// <summary>
    /// Data source behaviour.
    /// </summary>
    public enum DataSource {
        /// <summary>Default behavior, rely on cache if exists,
        /// else go to network.</summary>
        ReadCacheOrNetwork = 0,

        /// <summary>Always get the data from the network.</summary>
        ReadNetworkOnly = 1,
    }
}
