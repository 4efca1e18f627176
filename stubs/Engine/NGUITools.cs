// Stand-in for NGUI's NGUITools: AddChild, which instantiates a prefab as a child.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// The child sits at the parent's origin with unit scale; no prefab gives no child.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		if (prefab == null)
		{
			return null;
		}
		GameObject go = Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
