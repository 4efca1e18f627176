/// <summary>
/// A bonus and its reward, as shown to the player.
/// </summary>
public class BonusResponse
{
	public readonly Bonus bonus;
	public readonly Reward reward;
	public readonly int day;

	public BonusResponse(Bonus bonus, Reward reward) : this(bonus, reward, 0)
	{
	}

	public BonusResponse(Bonus bonus, Reward reward, int day)
	{
		this.bonus = bonus;
		this.reward = reward;
		this.day = day;
	}
}
