// Stand-in for the engine's SystemInfo, written from its callers: reads what .NET tells of the machine.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem
		{
			get { return RuntimeInformation.OSDescription; }
		}

		public static int processorCount
		{
			get { return Environment.ProcessorCount; }
		}

		public static string processorType
		{
			// The process architecture, not the processor's model name as in Unity.
			get { return RuntimeInformation.ProcessArchitecture.ToString(); }
		}

		public static int processorFrequency
		{
			get { return 0; }
		}

		public static int systemMemorySize
		{
			get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
		}

		public static string deviceUniqueIdentifier
		{
			// The machine name, so it is neither hashed nor unique like Unity's.
			get { return Environment.MachineName; }
		}

		public static string graphicsDeviceName
		{
			get { return "none"; }
		}

		public static int graphicsMemorySize
		{
			get { return 0; }
		}
	}
}
