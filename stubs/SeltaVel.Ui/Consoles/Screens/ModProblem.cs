// Replacement for the framework's ModProblem, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Screens
{
	/// <summary>A mod that has a problem, and whether it is enabled.</summary>
	public class ModProblem
	{
		public readonly Guid Guid;

		public readonly string Problem;

		private bool _enabled;

		public ModProblem(Guid guid, string problem, bool enabled)
		{
			Guid = guid;
			Problem = problem ?? "";
			_enabled = enabled;
		}

		public bool IsEnabled()
		{
			return _enabled;
		}

		public void SetEnabled(bool enabled)
		{
			_enabled = enabled;
		}

		public override string ToString()
		{
			return Problem;
		}
	}
}
