/*
 * A reward type and amount, which Grant adds to the player's wealth.
 */
using System;

public class Reward
{
	public readonly RewardType rewardType;
	public readonly int amount;

	public Reward(RewardType rewardType, int amount)
	{
		this.rewardType = rewardType;
		this.amount = amount;
	}

	public void Grant(TransactionType transactionType)
	{
		// Only RUBIES has a case, adding amount to Ruby through The.playerWealth, which must
		// already be set.
		switch (rewardType)
		{
			case RewardType.RUBIES:
				The.playerWealth.AddLocally(ResourceType.Ruby, amount, transactionType, DateTime.UtcNow);
				break;
		}
	}
}
