/// <summary>
/// Editable GUI list of VUTSpec entries with a capacity, adding, removing and reordering by index,
/// position assignment and a total resource cost.
/// </summary>
public interface I_GUI_VUTManager
{
	bool AddVUT(VUTSpec newSpec);

	int VutCapacity { get; }

	int VutCount { get; }

	VUTSpec GetSpec(int index);

	void RemoveSpec(int index);

	bool MoveUp(int index);

	bool MoveDown(int index);

	void AssignPositions();

	float GetTotalResourceCostOfAllVUTs();
}
