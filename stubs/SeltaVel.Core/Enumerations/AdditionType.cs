// Replacement for the framework's AdditionType (how something is added), written from its callers.
namespace SeltaVel.Core.Enumerations
{
	/// <summary>
	/// How a pick joins a selection: added, made the whole selection, or toggled. The selection
	/// (FleetForceData) reads the first three; the other names are the callers' names for them.
	/// </summary>
	public enum AdditionType
	{
		Add,
		NewList,
		AddTopply,
		/// <summary>A shift-click: added to the selection.</summary>
		Concat = Add,
		/// <summary>One of the picks of a drag, each added.</summary>
		Single = Add,
		/// <summary>A plain click: the selection becomes the pick.</summary>
		Focus = NewList,
		/// <summary>The selection becomes this force only.</summary>
		ForceOnly = NewList,
		/// <summary>The selection becomes this fleet completely.</summary>
		Completely = NewList,
		/// <summary>Added when absent, taken out when present.</summary>
		toggle = AddTopply
	}
}
