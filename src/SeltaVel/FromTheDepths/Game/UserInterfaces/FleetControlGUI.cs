using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.FromTheDepths.Game.UserInterfaces
{
	/// <summary>
	/// The strategic fleet interface singleton, where the player sees all fleets and issues commands.
	/// Opened by the fleet key, the overlay and the map camera; callers only ask whether it is showing
	/// and activate, deactivate or toggle it.
	/// </summary>
	public class FleetControlGUI : SingletonGui
	{
		private static FleetControlGUI _instance = null;

		public static FleetControlGUI Instance
		{
			get
			{
				// Created lazily on first access. TearDown clears the field, so the next access
				// builds a new instance.
				return _instance ?? (_instance = new FleetControlGUI());
			}
		}

		private FleetControlGUI() : base()
		{
			base.RegisterWithEvents();
		}

		protected override void TearDown()
		{
			base.TearDown();
			_instance = null;
		}
	}
}
