// Stand-in for Unity's Debug (headless): writes to the console.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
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
			else
				Console.Error.WriteLine(type + ": " + text);
			logged?.Invoke(text, stackTrace, type);
		}

		public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null", Environment.StackTrace); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null", Environment.StackTrace); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null", Environment.StackTrace); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
	}
}
