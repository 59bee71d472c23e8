/*
 * A governing block for a steam crank node that exposes its RPM limit, its size and its energy
 * data.
 */
using SeltaVel.Blocks.SteamEngines;

public interface ISteamCrankGovernor : IGoverningBlock<SteamCrankNode>, IGoverningBlock, IBlock, IAlive, SeltaVel.Common.StatusChecking.IFlagState, IBlockWithNode<SteamCrankNode>, IBlockWithSteamStats
{
	float RpmLimit { get; }

	SteamSize Size { get; }

	SteamCrankEnergyData EnergyData { get; }
}
