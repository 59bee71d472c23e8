/// <summary>
/// Triggers a relink with no arguments or for one given node, and cleans up.
/// </summary>
public interface ISetManager
{
	void ManualTriggerRelink();

	void ManualTriggerRelink(INode node);

	void CleanUp();
}
