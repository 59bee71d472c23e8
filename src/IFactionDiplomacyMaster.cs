/*
 * Returns war calculation values for a faction id; CalculateAll takes no arguments.
 */
using SeltaVel.Core.Id;

public interface IFactionDiplomacyMaster
{
    WarCalculationValues ShouldIDeclareWar(ObjectId factionId);
    void CalculateAll();
}
