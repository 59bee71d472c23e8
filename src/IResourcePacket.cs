/*
 * Holds a quantity of one resource type against a maximum. It offers a double view and a float
 * view of the quantity, fraction and headroom reads, take and give operations, level comparisons,
 * and calls that add or remove storage capacity.
 */
using SeltaVel.Core.Serialisation.Parameters.Prototypes;

public interface IResourcePacket
{
	enumResourceType Type { get; }

	double Quantity { get; set; }

	float fQuantity { get; set; }

	float Maximum { get; set; }

	float Fraction { get; }

	float HeadRoom { get; }

	void SetQuantity(double d);

	bool Take(float n);

	float TakeAsMuchAsPossibleAndReturnWhatYouStillNeed(float n);

	float NeededToGetToThisLevel(float procurement);

	float ExtraAboveThisLevel(float procurement);

	float Give(float n);

	/// <summary>
	/// resultIfCapacity0 takes the value 0f when the argument is left out.
	/// </summary>
	float GetFraction(float resultIfCapacity0 = 0f);

	void RemoveStorageLoseSome(float capacity);

	void RemoveStorageRedistribute(float capacity);

	void AddStorage(float capacity, bool isFull);

	void AddStorage(float capacity, float amount);

	IResourcePacket CleanUp();
}
