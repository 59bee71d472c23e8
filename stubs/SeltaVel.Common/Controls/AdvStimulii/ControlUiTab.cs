// Replacement for the framework's ControlUiTab, written from its callers.
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Common.Controls.AdvStimulii
{
	/// <summary>
	/// The tab of a control window that shows which stimuli a block answers to.
	/// </summary>
	public class ControlUiTab : SuperScreen<AdvStimuliiModule>
	{
		public ControlUiTab(ConsoleWindow window, AdvStimuliiModule control, string title, string info = null) : base(window, control)
		{
			Info = info;
			Name = new Content(title);
			CreateHeader(title);
		}

		public string Info { get; private set; }
	}
}
