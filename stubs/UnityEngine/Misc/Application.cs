// Stand-in for Unity's Application and RuntimePlatform (headless): a Linux player; settings come from environment variables.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		static Application()
		{
			Debug.logged += (condition, stackTrace, type) => logMessageReceived?.Invoke(condition, stackTrace, type);
		}

		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

		// GAME_VERSION sets the version the game reports.
		public static string version => Environment.GetEnvironmentVariable("GAME_VERSION") is string v && v.Length > 0 ? v : "1.0.0";

		// Stored only: the start program runs a fixed 30 frames a second; -1 is the platform default.
		public static int targetFrameRate { get; set; } = -1;

		public static string bundleIdentifier => "com.DefaultCompany.Game";

		// GAME_DATA_PATH names the folder; by default "data" under the current directory. Created on first use.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Directory.GetCurrentDirectory(), "data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}

		// The start program ends after the frame (EngineLoop.QuitRequested).
		public static void Quit()
		{
			EngineLoop.RequestQuit();
		}
	}
}
