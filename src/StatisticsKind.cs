/// <summary>
/// Kinds of statistics; PHP is the only member.
/// </summary>
public enum StatisticsKind
{
	PHP
}
