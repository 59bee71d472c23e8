using SeltaVel.Common.CarriedObjects;
using UnityEngine;

/// <summary>
/// The constraint requires TButton to implement this interface for itself and have a parameterless
/// constructor, so buttons can be created generically and then set up through Init.
/// </summary>
public interface IButtonControllerButton<TButton> : IIButtonControllerButton where TButton:IButtonControllerButton<TButton>,new()
{
	void Init(ICarriedObjectReference initSubObject, int id,  IButtonsController buttonsController, string defaultName, ButtonShape correspondingShape, System.Action actionToExecute);
	/// <summary>
	/// Only sets a new colour change colour override
	/// </summary>
	void SetNewColor(Color newColor);
}
