/// <summary>
/// Why the player's wealth changed.
/// </summary>
public enum TransactionType
{
	Bonus,
	Booster
}
