// Replacement for the community CodeProfiler helper, written from its callers: it counts and times named sections.
using System.Collections.Generic;
using System.Diagnostics;

public static class CodeProfiler
{
	private class Section
	{
		public readonly Stopwatch Watch = new Stopwatch();
		public int Calls;
	}

	private static readonly Dictionary<string, Section> Sections = new Dictionary<string, Section>();

	public static void Begin(string id)
	{
		lock (Sections)
		{
			Section section;
			if (!Sections.TryGetValue(id, out section))
			{
				section = new Section();
				Sections.Add(id, section);
			}
			section.Calls++;
			section.Watch.Start();
		}
	}

	public static void End(string id)
	{
		lock (Sections)
		{
			Section section;
			if (Sections.TryGetValue(id, out section))
			{
				section.Watch.Stop();
			}
		}
	}
}
