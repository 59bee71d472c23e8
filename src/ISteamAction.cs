/// <summary>
/// A single Do callback for a steam action.
/// </summary>
public interface ISteamAction
{
	void Do();
}
