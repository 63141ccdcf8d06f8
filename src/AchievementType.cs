/**
 * 업적 종류 
 */
public enum AchievementType
{
    /// <summary>
    /// PlayCount is 0, so default(AchievementType) is PlayCount.
    /// </summary>
    PlayCount,
    PlayTime
}
