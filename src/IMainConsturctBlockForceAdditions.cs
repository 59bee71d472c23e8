/// <summary>
/// Lets blocks add forces to a construct, report that it is being winched, and ask whether it has
/// external forces.
/// </summary>
public interface IMainConsturctBlockForceAdditions
{
	bool HasExternalForces { get; }

	void AddForce(ForceAddition newForce);

	void BeingWinched();
}
