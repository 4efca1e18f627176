/// <summary>
/// Saved by name in level files.
/// </summary>
public enum WinCondition
{
	None,
	Scores,
	DestroyTargetItems,
	CollectTargetItems,
	ShowTargetItems,
	DestroyAllJelly,
	DestroyAllChocolate
}
