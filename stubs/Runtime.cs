// Stands in for Unity's runtime services and plain components: time, logs, input, prefs, resources, JSON, rendering, audio and animation state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string fileName;
		public string menuName;
	}

	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	public abstract class PropertyAttribute : Attribute { }

	public static class Time
	{
		public static float time => (float)Host.Now;
		public static float deltaTime => Host.FrameTime;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		/// <summary>
		/// An error goes out like a plain log line here, with no error level, unlike Unity.
		/// </summary>
		public static void LogError(object message) => Log(message);
		/// <summary>
		/// Draws nothing here, while Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>The host may point it elsewhere, as a test does.</summary>
		public static string persistentDataPath { get; set; } =
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "HoopGame");
	}

	/// <summary>Kept in a file under persistentDataPath, written on Save (the host saves on quit).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> data;
		static string loadedFrom;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		static Dictionary<string, int> Data
		{
			get
			{
				if (loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
				}
				return data;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetInt(string key, int value) => Data[key] = value;
		public static bool HasKey(string key) => Data.ContainsKey(key);

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
		}
	}

	/// <summary>Assets are JSON files of their fields under Resources/ beside the program.</summary>
	public static class Resources
	{
		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object
		{
			var file = Path.Combine(Root, path + ".json");
			return File.Exists(file) ? Read<T>(file) : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			var dir = Path.Combine(Root, path);
			return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.json").OrderBy(f => f).Select(Read<T>).ToArray() : new T[0];
		}

		static T Read<T>(string file) where T : Object
		{
			var asset = (T)(Object)ScriptableObject.CreateInstance(typeof(T));
			JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}
	}

	/// <summary>Public and [SerializeField] fields; enums as numbers.</summary>
	public static class JsonUtility
	{
		public static string ToJson(object obj) => Write(obj).ToJsonString();
		public static T FromJson<T>(string json) => (T)Read(JsonNode.Parse(json), typeof(T));
		public static void FromJsonOverwrite(string json, object objectToOverwrite) => Fill(JsonNode.Parse(json).AsObject(), objectToOverwrite);

		/// <summary>
		/// A nested object is written whatever its type, while Unity writes a nested class only
		/// when it is marked [Serializable].
		/// </summary>
		static IEnumerable<FieldInfo> Fields(Type type) =>
			type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(f => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))));

		static JsonNode Write(object value)
		{
			switch (value)
			{
				case null: return null;
				case string s: return JsonValue.Create(s);
				case bool b: return JsonValue.Create(b);
				case Enum e: return JsonValue.Create(Convert.ToInt32(e));
				case float f: return JsonValue.Create(f);
				case int i: return JsonValue.Create(i);
				case IList list: return new JsonArray(list.Cast<object>().Select(Write).ToArray());
			}
			var o = new JsonObject();
			foreach (var f in Fields(value.GetType())) o[f.Name] = Write(f.GetValue(value));
			return o;
		}

		static object Read(JsonNode node, Type type)
		{
			if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(string)) return node.GetValue<string>();
			if (type == typeof(bool)) return node.GetValue<bool>();
			if (type.IsEnum) return Enum.ToObject(type, node.GetValue<int>());
			if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), type);
			var items = node as JsonArray;
			if (type.IsArray)
			{
				var array = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) array.SetValue(Read(items[i], type.GetElementType()), i);
				return array;
			}
			if (typeof(IList).IsAssignableFrom(type))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in items) list.Add(Read(item, type.GetGenericArguments()[0]));
				return list;
			}
			var obj = type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
			Fill(node.AsObject(), obj);
			return obj;
		}

		static void Fill(JsonObject node, object obj)
		{
			foreach (var f in Fields(obj.GetType()))
				if (node.TryGetPropertyValue(f.Name, out var v)) f.SetValue(obj, Read(v, f.FieldType));
		}
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	public class Shader : Object
	{
		static readonly List<string> names = new List<string>();
		internal static string NameOf(int id) => names[id];
		/// <summary>
		/// Any name gives a new shader here, while Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };

		public static int PropertyToID(string name)
		{
			if (!names.Contains(name)) names.Add(name);
			return names.IndexOf(name);
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material(Shader shader) { name = shader.name; }
		public void SetFloat(string name, float value) => floats[name] = value;
		public void SetFloat(int nameID, float value) => SetFloat(Shader.NameOf(nameID), value);
		/// <summary>
		/// A property that was never set reads 0 here, not the shader's default as in Unity.
		/// </summary>
		public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;
	}

	public class Renderer : Component
	{
		Material _material;
		/// <summary>
		/// The first read makes a fresh material named after the Standard shader, not a copy of the
		/// renderer's shared material as Unity gives.
		/// </summary>
		public Material material => _material ?? (_material = new Material(Shader.Find("Standard")));
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	/// <summary>Plays for the clip's length on the stand-in's clock.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float playedAt = float.NegativeInfinity;
		public void Play() => playedAt = Time.time;
		public bool isPlaying => clip != null && Time.time - playedAt < clip.length;
	}

	/// <summary>An effect plays for one second on the stand-in's clock.</summary>
	public class ParticleSystem : Component
	{
		float playedAt = float.NegativeInfinity;
		public void Play() => playedAt = Time.time;
		public bool isPlaying => Time.time - playedAt < 1f;
	}

	public class Animation : Behaviour { }

	/// <summary>
	/// Keeps parameters; the host ties a parameter to an animation event, a message sent to this
	/// object a while after the parameter is set to the value.
	/// </summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		public List<(string parameter, bool value, string message, float delay)> events = new List<(string, bool, string, float)>();

		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v;
		public void SetBool(string name, bool value) => Set(name, value);
		public void SetTrigger(string name) => Set(name, true);
		public void AddEvent(string parameter, bool value, string message, float delay) => events.Add((parameter, value, message, delay));

		void Set(string name, bool value)
		{
			parameters[name] = value;
			foreach (var e in events.Where(e => e.parameter == name && e.value == value))
				Host.After(e.delay, () =>
				{
					if (this && gameObject.activeInHierarchy) gameObject.SendMessage(e.message);
				});
		}
	}

	public struct ClothSphereColliderPair
	{
		public ClothSphereColliderPair(SphereCollider first, SphereCollider second)
		{
			this.first = first;
			this.second = second;
		}
		public SphereCollider first { get; set; }
		public SphereCollider second { get; set; }
	}

	public class Cloth : Component
	{
		public ClothSphereColliderPair[] sphereColliders { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public enum KeyCode { UpArrow = 273, DownArrow = 274 }

	/// <summary>Set by the host; a change is seen from the next frame on.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool pending, held, wasHeld;

		public static bool GetKey(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// Only the left button (0) can be held here, while Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
		public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;

		public static void SetMouseButton(bool down) => pending = down;

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) keys.Add(key);
			else keys.Remove(key);
		}

		internal static void NextFrame()
		{
			wasHeld = held;
			held = pending;
		}
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName) { }
	}
}
