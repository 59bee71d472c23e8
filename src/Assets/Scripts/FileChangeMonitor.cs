using System;
using Assets.Scripts.Persistence;

namespace Assets.Scripts
{
	//basically just hold onto the blueprint reference, and check if the next one you're shown is that reference to see if there's been a change
	public class FileChangeMonitor
	{
		/// <summary>
		/// Starts with an empty handler, so the event can be raised without a null check.
		/// </summary>
		public event EventHandler FileChanged = new EventHandler((object s, EventArgs e) => { });

		private BlueprintFile _previousFile;

		public void CheckUpdate(BlueprintFile file)
		{
			// Compares by reference. An equal but newly loaded file still counts as a change, and
			// the first call always fires when passed a non-null file.
			if (!ReferenceEquals(file, _previousFile))
				FileChanged(this, EventArgs.Empty);

			_previousFile = file;
		}
	}
}
