/// <summary>
/// Granted to premium players.
/// </summary>
public class VipBonus : Bonus
{
	public VipBonus(string bonusId, Reward reward) : base(bonusId, BonusType.VIP, reward)
	{
	}
}
