/*
 * Two shell meshes, plus a delete that takes a wait time.
 */
using UnityEngine;

public interface IShellModel_Mesh
{
	Mesh Mesh { get; }

	Mesh ShellMesh { get; }

	void Delete(float waitTime);
}
