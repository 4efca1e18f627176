/*
 * A component whose hover handler does nothing.
 */
using UnityEngine;

public class EffectSign : MonoBehaviour
{
	public void OnHover()
	{
	}
}
