// Replacement for the framework's ITexSource, written from its callers.
using UnityEngine;

namespace SeltaVel.Ui.Elements
{
	/// <summary>Something a UI element is drawn with: its texture.</summary>
	public interface ITexSource
	{
		Texture2D Texture { get; }
	}
}
