using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Utils
{
	public static readonly DateTime UnixStartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Writes every character above 127 as a \uXXXX escape.
	/// </summary>
	public static string EncodeNonAsciiCharacters(string value)
	{
		var sb = new StringBuilder();
		foreach (char c in value)
		{
			if (c > 127)
			{
				sb.Append("\\u" + ((int)c).ToString("x4"));
			}
			else
			{
				sb.Append(c);
			}
		}
		return sb.ToString();
	}

	public static string DecodeEncodedNonAsciiCharacters(string value)
	{
		return Regex.Replace(value, @"\\u(?<Value>[a-fA-F0-9]{4})", m => ((char)int.Parse(m.Groups["Value"].Value, System.Globalization.NumberStyles.HexNumber)).ToString());
	}

	public static void AppendLine(StringBuilder sb, string line)
	{
		sb.Append(line);
		sb.Append('\n');
	}

	/// <summary>
	/// Cuts the text to at most maxLength characters.
	/// </summary>
	public static string LimitLength(string value, int maxLength)
	{
		return value != null && value.Length > maxLength ? value.Substring(0, maxLength) : value;
	}

	/// <summary>
	/// The element, or the default when the array is missing or too short; silent leaves that
	/// unlogged.
	/// </summary>
	public static T GetArrayElement<T>(T[] array, int index, bool silent)
	{
		if (array == null || index < 0 || index >= array.Length)
		{
			if (!silent)
			{
				Debug.LogError("No element " + index);
			}
			return default(T);
		}
		return array[index];
	}
}
