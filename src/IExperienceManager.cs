/*
 * Grants an amount of experience to the faction identified by an ObjectId.
 */
using SeltaVel.Core.Id;

public interface IExperienceManager
{
    void ExperienceForTeam(ObjectId factionId, float experienceQuantity);
}
