/**
 * 업적 상태 
 */
public enum AchievementState
{
    /// <summary>
    /// LOCK is 0, so default(AchievementState) is LOCK.
    /// </summary>
    LOCK,// 잠금
    UNLOCK// 해제 
}
