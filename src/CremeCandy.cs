/*
 * A creme piece whose OnKill simply kills it.
 */
using System;
using UnityEngine;

[Serializable]
internal class CremeCandy : AbstractCremeCandy
{
	protected override void OnKill()
	{
		Kill();
	}

	public override ItemKind GetKind()
	{
		return ItemKind.Creme;
	}
}
