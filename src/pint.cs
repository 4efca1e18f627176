using Boomlagoon.JSON;
using UnityEngine;

/// <summary>
/// An int kept in saves; converts to and from int.
/// </summary>
public struct pint
{
	private int value;

	public static implicit operator pint(int value)
	{
		return new pint { value = value };
	}

	public static implicit operator int(pint p)
	{
		return p.value;
	}

	public JSONValue EncryptForSave()
	{
		return value;
	}

	/// <summary>
	/// A missing or non-numeric value reads as 0.
	/// </summary>
	public static pint Parse(JSONValue saved)
	{
		if (saved == null || saved.Type != JSONValueType.Number)
		{
			Debug.LogWarning("No saved number for " + PintHelper.MemberPath);
			return 0;
		}
		return (int)saved.Number;
	}

	public override string ToString()
	{
		return value.ToString();
	}
}
