using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /**
     * The client interface for listing events accumulated for the local player.
     * An event is eligible to be returned only if it was populated by
     * the caller's game. Events are filtered based on the access
     * control list for the currently authenticated player.
     * 
     * Events are uniquely identified by an EventId.
     */
    public interface IEventsClient
    {
        /// <summary>
        /// DataSource chooses between cache-or-network and network-only reads. The callback gets a
        /// status together with the result.
        /// </summary>
        void FetchAllEvents(DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus,
                IEvent> callback);

        /// <summary>
        /// The step count is a uint, so an event can only be incremented, never decremented.
        /// </summary>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
