/*
 * Parts and mesh of a shell model: all parts, shell parts in plain and nose-first order, casing
 * parts, each with a count, and the mesh. It also has calls for creation, destruction, the end of
 * building and deletion. timeOut takes the value 0f when the argument is left out.
 */
using System.Collections.Generic;
using SeltaVel.Core.Id;

public interface IShellModelPartsAndMesh
{
	ObjectId ModelId { get; }

	int CustomiserId { get; }

	List<ShellModule> AllParts { get; }

	int AllPartsCount { get; }

	List<ShellModule> ShellParts { get; }

	List<ShellModule> ShellPartsNoseFirst { get; }

	int ShellPartsCount { get; }

	List<ShellModule> ShellCasingParts { get; }

	int ShellCasingPartsCount { get; }

	IShellModel_Mesh Mesh { get; }

	void Delete(float timeOut = 0f);

	void NoLongerBeingMade();

	void ShellCreated();

	void ShellDestroyed();

	bool IsBeingMade { get; }
}
