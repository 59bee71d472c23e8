// Replacement for the framework's ContextualControlTip, written from its callers.

namespace SeltaVel.Common.Controls.Uis
{
	/// <summary>
	/// One tip shown on the HUD about the controls that can be used now.
	/// </summary>
	public class ContextualControlTip
	{
		public ContextualControlTip(string key, string text)
		{
			Key = key;
			Text = text;
		}

		public string Key { get; private set; }

		public string Text { get; private set; }
	}
}
