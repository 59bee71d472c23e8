// Replacement for the framework's DoneLatch, written from its callers.

namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// A once-only switch handed along a run of presets: while it is open, the first preset that
	/// passes it does the latch's action (clearing the responses set before) and closes it, so the
	/// presets after it add to what the first one set.
	/// </summary>
	public class DoneLatch
	{
		private bool _open;

		public DoneLatch(bool open, bool clearFirst)
		{
			_open = open;
			ClearFirst = clearFirst;
		}

		/// <summary>Whether the first preset passing this latch clears the module's responses.</summary>
		public bool ClearFirst { get; }

		public bool Done => !_open;

		/// <summary>
		/// True when the latch is still open and clears first; the latch is closed in any case.
		/// </summary>
		public bool PassAndClear()
		{
			bool clear = _open && ClearFirst;
			_open = false;
			return clear;
		}
	}
}
