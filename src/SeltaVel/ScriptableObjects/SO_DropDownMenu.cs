using UnityEngine;

namespace SeltaVel.ScriptableObjects
{
	/// <summary>
	/// Style asset for drop-down menus, loaded once through the lazy loader.
	/// </summary>
	public class SO_DropDownMenu : ScriptableObject
	{
	}
}
