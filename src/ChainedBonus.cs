using System.Collections.Generic;

/// <summary>
/// A daily bonus whose reward grows over a streak of days, then starts the list again.
/// </summary>
public class ChainedBonus : Bonus
{
	public readonly int days;
	private readonly List<Reward> rewards;

	public ChainedBonus(string bonusId, List<Reward> rewards, int days) : base(bonusId, BonusType.PER_DAY_CHAINED, null)
	{
		this.rewards = rewards;
		this.days = days;
	}

	/// <summary>
	/// Day 0 is the first of the streak; past the last day the list starts again.
	/// </summary>
	public override Reward GetReward(int day)
	{
		return rewards[day % rewards.Count];
	}

	protected override Reward GetReward(BonusHistoryHolder historyHolder)
	{
		BonusHistory history = historyHolder.GetHistory(bonusId);
		return GetReward(history == null ? 0 : history.chainedUse);
	}
}
