// Replacement for the framework's ConfigurationManagement (the change log: entries by version, release dates and summaries), written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SeltaVel.Core.ChangeControl
{
	public class ConfigurationManagement
	{
		public static ConfigurationManagement Instance { get; } = new ConfigurationManagement();

		readonly List<Change> _changes = new List<Change>();
		readonly Dictionary<V, DateTime> _releaseDates = new Dictionary<V, DateTime>();
		readonly Dictionary<V, string> _summaries = new Dictionary<V, string>();
		V _filter;
		bool _filterIncludesEarlierSubs;
		bool _filterExact;

		public void Add(Change change)
		{
			_changes.Add(change);
		}

		public void Add(Change[] changes)
		{
			_changes.AddRange(changes);
		}

		public void AddManyForTheSameThing(V version, string tag, ChangeType type, string[] descriptions)
		{
			foreach (string description in descriptions)
			{
				Add(new Change(version, type, tag, description));
			}
		}

		/// <summary>Adds entries given as tag, text, tag, text... to the newest version in the log.</summary>
		public void AddToLatestVersion(ChangeType type, string[] tagsAndTexts)
		{
			V latest = GetVersions().LastOrDefault() ?? new V(0, 0, 0);
			for (int i = 0; i + 1 < tagsAndTexts.Length; i += 2)
			{
				Add(new Change(latest, type, tagsAndTexts[i], tagsAndTexts[i + 1]));
			}
		}

		public void SetReleaseDate(V version, DateTime date, string summary)
		{
			_releaseDates[version] = date;
			if (!string.IsNullOrEmpty(summary))
			{
				_summaries[version] = summary;
			}
		}

		public bool GetReleaseDate(V version, out DateTime date)
		{
			return _releaseDates.TryGetValue(version, out date);
		}

		public bool GetReleaseSummary(V version, out string summary)
		{
			return _summaries.TryGetValue(version, out summary);
		}

		/// <summary>Every version that has entries or a release date, oldest first.</summary>
		public List<V> GetVersions()
		{
			return _changes.Select(c => c.Version).Concat(_releaseDates.Keys).Distinct().OrderBy(v => v).ToList();
		}

		/// <summary>Chooses which entries GetSelected returns: those of the given version (exact), or of it and the versions before it.</summary>
		public void SetVersionfilter(V version, bool exact, bool includeEarlierSubs)
		{
			_filter = version;
			_filterExact = exact;
			_filterIncludesEarlierSubs = includeEarlierSubs;
		}

		public List<Change> GetSelected()
		{
			if (_filter == null)
			{
				return _changes.ToList();
			}
			if (_filterExact)
			{
				return _changes.Where(c => c.Version == _filter).ToList();
			}
			if (_filterIncludesEarlierSubs)
			{
				return _changes.Where(c => c.Version.CompareTo(_filter) <= 0).ToList();
			}
			return _changes.Where(c => c.Version.Major == _filter.Major && c.Version.Minor == _filter.Minor).ToList();
		}
	}
}
