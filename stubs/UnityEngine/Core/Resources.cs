// Stand-in for Unity's Resources and TextAsset (headless): prefab descriptors and text files under Resources/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { data = bytes; }

		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".csv", ".txt", ".lua", ".bytes" };
		static readonly Dictionary<(string, string), Object> loaded = new Dictionary<(string, string), Object>();

		internal static string Root
		{
			get { return Environment.GetEnvironmentVariable("GAME_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// A prefab (as a GameObject asset, not in the scene), else a text file as TextAsset; missing art of another
		// asset type (sound, texture, material...) is a blank placeholder.
		public static Object Load(string path, Type type)
		{
			bool wantsObject = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			if (wantsObject)
			{
				GameObject prefab = (GameObject)Cached(path, ".prefab", () => PrefabLoader.Load(path, Path.Combine(Root, path + ".prefab")));
				if (prefab != null)
					return type == typeof(Object) || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				foreach (string extension in textExtensions)
				{
					Object text = Cached(path, extension, () => new TextAsset(File.ReadAllBytes(Path.Combine(Root, path + extension))) { name = Path.GetFileName(path) });
					if (text != null)
						return text;
				}
				return null;
			}
			if (wantsObject || type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				return null;
			// A missing asset of a type with a parameterless constructor gives a blank instance in
			// this stub, cached by path and type name, unlike Unity, where Resources.Load returns
			// null when nothing is found at the path.
			if (!loaded.TryGetValue((path, type.FullName), out Object placeholder))
			{
				placeholder = (Object)Activator.CreateInstance(type, true);
				placeholder.name = Path.GetFileName(path);
				loaded[(path, type.FullName)] = placeholder;
			}
			return placeholder;
		}

		static Object Cached(string path, string extension, Func<Object> load)
		{
			if (loaded.TryGetValue((path, extension), out Object asset))
				return asset;
			if (!File.Exists(Path.Combine(Root, path + extension)))
				return null;
			asset = load();
			loaded[(path, extension)] = asset;
			return asset;
		}

		public static Object[] LoadAll(string path, Type type)
		{
			string folder = Path.Combine(Root, path);
			if (!Directory.Exists(folder))
				return new Object[0];
			return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
				.Where(f => f.EndsWith(".prefab") || textExtensions.Contains(Path.GetExtension(f)))
				.Select(f => Path.ChangeExtension(Path.GetRelativePath(Root, f), null).Replace('\\', '/'))
				.Distinct().OrderBy(p => p, StringComparer.Ordinal)
				.Select(p => Load(p, type)).Where(a => a != null && type.IsInstanceOfType(a)).ToArray();
		}

		/// <summary>
		/// Does nothing in this stub and returns nothing; Unity unloads assets that are no longer
		/// referenced and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}
