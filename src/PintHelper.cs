using System.Collections.Generic;

/// <summary>
/// The path of the member being saved or read, for pint's messages.
/// </summary>
public static class PintHelper
{
	private static readonly List<string> memberNames = new List<string>();

	public static void PushMemberName(string name)
	{
		memberNames.Add(name);
	}

	public static void PopMemberName()
	{
		memberNames.RemoveAt(memberNames.Count - 1);
	}

	public static string MemberPath
	{
		get { return string.Join(".", memberNames); }
	}
}
