// Stand-in for the engine's UI Selectable, written from its callers: holds whether it can be used; nothing ever presses it.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }
		public bool IsInteractable() { return interactable && isActiveAndEnabled; }
		public virtual void Select() { }
	}
}
