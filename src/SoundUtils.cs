using UnityEngine;

public static class SoundUtils
{
	public static void PlaySound(AudioClip clip)
	{
		PlaySound(clip, 1f);
	}

	/// <summary>
	/// A missing clip plays nothing.
	/// </summary>
	public static void PlaySound(AudioClip clip, float volume)
	{
		if (clip != null)
		{
			AudioSource.PlayClipAtPoint(clip, Vector3.zero, volume);
		}
	}

	/// <summary>
	/// Plays one clip of the array, chosen at random.
	/// </summary>
	public static void PlaySound(AudioClip[] clips, float volume)
	{
		if (clips != null && clips.Length > 0)
		{
			PlaySound(clips[Random.Range(0, clips.Length)], volume);
		}
	}
}
