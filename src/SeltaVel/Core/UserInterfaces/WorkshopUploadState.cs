/*
 * Workshop upload stages: idle, progressing, done, or failed with either a restart or a cancel.
 */
using Steamworks;

namespace SeltaVel.Core.UserInterfaces
{
	public enum WorkshopUploadState
	{
		Idle,
		Progressing,
		FailedAllowRestart,
		FailedCancel,
		Done
	}
}
