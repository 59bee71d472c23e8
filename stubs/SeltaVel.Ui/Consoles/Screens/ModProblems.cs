// Replacement for the framework's ModProblems, written from its callers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeltaVel.Ui.Consoles.Screens
{
	/// <summary>The mods that have problems, by name.</summary>
	public static class ModProblems
	{
		public static readonly Dictionary<string, ModProblem> AllModProblems = new Dictionary<string, ModProblem>();

		public static int Count
		{
			get { return AllModProblems.Count; }
		}

		public static void Add(string modName, ModProblem problem)
		{
			AllModProblems[modName] = problem;
		}
	}
}
