/// <summary>
/// Shortcuts to the running game's objects.
/// </summary>
public static class The
{
	public static GameLogic gameLogic;
	public static LevelConfig level;
	public static PlayerWealth playerWealth;
}
