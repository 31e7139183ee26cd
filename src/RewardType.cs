/// <summary>
/// What a rewarded video pays out; AdsManager hands it back unchanged in OnRewardedVideoCallBack.
/// </summary>
public enum RewardType
{
    Cash,
    OpenPanel,
    Health,
    HackSystem
}
