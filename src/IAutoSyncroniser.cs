/*
 * Extends the restricted syncer with calls that run syncs and accept a byte stream of changes, and
 * with counts of bytes sent and received this frame.
 */
using SeltaVel.Core.Serialisation.Parameters;
using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Modding;
using SeltaVel.Modding.Types;
using SeltaVel.Core.Types;

public interface IAutoSyncroniser : IAutoSyncroniserRestricted, IRestrictedModuleInterface, IFullModuleInterface
{
	void RunTheSync();

	void SyncStream(byte[] changes);

	void RunLocalSync();

	int SentBytesThisFrame { get; }

	int ReceivedBytesThisFrame { get; }
}
