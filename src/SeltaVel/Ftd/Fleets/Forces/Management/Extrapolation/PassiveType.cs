/*
 * Names the passive processes extrapolation can run, covering energy growth, movement, energy
 * production and refining.
 */
namespace SeltaVel.Ftd.Fleets.Forces.Management.Extrapolation
{
    public enum PassiveType
    {
        RtgEnergyGrowth,
        MovementFromFuel,
        MovementFromMaterials,
        SteamTurbineEnergyProduction,
        RunningARefinery,
        CjeGeneratorEnergyProduction
    }
}
