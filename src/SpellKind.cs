/// <summary>
/// Boosters the player buys with rubies.
/// </summary>
public enum SpellKind
{
	TimeFreeze,
	AddMoves,
	AddTime,
	Shuffle,
	QuadKiller,
	StarEffect,
	Killer
}
