/*
 * Contract for a boot menu entry that builds itself under a given content RectTransform.
 */
using UnityEngine;

namespace SeltaVel.BootMenu
{
	public interface IDataElement
	{
		void Spawn(RectTransform content);
	}
}
