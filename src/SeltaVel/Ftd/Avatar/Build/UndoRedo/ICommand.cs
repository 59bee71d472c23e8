/*
 * Contract for a command that can Execute and Undo, carrying a start time, an owner, a
 * first-execute flag and a Next link to another ICommand.
 */
using SeltaVel.Core.Widgets;
using UnityEngine;

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
	public interface ICommand
	{
		GameTime StartTime { get; set; }

		bool IsFirstExecute { get; set; }

		ICommand Next { get; set; }

		NetworkPlayer Owner { get; set; }

		string Name { get; }

		void Execute();

		void Undo();

		void Apply();

		ICommand GetLast();

		string GetDescription();
	}
}
