namespace GooglePlayGames.BasicApi.Events
{
    /**
     * The visibility of an event.
     */
    public enum EventVisibility
    {
        /// <summary>
        /// Numbering starts at 1, so 0 is not a defined member.
        /// </summary>
        Hidden = 1,
        Revealed = 2
    }
}
