// Replacement for the framework's tabs of the vehicle AI window, written from the callers of VehicleAiUi.
using System;
using SeltaVel.Ui.Consoles;

namespace SeltaVel.Ai.Uis
{
	/// <summary>
	/// One tab of the vehicle AI window; what it shows is built by the window for its AI.
	/// </summary>
	public class VehicleAiTab : SuperScreen<AiMaster>
	{
		private readonly Action<VehicleAiTab> _build;

		public VehicleAiTab(ConsoleWindow window, AiMaster master, string name, string toolTip, Action<VehicleAiTab> build) : base(window, master)
		{
			_build = build;
			Name = new Content(name, toolTip);
		}

		public override void Build()
		{
			if (_build != null)
			{
				_build(this);
			}
		}
	}
}
