/*
 * ChangeTab returns a bool to its caller, and Hidden can be both read and set.
 */
namespace SeltaVel.FromTheDepths.Game.UserInterfaces.Qualification
{
	public interface I_QualSubGUI_QualGUI
	{
		bool ChangeTab(enumQualGUITab newTab);
		bool Hidden { get; set; }
	}
}
