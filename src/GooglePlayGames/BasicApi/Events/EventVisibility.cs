namespace GooglePlayGames.BasicApi.Events {
    /// <summary>
    /// Event visibility.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// If hidden, the event is considered hidden.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// If revealed, the event is known to the user through the normal UI.
        /// </summary>
        Revealed = 2
    }
}
