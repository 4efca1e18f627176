/*
 * Plain data about a save: levels completed, a device string and a date-time kept as text.
 */
using System;
using UnityEngine;

public class SaveNiceDescription
{
	public int LevelsCompleted;
	public string Device;
	public string DateTime;
}
