/// <summary>
/// Granted to premium players.
/// </summary>
public class VipBonus : Bonus
{
	private readonly Reward reward;

	public VipBonus(string bonusId, Reward reward) : base(bonusId, BonusType.VIP)
	{
		this.reward = reward;
	}

	public override Reward GetReward()
	{
		return reward;
	}
}
