/// <summary>
/// What a rewarded video pays for once it has been watched.
/// </summary>
public enum RewardType
{
    CONTINUE,
    RESTART_PRIZE,
    STORE_GOLD_PRIZE,
    STORE_VIDEO_PRIZE,
    DAILY_REWARD_PRIZE
}
