using UnityEngine;

/// <summary>
/// Non-generic button view.
/// </summary>
public interface IIButtonControllerButton
{
	string Name { get; }
	bool IsConfigured { get; }
	bool IsEnabled { get; }
	bool IsHighlighted { get; set; }
	/// <summary>
	/// Used to setup the slider button. Sliders set their position from their max and min so we need to wait for them to do that before we move them.
	/// </summary>
	Vector3 InitialLocalPosition { get; }
	void Clean();
	void Execute();
	Color Color { get; }
}
