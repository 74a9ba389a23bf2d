// Stands in for BinaryPrefs: ints and strings kept in a binary file under persistentDataPath, written on every set.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class BinaryPrefs
{
	static Dictionary<string, object> data;
	static string loadedFrom;
	static string FilePath => Path.Combine(Application.persistentDataPath, "BinaryPrefs.bin");

	static Dictionary<string, object> Data
	{
		get
		{
			if (loadedFrom == FilePath) return data;
			loadedFrom = FilePath;
			data = new Dictionary<string, object>();
			if (File.Exists(FilePath))
				using (var reader = new BinaryReader(File.OpenRead(FilePath)))
					for (int n = reader.ReadInt32(); n > 0; n--)
						data[reader.ReadString()] = reader.ReadBoolean() ? reader.ReadInt32() : (object)reader.ReadString();
			return data;
		}
	}

	static void Set(string key, object value)
	{
		Data[key] = value;
		Directory.CreateDirectory(Application.persistentDataPath);
		using (var writer = new BinaryWriter(File.Create(FilePath)))
		{
			writer.Write(data.Count);
			foreach (var pair in data)
			{
				writer.Write(pair.Key);
				writer.Write(pair.Value is int);
				if (pair.Value is int i) writer.Write(i);
				else writer.Write((string)pair.Value);
			}
		}
	}

	public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
	public static void SetInt(string key, int value) => Set(key, value);
	public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
	public static void SetString(string key, string value) => Set(key, value);
}
