// Replacement for the framework's enumRotationAxes (which mouse axes turn a mouse-look), written from its callers.
namespace SeltaVel.Core.Enumerations
{
	public enum enumRotationAxes
	{
		None,
		MouseX,
		MouseY
	}
}
