// Replacement for the framework's A (analytics events). There is no analytics service: events are kept here, with their data, and nothing is sent.
using System.Collections.Generic;

namespace SeltaVel.Core.AnalyticLogging
{
	public static class A
	{
		/// <summary>One event: its name and its data as name, value pairs.</summary>
		public struct LoggedEvent
		{
			public string Name;
			public object[] Data;
		}

		static readonly List<LoggedEvent> Events = new List<LoggedEvent>();

		public static IReadOnlyList<LoggedEvent> Logged => Events;

		public static void LogCustomEvent(EventName name)
		{
			LogCustomEventWithData(name);
		}

		public static void LogCustomEventWithData(EventName name, params object[] namesAndValues)
		{
			LogCustomEventWithData(name.ToString(), namesAndValues);
		}

		/// <summary>An event named at run time.</summary>
		public static void LogCustomEventWithData(string name, params object[] namesAndValues)
		{
			lock (Events)
			{
				Events.Add(new LoggedEvent { Name = name, Data = namesAndValues });
			}
		}
	}
}
