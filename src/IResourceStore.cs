/*
 * A team's resource store. It extends the material group with a settable energy packet, lookup by
 * resource type, reward and experience intake after an entity is destroyed, and queries for
 * desired extra and surplus.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Types;

public interface IResourceStore : IResourceStoreGroup
{
	IResourcePacket iEnergy { get; set; }

	IResourcePacket GetResourceObject(enumResourceType type);

	/// <summary>
	/// The two overloads differ only in the energy argument. Both take the destroyed entity's team
	/// and the universe position of the damage.
	/// </summary>
	void GiveResourceAndExp(float materials, ObjectId teamOfDestroyedEntity, Vector3d universePositionOfDamage);

	void GiveResourceAndExp(float material, float energy, ObjectId teamOfDestroyedEntity, Vector3d universePositionOfDamage);

	ObjectId TeamId { get; }

	RawAndProcessedResourcePacket GetDesiredExtra(float m, float en);

	RawAndProcessedResourcePacket GetSurplus(float m, float en);
}
