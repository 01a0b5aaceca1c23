// Stand-in for Unity's Debug (headless): writes to the console.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Log,
		Exception
	}

	public static class Debug
	{
		// Raised for every message (text, stack trace, type): what Application.logMessageReceived hands on.
		internal static event Action<string, string, LogType> logged;

		static void Write(LogType type, string text, string stackTrace)
		{
			if (type == LogType.Log)
				Console.WriteLine(text);
			else if (type == LogType.Exception)
				Console.Error.WriteLine(type + ": " + text + Environment.NewLine + stackTrace);
			else
				Console.Error.WriteLine(type + ": " + text);
			logged?.Invoke(text, stackTrace, type);
		}

		public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null", ""); }
		public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null", ""); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
	}
}
