// Replacement for the Easy Save 2 library's ES2 class, written from its callers.
// A path "file?tag=name" names one entry of a file; the entries of a file are kept in it as one JSON object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public static class ES2
{
	private const string TagMarker = "?tag=";

	private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
	{
		ContractResolver = new EngineFieldsResolver()
	});

	public static bool Exists(string path)
	{
		string file;
		string tag;
		Split(path, out file, out tag);
		if (tag == null)
		{
			return File.Exists(file) || Directory.Exists(file);
		}
		JObject entries = ReadEntries(file, false);
		return entries != null && entries[tag] != null;
	}

	public static void Save<T>(T data, string path)
	{
		string file;
		string tag;
		Split(path, out file, out tag);
		JObject entries = ReadEntries(file, false) ?? new JObject();
		entries[tag ?? string.Empty] = JToken.FromObject(data, Serializer);
		string folder = Path.GetDirectoryName(file);
		if (!string.IsNullOrEmpty(folder))
		{
			Directory.CreateDirectory(folder);
		}
		// This stub keeps every tag of a file as one JSON object written as UTF-8 text, while Easy
		// Save 2 writes its own binary format, so files saved by one cannot be loaded by the
		// other.
		File.WriteAllText(file, entries.ToString(Formatting.None), Encoding.UTF8);
	}

	public static T Load<T>(string path)
	{
		return Entry(path).ToObject<T>(Serializer);
	}

	public static T[] LoadArray<T>(string path)
	{
		return Entry(path).ToObject<T[]>(Serializer);
	}

	public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string path)
	{
		return Entry(path).ToObject<Dictionary<TKey, TValue>>(Serializer);
	}

	public static void SaveRaw(byte[] data, string path)
	{
		string file;
		string tag;
		Split(path, out file, out tag);
		string folder = Path.GetDirectoryName(file);
		if (!string.IsNullOrEmpty(folder))
		{
			Directory.CreateDirectory(folder);
		}
		File.WriteAllBytes(file, data);
	}

	public static byte[] LoadRaw(string path)
	{
		string file;
		string tag;
		Split(path, out file, out tag);
		return File.ReadAllBytes(file);
	}

	public static Texture2D LoadImage(string path)
	{
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(LoadRaw(path));
		return texture;
	}

	public static void Delete(string path)
	{
		string file;
		string tag;
		Split(path, out file, out tag);
		if (tag == null)
		{
			if (Directory.Exists(file))
			{
				Directory.Delete(file, true);
			}
			else if (File.Exists(file))
			{
				File.Delete(file);
			}
			return;
		}
		JObject entries = ReadEntries(file, false);
		if (entries != null && entries.Remove(tag))
		{
			File.WriteAllText(file, entries.ToString(Formatting.None), Encoding.UTF8);
		}
	}

	public static string[] GetFiles(string path)
	{
		string file;
		string tag;
		Split(path, out file, out tag);
		if (!Directory.Exists(file))
		{
			return new string[0];
		}
		return Directory.GetFiles(file).Select(Path.GetFileName).ToArray();
	}

	public static string[] GetFolders(string path)
	{
		string file;
		string tag;
		Split(path, out file, out tag);
		if (!Directory.Exists(file))
		{
			return new string[0];
		}
		return Directory.GetDirectories(file).Select(Path.GetFileName).ToArray();
	}

	private static JToken Entry(string path)
	{
		string file;
		string tag;
		Split(path, out file, out tag);
		JToken entry = ReadEntries(file, true)[tag ?? string.Empty];
		if (entry == null)
		{
			throw new KeyNotFoundException("No entry with tag \"" + tag + "\" in " + file);
		}
		return entry;
	}

	private static void Split(string path, out string file, out string tag)
	{
		int index = path.IndexOf(TagMarker, StringComparison.Ordinal);
		if (index < 0)
		{
			file = path;
			tag = null;
			return;
		}
		file = path.Substring(0, index);
		tag = path.Substring(index + TagMarker.Length);
	}

	/// <summary>
	/// The entries of a file, or null when it is missing (or, unless mustRead, not a file of entries).
	/// </summary>
	private static JObject ReadEntries(string file, bool mustRead)
	{
		if (!File.Exists(file))
		{
			if (mustRead)
			{
				throw new FileNotFoundException("No such file", file);
			}
			return null;
		}
		try
		{
			return JObject.Parse(File.ReadAllText(file, Encoding.UTF8));
		}
		catch (JsonReaderException)
		{
			if (mustRead)
			{
				throw;
			}
			return null;
		}
	}

	/// <summary>
	/// The engine's value types (vectors, rotations, colours) are written as their fields only.
	/// </summary>
	private class EngineFieldsResolver : DefaultContractResolver
	{
		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			if (objectType.Namespace == "UnityEngine" && objectType.IsValueType)
			{
				return objectType.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>().ToList();
			}
			return base.GetSerializableMembers(objectType);
		}
	}
}
