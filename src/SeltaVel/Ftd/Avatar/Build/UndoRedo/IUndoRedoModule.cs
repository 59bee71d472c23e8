/*
 * Undo and redo contract holding an UndoRedoContainer, with CanUndo and CanRedo queries beside
 * Undo and Redo, and ICleanUp teardown.
 */
using SeltaVel.Core.Help;

namespace SeltaVel.Ftd.Avatar.Build.UndoRedo
{
	public interface IUndoRedoModule : ICleanUp
	{
		UndoRedoContainer Container { get; }

		bool CanUndo();

		bool CanRedo();

		void Undo();

		void Redo();
	}
}
