// Replacement for the framework's RespondingModuleTab, written from its callers.
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Common.Controls.Uis
{
	/// <summary>
	/// The tab of a control window that shows one responding module.
	/// </summary>
	public class RespondingModuleTab : SuperScreen<IRespondingModule>
	{
		public RespondingModuleTab(ConsoleWindow window, object settings, IRespondingModule module, string title, object toolTip = null, object extra = null) : base(window, module)
		{
			Settings = settings;
			Name = new Content(title);
			CreateHeader(title);
		}

		public object Settings { get; private set; }
	}
}
