/*
 * Serializable pairing of an item kind with a Unity prefab.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemConfig  {

	public ItemKind ItemKind;
	public GameObject Prefab;

}
