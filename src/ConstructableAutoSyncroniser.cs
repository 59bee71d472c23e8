using SeltaVel.Core.Serialisation.Parameters.Prototypes;
using SeltaVel.Core.Serialisation.Parameters.Prototypes.Implementations;
using SeltaVel.Core.Types;
using SeltaVel.Modding;

/// <summary>
/// The construct's syncer of block parameters: blocks register their prototype systems with it (GetSyncer) when they
/// start and leave when they go; each fixed update the local changes are taken (RunLocalSync) and, online, sent to the
/// other machines through the construct's network view (RunTheSync).
/// </summary>
[ConstructModule(typeof(IAutoSyncroniser), typeof(IAutoSyncroniserRestricted))]
public class ConstructableAutoSyncroniser : AllConstructModule, IAutoSyncroniser
{
	private readonly IAutoSyncProto _syncer = new AutoSyncroniserProto();

	private uint _nextTag;

	public ConstructableAutoSyncroniser(AllConstruct C) : base(C)
	{
	}

	public int SentBytesThisFrame { get; private set; }

	public int ReceivedBytesThisFrame { get; private set; }

	public IAutoSyncProto GetSyncer()
	{
		return _syncer;
	}

	public void AddParameters(PrototypeSystem p, Vector3i LP)
	{
		_syncer.Register(p, LP, _nextTag++);
	}

	public void RemoveParameters(PrototypeSystem p)
	{
		_syncer.Unregister(p);
	}

	public void RunLocalSync()
	{
		SentBytesThisFrame = 0;
		ReceivedBytesThisFrame = 0;
		_syncer.PushLocalChanges();
	}

	public void RunTheSync()
	{
		_syncer.RunTheSync(_construct.NetworkView, "SyncBlockStream");
	}

	public void SyncStream(byte[] changes)
	{
		ReceivedBytesThisFrame += changes.Length;
	}
}
