/*
 * Keeps one BonusHistory per bonus id and turns the whole set into a single JSON object keyed by
 * id, and back again. Each entry stores lastUsed as a date string, chainedUse as a number and
 * oneTimeAllowed as a boolean.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Boomlagoon.JSON;

/// <summary>
/// The histories of all bonuses, by bonus id, saved as one JSON string.
/// </summary>
public class BonusHistoryHolder
{
	private readonly Dictionary<string, BonusHistory> histories = new Dictionary<string, BonusHistory>();

	public BonusHistory GetHistory(string bonusId)
	{
		BonusHistory history;
		// An unknown id gives null rather than a new history, so callers must handle a missing
		// entry.
		return histories.TryGetValue(bonusId, out history) ? history : null;
	}

	public void AddHistory(string bonusId, BonusHistory history)
	{
		// Setting by index replaces any history already stored under the same id instead of
		// throwing.
		histories[bonusId] = history;
	}

	public string Serialize()
	{
		JsonObject result = new JsonObject();
		foreach (KeyValuePair<string, BonusHistory> pair in histories)
		{
			result.Add(pair.Key, new JsonObject {
				{ "lastUsed", pair.Value.lastUsed.ToString("o", CultureInfo.InvariantCulture) },
				{ "chainedUse", (long)pair.Value.chainedUse },
				{ "oneTimeAllowed", pair.Value.oneTimeAllowed }
			});
		}
		return result.ToString();
	}

	/// <summary>
	/// An empty or unreadable string gives an empty holder.
	/// </summary>
	public static BonusHistoryHolder Deserialize(string s)
	{
		BonusHistoryHolder result = new BonusHistoryHolder();
		JsonObject source = JsonObject.Parse(s);
		if (source == null)
		{
			return result;
		}
		foreach (KeyValuePair<string, JSONValue> pair in source)
		{
			// The "o" format on save and RoundtripKind here keep the date's Kind across a save and
			// load.
			result.AddHistory(pair.Key, new BonusHistory(DateTime.Parse(pair.Value.Obj.GetString("lastUsed"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind), (int)pair.Value.Obj.GetLong("chainedUse")) {
				oneTimeAllowed = pair.Value.Obj.GetBoolean("oneTimeAllowed")
			});
		}
		return result;
	}
}
