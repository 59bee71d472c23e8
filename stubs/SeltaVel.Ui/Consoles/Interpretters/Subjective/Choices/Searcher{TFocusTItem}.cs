// Replacement for the framework's Searcher, written from its callers.
using System;
using System.Collections.Generic;
using SeltaVel.Ui.Consoles.Getters;
using SeltaVel.Ui.Tips;

namespace SeltaVel.Ui.Consoles.Interpretters.Subjective.Choices
{
	/// <summary>
	/// A filter box over a list of candidates read from the subject: the candidates the filter text lets through are
	/// offered by name, and picking one calls select. The stand-in GUI types nothing and picks nothing.
	/// </summary>
	public class Searcher<TFocus, TItem> : SubjectiveInterpretter<TFocus>
	{
		public IVS<string, TFocus> Label;

		public VSAT<List<TItem>, TFocus> Candidates;

		public Func<TItem, string, bool> Filter;

		public IVS<string, TItem> ItemName;

		public IVS<IToolTip, TItem> ItemToolTip;

		public Action<TFocus, TItem> Select;

		/// <summary>The text typed into the filter box.</summary>
		public string FilterText = "";

		public Searcher(TFocus focus, IVS<string, TFocus> label, IVS<IToolTip, TFocus> toolTip, VSAT<List<TItem>, TFocus> candidates, Func<TItem, string, bool> filter, IVS<string, TItem> itemName, IVS<IToolTip, TItem> itemToolTip, Action<TFocus, TItem> select, params string[] keys)
			: base(focus, toolTip, keys)
		{
			Label = label;
			Candidates = candidates;
			Filter = filter;
			ItemName = itemName;
			ItemToolTip = itemToolTip;
			Select = select;
		}

		/// <summary>The candidates that the filter text lets through.</summary>
		public List<TItem> GetMatches()
		{
			List<TItem> matches = new List<TItem>();
			List<TItem> candidates = Candidates == null ? null : Candidates.GetFromSubject(Subject);
			if (candidates == null)
			{
				return matches;
			}
			foreach (TItem item in candidates)
			{
				if (Filter == null || Filter(item, FilterText))
				{
					matches.Add(item);
				}
			}
			return matches;
		}

		/// <summary>Picks a candidate for the subject.</summary>
		public void Pick(TItem item)
		{
			if (Select != null)
			{
				Select(Subject, item);
			}
		}
	}
}
