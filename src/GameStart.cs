using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the host creates: grants the player's bonuses, makes the scene objects as the scene would
/// and opens the level file to play or to edit.
/// </summary>
public class GameStart : MonoBehaviour
{
	public GameKind GameKind;
	public string levelFile;

	void Start()
	{
		The.playerWealth = new LocalPlayerWealth();
		BonusSetup.GrantRegistrationBonusIfAvailable();
		BonusSetup.GrantChainedBonusIfAvailable();
		if (The.playerWealth.HasEnchant(ResourceType.PremiumAccount))
		{
			BonusSetup.ProcessAndGetPremiumBonuses();
		}
		new GameObject("GamePrefabs").AddComponent<GamePrefabs>();
		FillClips(new GameObject("SoundFxManager").AddComponent<SoundFxManager>());
		switch (GameKind)
		{
			case GameKind.Dev:
				The.level = LoadLevel();
				new GameObject("GameLogic").AddComponent<GameLogic>();
				break;
			case GameKind.Editor:
				LevelEditor editor = new GameObject("LevelEditor").AddComponent<LevelEditor>();
				editor.level = File.Exists(levelFile) ? LoadLevel() : EditorGui.CreateNewLevel();
				editor.levelFile = levelFile;
				break;
			default:
				Debug.LogError("Not supported here: " + GameKind);
				break;
		}
	}

	private LevelConfig LoadLevel()
	{
		LevelConfig level = new GameObject("Level").AddComponent<LevelConfig>();
		return LevelConfig.Deserialize(File.ReadAllText(levelFile), level);
	}

	/// <summary>
	/// No sounds ship: every clip is a blank one named after its field, one per colour for
	/// NormalBurn and one per line step for lineBurn.
	/// </summary>
	private static void FillClips(SoundFxManager sounds)
	{
		foreach (FieldInfo field in typeof(SoundFxManager).GetFields())
		{
			if (field.FieldType == typeof(AudioClip))
			{
				field.SetValue(sounds, new AudioClip { name = field.Name });
			}
			else if (field.FieldType == typeof(AudioClip[]))
			{
				field.SetValue(sounds, Clips(field.Name, field.Name == "NormalBurn" ? 6 : 1).ToArray());
			}
			else if (field.FieldType == typeof(List<AudioClip>))
			{
				field.SetValue(sounds, Clips(field.Name, 9));
			}
		}
	}

	private static List<AudioClip> Clips(string fieldName, int count)
	{
		var clips = new List<AudioClip>();
		for (int i = 0; i < count; i++)
		{
			clips.Add(new AudioClip { name = fieldName + i });
		}
		return clips;
	}
}
