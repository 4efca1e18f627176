using UnityEngine;

/// <summary>
/// Runs for a given time from its creation, on the engine's clock.
/// </summary>
public class Timer
{
	private readonly float start;
	private readonly float duration;

	public Timer(float duration)
	{
		start = Time.time;
		this.duration = duration;
	}

	public bool IsEnded()
	{
		return Time.time - start >= duration;
	}

	/// <summary>
	/// From 0 at the start to 1 at the end.
	/// </summary>
	public float GetCompletePercent()
	{
		return duration > 0 ? Mathf.Clamp((Time.time - start) / duration, 0f, 1f) : 1f;
	}
}
