using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads assets from Resources and keeps each loaded asset, with the objects made from it or
/// using it, until none of those objects is left. Tables are Resources/Data/&lt;name&gt;.csv and
/// scripts Resources/Lua/&lt;name&gt;.lua.
/// </summary>
public static class ResourceSystem
{
	private class Entry
	{
		public Object asset;
		public List<Object> references = new List<Object>();
	}

	private static Dictionary<string, Entry> entries = new Dictionary<string, Entry>();

	/// <summary>
	/// A temporary load (text read once) is returned without being kept.
	/// </summary>
	public static Object Load(string path, bool temporary = false)
	{
		Entry entry;
		if (entries.TryGetValue(path, out entry))
		{
			return entry.asset;
		}

		Object asset = Resources.Load(path);
		if (asset != null && !temporary)
		{
			entry = new Entry();
			entry.asset = asset;
			entries.Add(path, entry);
		}
		return asset;
	}

	/// <summary>
	/// Loads the asset and keeps it for as long as owner lives.
	/// </summary>
	public static Object LoadRef(string path, Object owner)
	{
		Object asset = Load(path);
		if (asset != null)
		{
			RegisterReference(path, owner);
		}
		return asset;
	}

	public static void RegisterReference(string path, Object reference)
	{
		Entry entry;
		if (entries.TryGetValue(path, out entry))
		{
			entry.references.Add(reference);
		}
	}

	public static void Unload(string path)
	{
		entries.Remove(path);
	}

	/// <summary>
	/// Drops every asset whose referring objects have all been destroyed.
	/// </summary>
	public static void UnloadUnusedAssets()
	{
		foreach (string path in new List<string>(entries.Keys))
		{
			Entry entry = entries[path];
			entry.references.RemoveAll(reference => reference == null);
			if (entry.references.Count == 0)
			{
				entries.Remove(path);
			}
		}
	}

	public static byte[] LoadCSV(string name)
	{
		TextAsset text = Resources.Load("Data/" + name) as TextAsset;
		return text != null ? text.bytes : null;
	}

	public static string GetLua(string name)
	{
		TextAsset text = Resources.Load("Lua/" + name) as TextAsset;
		return text != null ? text.text : null;
	}
}
