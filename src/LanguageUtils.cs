/// <summary>
/// Numbers with their unit words. A unit's table entry holds its forms, "singular|plural".
/// </summary>
public static class LanguageUtils
{
	/// <summary>
	/// The unit word for the count; with a format, {0} the count and {1} the word.
	/// </summary>
	public static string GetUnits(int count, string key, string format)
	{
		string[] forms = Localization.Get(key).Split('|');
		string word = count == 1 || forms.Length == 1 ? forms[0] : forms[1];
		return string.Format(format ?? "{1}", count, word);
	}

	/// <summary>
	/// Seconds as minutes and seconds, a zero part left out: 90 gives "1 minute 30 seconds".
	/// </summary>
	public static string ToFullStringTime(int seconds)
	{
		string minutesText = seconds >= 60 ? GetUnits(seconds / 60, "Minutes", "{0} {1}") : string.Empty;
		string secondsText = seconds % 60 > 0 ? GetUnits(seconds % 60, "Seconds", "{0} {1}") : string.Empty;
		return (minutesText + " " + secondsText).Trim();
	}
}
