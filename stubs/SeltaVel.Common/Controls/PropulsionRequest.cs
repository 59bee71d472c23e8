// Replacement for the framework's propulsion request, written from the callers of RespondingModule.Request and InstantRequest.
namespace SeltaVel.Common.Controls
{
	/// <summary>
	/// The drive asked of a responding module: requests add up over an update, and the total is
	/// kept as the last drive when the update ends.
	/// </summary>
	public class PropulsionRequest
	{
		public float DriveSoFar { get; private set; }

		public float LastDrive { get; private set; }

		public PropulsionRequestType LastType { get; private set; }

		public void AddRequest(float drive, PropulsionRequestType type)
		{
			DriveSoFar += drive;
			LastType = type;
		}

		/// <summary>
		/// Ends the update: the total so far becomes the last drive and the next update starts from nothing.
		/// </summary>
		public float Complete()
		{
			LastDrive = DriveSoFar;
			DriveSoFar = 0f;
			return LastDrive;
		}
	}
}
