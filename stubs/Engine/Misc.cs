// Stand-in for the rest of the Unity engine that the project calls: Debug (to the console),
// Application, Screen, PlayerPrefs (kept in memory; the host loads and saves them in a file),
// audio (a played clip is recorded, not heard), and the rendering types, which hold their
// settings and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}
	}

	public static class Application
	{
		public static bool isEditor
		{
			get { return false; }
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 800;
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values = new Dictionary<string, string>();

		public static string GetString(string key)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : string.Empty;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static int GetInt(string key)
		{
			int value;
			int.TryParse(GetString(key), out value);
			return value;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value.ToString();
		}

		public static void DeleteAll()
		{
			values.Clear();
		}

		/// <summary>
		/// Host side: replaces the values with those of the file; a missing file gives none.
		/// </summary>
		public static void LoadFile(string path)
		{
			values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
		}

		public static void SaveFile(string path)
		{
			File.WriteAllText(path, JsonSerializer.Serialize(values, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Names of the clips played, in order, for the host to show.
		/// </summary>
		public static readonly List<string> played = new List<string>();

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			played.Add(clip.name);
		}
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Shader shader;
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material ownMaterial;

		/// <summary>
		/// Each renderer gets a material of its own on first use, as in Unity.
		/// </summary>
		public Material material
		{
			get { return ownMaterial ?? (ownMaterial = new Material()); }
		}
	}

	public class SpriteRenderer : Renderer
	{
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public void SetTrigger(string name)
		{
			bools[name] = true;
		}
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
		}
	}

	public class GUISkin : Object
	{
	}

	public class GUIContent
	{
		public string text;
		public Texture image;

		public GUIContent(string text)
		{
			this.text = text;
		}

		public GUIContent(Texture image)
		{
			this.image = image;
		}

		/// <summary>
		/// What the host shows: the caption, or the texture's name.
		/// </summary>
		public override string ToString()
		{
			return image != null ? image.name : text ?? string.Empty;
		}
	}
}
