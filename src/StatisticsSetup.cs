/*
 * Static settings for statistics logging: a level, an on/off switch, the backend kind, PHP by
 * default, and the endpoints each backend uses.
 */
using UnityEngine;

public static class StatisticsSetup
{
	public static int levelOfStatistic = 0;
	public static bool statisticEnabled = true;
	public static StatisticsKind statisticsKind = StatisticsKind.PHP;
	public static string ignoreIp = "x";
	public static string splunkDomain = "logger.stats.example";
	public static int splunkPort = 8044;
	public static string PhpUrl = "http://game.example/codlog/log.php";

}
