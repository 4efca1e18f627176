using UnityEngine;

public enum BonusKind
{
	VipBonusGold = 0,
	VipBonusStars = 1,
	VipBonusRubies = 2,
	ChainedBonus = 3,
	RegistrationBonus = 4,
}

public enum BonusType
{
	PER_DAY = 0,
	/// <summary>
	/// Granted only once a day, following the reward list and starting from the first day.
	/// </summary>
	PER_DAY_CHAINED = 1,//Выдавать выдавать только 1 раз в день по спекрограмме, начиная с первого дня
	ONE_TIME = 2, // Одноразовое 
	REFERRAL = 3,
	VIP = 4
}

/// <summary>
/// A bonus the player is granted; its reward goes into the wallet.
/// </summary>
public abstract class Bonus
{
	public readonly string bonusId;
	public readonly BonusType bonusType;
	private readonly Reward reward;

	protected Bonus(string bonusId, BonusType bonusType, Reward reward)
	{
		this.bonusId = bonusId;
		this.bonusType = bonusType;
		this.reward = reward;
	}

	/// <summary>
	/// The reward of a bonus that has one, else null.
	/// </summary>
	public Reward GetReward()
	{
		return reward;
	}

	/// <summary>
	/// The reward of a streak day, for a bonus that has them, else null.
	/// </summary>
	public virtual Reward GetReward(int day)
	{
		return null;
	}

	protected virtual Reward GetReward(BonusHistoryHolder historyHolder)
	{
		return GetReward();
	}

	/// <summary>
	/// Grants the reward that the history calls for.
	/// </summary>
	public void Process(BonusHistoryHolder historyHolder)
	{
		Reward reward = GetReward(historyHolder);
		if (reward != null)
		{
			reward.Grant(TransactionType.Bonus);
		}
	}
}
