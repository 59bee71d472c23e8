/*
 * A single Secondary action that receives a Transform.
 */
using UnityEngine;

public interface IInteractable
{
	void Secondary(Transform T);
}
