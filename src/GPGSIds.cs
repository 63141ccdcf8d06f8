/// <summary>
/// Holds constant identifier strings for one leaderboard and one achievement.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_clear_puzzles = "YOUR_LEADERBOARD_ID";
    public const string achievement___ = "YOUR_ACHIEVEMENT_ID";
}
