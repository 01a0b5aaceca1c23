// Stand-in for Unity's SystemInfo and DeviceType (headless): describes the machine the program runs on.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum DeviceType
	{
		Desktop = 3,
	}

	public static class SystemInfo
	{
		public static string deviceModel => Environment.MachineName;
		public static DeviceType deviceType => DeviceType.Desktop;
		public static string operatingSystem => RuntimeInformation.OSDescription;
		public static string processorType => RuntimeInformation.ProcessArchitecture + " x" + Environment.ProcessorCount;
		public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
		public static string graphicsDeviceName => "Null Device";
	}
}
