public class OneTimeBonus : Bonus
{
	private readonly Reward reward;

	public OneTimeBonus(string bonusId, Reward reward) : base(bonusId, BonusType.ONE_TIME)
	{
		this.reward = reward;
	}

	public override Reward GetReward()
	{
		return reward;
	}
}
