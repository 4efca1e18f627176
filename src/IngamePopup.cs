/// <summary>
/// The message window over the board; while it is open the board takes no input.
/// </summary>
public static class IngamePopup
{
	public static string text;

	public static bool PopupsShown()
	{
		return text != null;
	}

	public static void Show(string message)
	{
		text = message;
	}

	public static void Close()
	{
		text = null;
	}
}
