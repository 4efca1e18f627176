/*
 * Setup subclass whose only member is an empty constructor.
 */
using UnityEngine;

public class SetupJelly : Setup
{
    public SetupJelly()
	{
    }
}
