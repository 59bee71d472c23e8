/*
 * PID block contract that exposes its variable controller, its stimulus control module, its input
 * type and its block type.
 */
using SeltaVel.Common.Controls.AdvStimulii;
using SeltaVel.Core.Control;

public interface IPidBlock
{
	VariableControllerMaster Controller { get; }

	PidBlockType GetPidBlockType();

	AdvStimuliiModule Control { get; }

	GpPidInput PidInputType { get; }
}
