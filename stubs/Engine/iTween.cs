// Stand-in for the iTween animation library: ScaleTo (scales a GameObject over the time given)
// and Stop.
using UnityEngine;

public class iTween : MonoBehaviour
{
	private Vector3 from, to;
	private float duration, elapsed;

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Stop(target);
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.localScale;
		tween.to = scale;
		tween.duration = time;
	}

	public static void Stop(GameObject target)
	{
		iTween tween;
		while ((tween = target.GetComponent<iTween>()) != null)
		{
			tween.destroyed = true;
			Destroy(tween);
		}
	}

	private void Update()
	{
		elapsed += Time.deltaTime;
		transform.localScale = Vector3.Lerp(from, to, duration > 0 ? elapsed / duration : 1f);
		if (elapsed >= duration)
		{
			Destroy(this);
		}
	}
}
