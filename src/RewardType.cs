/// <summary>
/// Kinds of reward; Reward.Grant turns RUBIES into rubies.
/// </summary>
public enum RewardType
{
	RUBIES
}
