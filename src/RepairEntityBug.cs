/*
 * Repair entity tied to a Unity transform. It exists until that object is destroyed, and it allows
 * the faster option without being it.
 */
using UnityEngine;

public class RepairEntityBug : RepairEntity
{
	public Transform T;

	public RepairEntityBug(Transform T)
	{
		this.T = T;
	}

	public override bool StillExists()
	{
		return (bool)(Object)T;
	}

	public override bool AllowFasterOption()
	{
		return true;
	}

	public override bool IsFasterOption()
	{
		return false;
	}
}
