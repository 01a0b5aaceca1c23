/*
 * Appends time-stamped lines to text files, with each line starting with the local short date and
 * short time followed by the message. Initialize stores a default path for the overloads that take
 * no path, and those overloads create the missing directory first. The overloads that take a path
 * write to it as given. Every call opens the file for appending and disposes the writer before
 * returning, so no file stays open between calls.
 */
using System;
using System.IO;

using UnityEngine;

public static class Logger
{
	private static string _filePath;
	/// <summary>
	/// Stays null until Initialize is called.
	/// </summary>
	public static string filePath { get { return _filePath; } }
	
	public static void Initialize(string path)
	{
		_filePath = path;
	}

	public static void Write(string path, string msg)
	{
		using(StreamWriter writer = File.AppendText(path))
		{
			writer.WriteLine("{0} {1}: {2}", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString(), msg);
			writer.Flush();
		}
	}

	public static void Write(string path, string[] list, string prefix = "", string suffix = "")
	{
		using(StreamWriter writer = File.AppendText(path))
		{
			// The date and time are read once, so every line of the list carries the same stamp.
			string date = DateTime.Now.ToShortDateString();
			string time = DateTime.Now.ToShortTimeString();
			// An empty array writes no lines, though AppendText still creates the file.
			for(int i = 0; i < list.Length; ++i)
				writer.WriteLine("{0} {1}: {2}{3}{4}", date, time, prefix, list[i], suffix);
			writer.Flush();
		}
	}

	public static void Write(string msg)
	{
		CreateDirectory(_filePath);

		using(StreamWriter writer = File.AppendText(_filePath))
		{
			writer.WriteLine("{0} {1}: {2}", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString(), msg);
			writer.Flush();
		}
	}

	public static void Write(string[] list, string prefix = "", string suffix = "")
	{
		CreateDirectory(_filePath);

		using(StreamWriter writer = File.AppendText(_filePath))
		{
			string date = DateTime.Now.ToShortDateString();
			string time = DateTime.Now.ToShortTimeString();
			for(int i = 0; i < list.Length; ++i)
				writer.WriteLine("{0} {1}: {2}{3}{4}", date, time, prefix, list[i], suffix);
			writer.Flush();
		}
	}

	public static void WriteSpace()
	{
		CreateDirectory(_filePath);

		using(StreamWriter writer = File.AppendText(_filePath))
		{
			writer.WriteLine(string.Empty);
			writer.Flush();
		}
	}

	static void CreateDirectory(string path)
	{
		string directoryName = Path.GetDirectoryName(path);
		// A bare file name gives an empty directory name, which is skipped.
		if(!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
			Directory.CreateDirectory(directoryName);
	}
}
