using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs the board and the editor are built from. No art ships: each prefab is a blank
/// placeholder with a SpriteRenderer, named after the sprite it stands for.
/// </summary>
public class GamePrefabs : MonoBehaviour
{
	internal static GamePrefabs instance;

	public GameObject[] playingObjectBackPrefab;
	public GameObject starParticles;
	public GameObject chocolateParticles;
	public GameObject jellyParticles;
	public GameObject chocolate;
	public GameObject jellyPrefab;
	public GameObject doubleJellyPrefab;
	public GameObject movingJelly;
	public GameObject cagePrefab;
	public GameObject Collector;
	public GameObject passable;
	public GameObject available;
	public GameObject notPassable;
	public Shader ObjectsShader;
	public EffectSign verticalEffectSign;
	public EffectSign horizontalEffectSign;
	public EffectSign xEffectSign;
	public EffectSign quadEffectSign;

	private GameObject holder;
	private readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

	void Awake()
	{
		instance = this;
		// The prefabs sit under an inactive holder, so they take no part in the scene.
		holder = new GameObject("Prefabs");
		holder.SetActive(false);
		playingObjectBackPrefab = new[] { Make("Back") };
		starParticles = Make("StarParticles");
		chocolateParticles = Make("ChocolateParticles");
		jellyParticles = Make("JellyParticles");
		chocolate = Make("Chocolate");
		jellyPrefab = Make("Jelly");
		doubleJellyPrefab = Make("Jelly2");
		movingJelly = Make("MovingJelly");
		cagePrefab = Make("Cage");
		Collector = Make("Collector");
		passable = Make("Passable");
		available = Make("Available");
		notPassable = Make("NotPassable");
		ObjectsShader = new Shader { name = "Objects" };
		verticalEffectSign = Make("VerticalSign").AddComponent<EffectSign>();
		horizontalEffectSign = Make("HorizontalSign").AddComponent<EffectSign>();
		xEffectSign = Make("XSign").AddComponent<EffectSign>();
		quadEffectSign = Make("QuadSign").AddComponent<EffectSign>();
	}

	private GameObject Make(string prefabName)
	{
		GameObject prefab;
		if (!prefabs.TryGetValue(prefabName, out prefab))
		{
			prefab = new GameObject(prefabName);
			prefab.transform.parent = holder.transform;
			prefab.AddComponent<SpriteRenderer>();
			prefabs[prefabName] = prefab;
		}
		return prefab;
	}

	/// <summary>
	/// Cage and bomb pieces carry their component and a lives label; the cage piece also its
	/// cage. Effect kinds have a prefab only for the editor: in play they are normal candies with
	/// signs.
	/// </summary>
	public GameObject GetPrefab(ItemKind kind, ColorKind color, bool forEditor = false)
	{
		string prefabName = GameLogic.GetSprite(kind, color);
		if (prefabs.ContainsKey(prefabName))
		{
			return prefabs[prefabName];
		}
		switch (kind)
		{
			case ItemKind.Normal:
			case ItemKind.Harvest:
			case ItemKind.Key:
			case ItemKind.Lock:
			case ItemKind.Creme:
			case ItemKind.Creme2:
			case ItemKind.Chocolate:
			case ItemKind.VericalEffect:
			case ItemKind.HorizontalEffect:
			case ItemKind.QuadEffect:
			case ItemKind.StarEffect:
				return Make(prefabName);
			case ItemKind.Cage:
			case ItemKind.Bomb:
				GameObject prefab = Make(prefabName);
				LivesCandy candy = kind == ItemKind.Cage ? (LivesCandy)prefab.AddComponent<CageCandy>() : prefab.AddComponent<BombCandy>();
				candy.text = AddPart(prefab, "Lives").AddComponent<TextLabel>();
				if (kind == ItemKind.Cage)
				{
					((CageCandy)candy).cage = AddPart(prefab, "cage");
				}
				return prefab;
			default:
				return null;
		}
	}

	private static GameObject AddPart(GameObject prefab, string partName)
	{
		var part = new GameObject(partName);
		part.transform.parent = prefab.transform;
		return part;
	}

	/// <summary>
	/// Jelly kinds only; a plain cell has no picture of its own.
	/// </summary>
	public GameObject GetPrefab(CellKind kind, bool forEditor)
	{
		switch (kind)
		{
			case CellKind.Jelly: return jellyPrefab;
			case CellKind.Jelly2: return doubleJellyPrefab;
			case CellKind.Chocolate: return chocolate;
			case CellKind.MovingJelly: return movingJelly;
			default: return null;
		}
	}

	/// <summary>
	/// No dedicated editor pictures ship; the editor draws the prefabs instead.
	/// </summary>
	public Texture2D GetEditorTexture(ItemKind kind, ColorKind color)
	{
		return null;
	}
}
