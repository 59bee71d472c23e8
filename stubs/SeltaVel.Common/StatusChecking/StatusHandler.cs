// Replacement for the framework's StatusHandler, written from its callers.
using System.Collections.Generic;

namespace SeltaVel.Common.StatusChecking
{
	/// <summary>
	/// Checks the registered blocks of a construct and keeps what each reported: once a second for
	/// every block, five times a second for the parts the player has selected.
	/// </summary>
	public class StatusHandler : IStatusUpdate
	{
		private readonly List<ICheckState> _checkable = new List<ICheckState>();
		private readonly Dictionary<IFlagState, KeyValuePair<StatusLevel, string>> _reports = new Dictionary<IFlagState, KeyValuePair<StatusLevel, string>>();
		private readonly List<IFlagState> _selected = new List<IFlagState>();

		public bool IsBuildMode { get; private set; }

		public double LastSelectionTime { get; private set; }

		public object SelectedNode { get; private set; }

		public bool MustHighlightSelection { get; private set; }

		public IEnumerable<IFlagState> Selected
		{
			get
			{
				return _selected;
			}
		}

		public void RegisterCheckableBlock(ICheckState toAdd)
		{
			if (toAdd != null && !_checkable.Contains(toAdd))
			{
				_checkable.Add(toAdd);
			}
		}

		public void UnregisterCheckableBlock(ICheckState toRemove)
		{
			_checkable.Remove(toRemove);
			IFlagState part = toRemove as IFlagState;
			if (part != null)
			{
				_reports.Remove(part);
				_selected.Remove(part);
			}
		}

		public void FlagOkay(IFlagState part)
		{
			Report(part, StatusLevel.Okay, null);
		}

		public void FlagWarning(IFlagState part, string message)
		{
			Report(part, StatusLevel.Warning, message);
		}

		public void FlagError(IFlagState part, string message)
		{
			Report(part, StatusLevel.Error, message);
		}

		/// <summary>
		/// Keeps the worst report a part makes in one check.
		/// </summary>
		private void Report(IFlagState part, StatusLevel level, string message)
		{
			if (part == null)
			{
				return;
			}
			KeyValuePair<StatusLevel, string> existing;
			if (_reports.TryGetValue(part, out existing) && existing.Key > level)
			{
				return;
			}
			_reports[part] = new KeyValuePair<StatusLevel, string>(level, message);
		}

		public StatusLevel GetLevel(IFlagState part)
		{
			KeyValuePair<StatusLevel, string> report;
			return _reports.TryGetValue(part, out report) ? report.Key : StatusLevel.Okay;
		}

		public string GetMessage(IFlagState part)
		{
			KeyValuePair<StatusLevel, string> report;
			return _reports.TryGetValue(part, out report) ? report.Value : null;
		}

		public void RunOncePerSecond(bool buildMode)
		{
			IsBuildMode = buildMode;
			_reports.Clear();
			foreach (ICheckState checkable in _checkable.ToArray())
			{
				checkable.CheckStatus(this);
			}
		}

		public void Run5PerSecond(double time, bool buildMode)
		{
			IsBuildMode = buildMode;
			foreach (IFlagState part in _selected.ToArray())
			{
				ICheckState checkable = part as ICheckState;
				if (checkable != null)
				{
					_reports.Remove(part);
					checkable.CheckStatus(this);
				}
			}
		}

		public void NodeSelected(double time, object node, IFlagState optionalGoverner, IEnumerable<IFlagState> components, int count, bool buildMode)
		{
			IsBuildMode = buildMode;
			LastSelectionTime = time;
			SelectedNode = node;
			_selected.Clear();
			if (optionalGoverner != null)
			{
				_selected.Add(optionalGoverner);
			}
			if (components != null)
			{
				foreach (IFlagState component in components)
				{
					if (_selected.Count >= count + (optionalGoverner != null ? 1 : 0))
					{
						break;
					}
					_selected.Add(component);
				}
			}
		}

		public void PartSelected(double time, IFlagState part, bool buildMode, bool mustHighlightBlock)
		{
			IsBuildMode = buildMode;
			LastSelectionTime = time;
			SelectedNode = null;
			MustHighlightSelection = mustHighlightBlock;
			_selected.Clear();
			if (part != null)
			{
				_selected.Add(part);
			}
		}

		public void CleanUp()
		{
			_checkable.Clear();
			_reports.Clear();
			_selected.Clear();
		}
	}
}
