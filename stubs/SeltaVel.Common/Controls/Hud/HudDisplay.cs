// Replacement for the framework's HudDisplay, written from its callers.
using SeltaVel.Common.Controls.Uis;

namespace SeltaVel.Common.Controls.Hud
{
	/// <summary>
	/// Makes and draws the HUD tips about the vehicle controls of a control set.
	/// </summary>
	public static class HudDisplay
	{
		/// <summary>
		/// The tips for a control set, leaving out the groups the flags hide.
		/// </summary>
		public static ContextualControlTips GetTips(ControlSetChoice choice, IVisibilityFlags flags)
		{
			ContextualControlTips tips = new ContextualControlTips();
			switch (choice)
			{
				case ControlSetChoice.WaterOnly:
					tips.Add(new ContextualControlTip("Forward / Backward", "Throttle"));
					tips.Add(new ContextualControlTip("Left / Right", "Rudder"));
					break;
				case ControlSetChoice.AirOnly:
					tips.Add(new ContextualControlTip("Forward / Backward", "Throttle"));
					tips.Add(new ContextualControlTip("Pitch up / Pitch down", "Pitch"));
					tips.Add(new ContextualControlTip("Roll left / Roll right", "Roll"));
					tips.Add(new ContextualControlTip("Yaw left / Yaw right", "Yaw"));
					break;
				case ControlSetChoice.Fortress:
					tips.Add(new ContextualControlTip("Left / Right", "Yaw"));
					break;
				case ControlSetChoice.Complex:
					tips.Add(new ContextualControlTip("Forward / Backward", "Main drive"));
					tips.Add(new ContextualControlTip("Left / Right", "Yaw"));
					tips.Add(new ContextualControlTip("Pitch up / Pitch down", "Pitch"));
					tips.Add(new ContextualControlTip("Roll left / Roll right", "Roll"));
					break;
				case ControlSetChoice.Thruster:
					tips.Add(new ContextualControlTip("Forward / Backward", "Thrust"));
					tips.Add(new ContextualControlTip("Left / Right", "Yaw"));
					break;
				case ControlSetChoice.SpinBlock:
					tips.Add(new ContextualControlTip("Left / Right", "Spin"));
					break;
			}
			if (flags == null)
			{
				return tips;
			}
			if (flags.ShowStrafeAndHover)
			{
				tips.Add(new ContextualControlTip("Strafe left / Strafe right", "Strafe"));
				tips.Add(new ContextualControlTip("Hover up / Hover down", "Hover"));
			}
			if (flags.ShowExtraDrives)
			{
				tips.Add(new ContextualControlTip("Secondary drive", "Secondary drive"));
				tips.Add(new ContextualControlTip("Tertiary drive", "Tertiary drive"));
			}
			if (flags.ShowMiscAxis)
			{
				tips.Add(new ContextualControlTip("Misc A-E", "Misc axes"));
			}
			if (flags.ShowCustomAxis)
			{
				tips.Add(new ContextualControlTip("Custom axes", "Custom axes"));
			}
			return tips;
		}

		/// <summary>
		/// Draws the tips on the HUD; there is no renderer, so nothing is drawn.
		/// </summary>
		public static void DrawTips(ContextualControlTips tips, bool large, bool faded)
		{
		}
	}
}
