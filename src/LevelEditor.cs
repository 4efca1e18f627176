using System.IO;
using UnityEngine;

/// <summary>
/// Runs the in-game level editor on a level file; every change is saved to the file.
/// </summary>
public class LevelEditor : MonoBehaviour
{
	public string levelFile;
	public GUISkin skin;
	internal LevelConfig level;

	void Start()
	{
		EditorGui.OnLevelChanged(level);
	}

	void OnGUI()
	{
		EditorGui.DrawEditor(level, new Vector2(Screen.width, Screen.height), MakeTexture, GamePrefabs.instance, Save, 0, skin);
	}

	/// <summary>
	/// Nothing renders here: a prefab's picture is a blank texture named after it.
	/// </summary>
	private static Texture2D MakeTexture(GameObject prefab)
	{
		return new Texture2D(70, 70) { name = prefab.name };
	}

	private void Save()
	{
		File.WriteAllText(levelFile, level.Serialize());
	}
}
