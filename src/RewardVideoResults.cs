/// <summary>
/// How a rewarded video ended; AdsManager reports only a fully watched one.
/// </summary>
public enum RewardVideoResults
{
    Completed
}
