/*
 * Contract for the player's resource store: per-type amounts, enchant flags, consumption tagged
 * with a transaction type, timestamped local additions and the last heart increase.
 */
using System;
using WealthType = ResourceType;

public interface PlayerWealth
{
    int Get(WealthType resourceType);
    void Set(WealthType resourceType, int amount);
    bool HasEnchant(WealthType itemType);
    void GiveEnchant(WealthType itemType);

    bool Consume(WealthType resourceType, int value, TransactionType type);
    DateTime LastHeartIncrease { get; set; }

    void AddLocally(WealthType key, int amount, TransactionType txType, DateTime when);
}
