// Replacement for the framework's ContextualControlTips, written from its callers.
using System.Collections.Generic;
using SeltaVel.Common.Controls.Uis;

namespace SeltaVel.Common.Controls.Hud
{
	/// <summary>
	/// The tips shown on the HUD about the controls that can be used now, one a row.
	/// </summary>
	public class ContextualControlTips
	{
		public List<ContextualControlTip> Tips { get; } = new List<ContextualControlTip>();

		public int Rows
		{
			get
			{
				return Tips.Count;
			}
		}

		public void Add(ContextualControlTip tip)
		{
			Tips.Add(tip);
		}

		/// <summary>
		/// Drops empty tips and tips repeating an earlier one.
		/// </summary>
		public void Squeeze()
		{
			HashSet<string> seen = new HashSet<string>();
			Tips.RemoveAll(t => t == null || string.IsNullOrEmpty(t.Text) || !seen.Add((t.Key ?? string.Empty) + "\n" + t.Text));
		}
	}
}
