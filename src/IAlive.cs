/// <summary>
/// Something that can be alive or dead and can be deleted: blocks, nodes, tracks.
/// </summary>
public interface IAlive
{
	bool IsAlive { get; }

	bool IsNotDeleted { get; }

	string Name { get; }
}
