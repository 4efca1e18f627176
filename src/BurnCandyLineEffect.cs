/*
 * Pairs a Vector3 origin with an effect GameObject, as a plain data holder with no behaviour.
 */
using UnityEngine;

public class BurnCandyLineEffect
{
    public Vector3 origin;
    public GameObject effectObject;
}
