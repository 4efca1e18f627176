/*
 * Holds sound clips assigned in the Inspector and publishes itself through the static instance in
 * Awake, which MovingJelly.Kill and other callers read; if several exist, the last one to wake is
 * used.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundFxManager : MonoBehaviour
{
	internal static SoundFxManager instance;

	public AudioClip[] NormalBurn;
	public AudioClip Line;
	public AudioClip Cross;
	public AudioClip Bomb;
	public AudioClip StarEarned;
	public AudioClip LineDestroyed;
	public AudioClip[] HighlightCandy;
	public AudioClip Win;
	public AudioClip GameFailed;
	public AudioClip JellyDestoryed;
	public AudioClip HarvestCollected;
	public AudioClip StartGame;
	public AudioClip ChocolateDestoryed;
	public AudioClip ChocolateSpawn;
	public AudioClip Shuffle;
	public AudioClip[] objectFall;

	public List<AudioClip> lineBurn;
	private int lastFallDownFram = 0;

	void Awake()
	{
		instance = this;
	}

	public void PlayLineBurn(int i)
	{
		// An index past the list or an empty slot logs a warning and plays nothing.
		if (lineBurn.Count <= i || lineBurn[i] == null)
		{
			Debug.LogWarning("No line burn sound for step " + i);
			return;
		}
		SoundUtils.PlaySound(lineBurn[i], 1);
	}

	public void PlayCandyDropSound()
	{
		// Plays at most one fall sound per frame, however many candies land in it.
		if (lastFallDownFram == Time.frameCount)
			return;
		lastFallDownFram = Time.frameCount;
		SoundUtils.PlaySound(objectFall, 1);
	}

	public void PlaySpawn()
	{
	}
}
