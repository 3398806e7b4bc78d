// Stand-in for the rest of UnityEngine that the scripts call: audio and looks as state only, PlayerPrefs kept in a
// file, JsonUtility handed to System.Text.Json, Resources from placeholder files, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, minDistance = 1, maxDistance = 500;
		public bool loop, playOnAwake = true;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play only sets isPlaying and makes no sound, and isPlaying stays true until Stop,
		/// whereas in Unity it turns false once a non-looping clip ends.
		/// </summary>
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class AudioListener : Behaviour { }

	public enum PlayMode { StopSameLayer, StopAll }

	public class AnimationState
	{
		public string name;
		public float speed = 1, length = 1;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();

		// The clip that plays now (a stand-in member: Unity shows it in the animation window).
		public string CurrentClip { get; private set; }

		/// <summary>
		/// An unknown name gets a new state here, while Unity's indexer returns null for a clip the
		/// Animation does not hold.
		/// </summary>
		public AnimationState this [string name] {
			get {
				if (!states.TryGetValue (name, out AnimationState state))
					states [name] = state = new AnimationState { name = name };
				return state;
			}
		}
		public void Play (string name) { CurrentClip = name; }
		public void CrossFade (string name) { CurrentClip = name; }
		public void CrossFade (string name, float fadeLength) { CurrentClip = name; }
		public void CrossFade (string name, float fadeLength, PlayMode mode) { CurrentClip = name; }
	}

	public class Camera : Behaviour { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material ();
	}

	public class MeshRenderer : Renderer { }

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement> ();
		static string file;

		// Where the prefs live between starts of the program; null keeps them in memory only.
		internal static void Reset (string path)
		{
			file = path;
			values = path != null && File.Exists (path)
				? JsonSerializer.Deserialize<Dictionary<string, JsonElement>> (File.ReadAllText (path))
				: new Dictionary<string, JsonElement> ();
		}

		public static string FilePath { get { return file; } set { Reset (value); } }

		static void Set (string key, object value) { values [key] = JsonSerializer.SerializeToElement (value); }
		static bool Get (string key, JsonValueKind kind, out JsonElement e) { return values.TryGetValue (key, out e) && e.ValueKind == kind; }

		public static void SetInt (string key, int value) { Set (key, new[] { value }); }
		public static void SetFloat (string key, float value) { Set (key, value); }
		public static void SetString (string key, string value) { Set (key, value); }
		public static int GetInt (string key, int defaultValue = 0) { return Get (key, JsonValueKind.Array, out JsonElement e) ? e [0].GetInt32 () : defaultValue; }
		public static float GetFloat (string key, float defaultValue = 0) { return Get (key, JsonValueKind.Number, out JsonElement e) ? e.GetSingle () : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { return Get (key, JsonValueKind.String, out JsonElement e) ? e.GetString () : defaultValue; }
		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static void DeleteKey (string key) { values.Remove (key); }
		public static void DeleteAll () { values.Clear (); }
		public static void Save ()
		{
			if (file != null)
				File.WriteAllText (file, JsonSerializer.Serialize (values));
		}
	}

	public static class JsonUtility
	{
		// Public fields only, as Unity's serializer takes them.
		static readonly JsonSerializerOptions options = new JsonSerializerOptions {
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver {
				Modifiers = {
					info => {
						foreach (var p in info.Properties.Where (p => !(p.AttributeProvider is FieldInfo)).ToList ())
							info.Properties.Remove (p);
					}
				}
			}
		};

		public static string ToJson (object obj) { return JsonSerializer.Serialize (obj, obj.GetType (), options); }
		public static T FromJson<T> (string json) { return JsonSerializer.Deserialize<T> (json, options); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object> ();

		// Placeholder files under Resources beside the assembly; the file's ending tells the type.
		public static Object Load (string path)
		{
			if (cache.TryGetValue (path, out Object cached))
				return cached;
			string dir = Path.Combine (AppContext.BaseDirectory, "Resources");
			// Only files directly in the Resources folder are matched, by bare name, and a
			// placeholder object stands in for the asset; Unity loads the real asset and takes
			// paths through subfolders.
			string found = Directory.Exists (dir) ? Directory.GetFiles (dir).FirstOrDefault (f => Path.GetFileNameWithoutExtension (f) == path) : null;
			if (found == null)
				return null;
			Object obj;
			switch (Path.GetExtension (found)) {
			case ".guiskin": obj = new GUISkin (); break;
			case ".ttf": obj = new Font (); break;
			case ".wav": obj = new AudioClip (); break;
			default: obj = new Texture2D (64, 64); break;
			}
			obj.name = path;
			return cache [path] = obj;
		}

		public static T Load<T> (string path) where T : Object { return Load (path) as T; }
	}

	public static class Debug
	{
		// The host runs as a development build.
		public static bool isDebugBuild { get { return true; } }
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine (message); }
		/// <summary>
		/// Draws nothing, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
	}
}
