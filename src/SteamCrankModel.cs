using UnityEngine;
using SeltaVel.Blocks.SteamEngines;

/// <summary>
/// Runs one crank line per governor: shared attachments, the governor itself, then rotation.
/// </summary>
public class SteamCrankModel {
	public static void RunForGearbox(SteamCrankGearbox gearbox, float deltaTime) {
		var node = gearbox.Node;

		// Fail any node in a disabled or frozen construct or that has no generator
		if (node == null || !node.IsReady)
			return;

		RunSharedAttachments(gearbox, deltaTime);

		// Calculate how much steam is available for our pistons for this physics pass
		gearbox.RunFixedUpdate(deltaTime);

		// Get the steam available to the pistons
		var pistons = node.Pistons;
		var steamAvailableForPistons = 0f;
		for (var pi = 0; pi < pistons.Count; pi++)
			steamAvailableForPistons += pistons[pi].UpdateSteamAvailable(deltaTime);

		// Work out how much steam we'll be using this frame
		var steamForUpdate = steamAvailableForPistons * (1 - SteamConstants.PistonWasteFactor);

		// How much room is left in our kinetic buffer compared to the steam on offer?
		var kineticHeadroom = Mathf.Max(0, node.MaxKinetic - node.CurrentKinetic);
		// Fraction of the usable steam that fits in the kinetic buffer, from 0 to 1. Example:
		// headroom 30 against 60 steam gives 0.5. Zero steam gives 0, which avoids dividing by
		// zero.
		var kineticPercent = Mathf.Clamp01(steamForUpdate == 0 ? 0 : kineticHeadroom / steamForUpdate);

		// First, power our pistons
		for (var pi = 0; pi < pistons.Count; pi++)
            pistons[pi].RunFixedUpdate(deltaTime, kineticPercent);

        RunRotations(node, deltaTime);
    }

    public static void RunForTransmission(SteamCrankTransmission transmission, float deltaTime) {
		var node = transmission.Node;

		// Fail any node in a disabled or frozen construct or that has no generator
		if (node == null || !node.IsReady) return;

		RunSharedAttachments(transmission, deltaTime);
		transmission.RunFixedUpdate(deltaTime);
		RunRotations(node, deltaTime);
	}

    public static void RunForMotor(SteamCrankMotor motor, float deltaTime) {
		var node = motor.Node;

		// Fail any node in a disabled or frozen construct or that has no generator
		if (node == null || !node.IsReady) return;

		RunSharedAttachments(motor, deltaTime);
		motor.RunFixedUpdate(deltaTime);
		RunRotations(node, deltaTime);
	}

	protected static void RunSharedAttachments(ISteamCrankGovernor governor, float deltaTime) {
		var node = governor.Node;
		var generators = node.Generators;

		// Run shared attachments
		if (node.Propeller != null)
			node.Propeller.RunFixedUpdate(deltaTime);
		
		// The drill draws its kinetic energy before the governor updates.
		if (node.HasDrill)
			node.TakeKineticUsedByDrill();

		for (var i = 0; i < generators.Count; i++)
			generators[i].RunFixedUpdate(deltaTime);
	}

	private static void RunRotations(SteamCrankNode node, float deltaTime) {
		// Update rotation speed
		node.UpdateRotationSpeed();

		// Update current rotation
		node.RotationAngle = (node.RotationAngle + 360 * node.CurrentRotationHz * deltaTime * node.RotationDirection) % 360;
		node.RotateAttachedComponents();
	}
}
