using System;

/// <summary>
/// When a bonus was last used, how far its streak has gone, and whether a one-time bonus may
/// still be granted.
/// </summary>
public class BonusHistory
{
	public DateTime lastUsed = DateTime.MinValue;
	public int chainedUse;
	public bool oneTimeAllowed = true;

	public BonusHistory()
	{
	}

	public BonusHistory(DateTime lastUsed, int chainedUse)
	{
		this.lastUsed = lastUsed;
		this.chainedUse = chainedUse;
	}
}
