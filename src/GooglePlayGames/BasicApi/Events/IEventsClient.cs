using System;
using System.Collections.Generic;

using Common = GooglePlayGames.BasicApi; // Common

namespace GooglePlayGames.BasicApi.Events {
    /// <summary>
    /// Gold Star interface for Events. Must be implemented by the underlying
    /// platform being called.
    /// </summary>
    public interface IEventsClient {
        /// <summary>
        /// Fetches all the events that the currently signed in user is subscribed to.
        /// </summary>
        void FetchAllEvents(Common.DataSource source,
            Action<Common.ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetches the requested event.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        void FetchEvent(Common.DataSource source, string eventId,
            Action<Common.ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the event with the specified amount. This call does not
        /// have any callbacks as the changes are updated locally and sent to
        /// the server asynchronously.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="stepsToIncrement">Steps to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
