/*
 * A self-removing effect: ManualStart waits for the attached particle system's duration, then
 * invokes the supplied callback and destroys its own GameObject.
 */
using System;
using System.Collections;
using UnityEngine;

public class CandyEffect : MonoBehaviour
{
    private Action OnDestory;

    public void ManualStart(Action onDestroy)
    {
        OnDestory = onDestroy;
        StartCoroutine(Delete(particleSystem.duration));
    }

    private IEnumerator Delete(float duration)
    {
        yield return new WaitForSeconds(duration);
        OnDestory();
        Destroy(gameObject);
    }
}
