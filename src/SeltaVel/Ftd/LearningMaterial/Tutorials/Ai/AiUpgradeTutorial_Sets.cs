/*
 * Builds two tutorial scripts as BuildInstructor objects, each an ordered series of InstructionSet
 * steps filled with Instruction placements. GetSets produces the full AI upgrade sequence for one
 * construct, from the mainframe through wiring, wireless links, detection and processing.
 * InstructionsForTurret produces the three placements whose narration mentions the turret. Both
 * methods build a fresh BuildInstructor on each call and share no state, so they can be called in
 * any order. Every Instruction here receives a grid position, a GUID, two unit axis vectors and
 * RotationCheckType.Uncalculated.
 */
using System;
using SeltaVel.Core.Types;
using SeltaVel.Ftd.LearningMaterial.BuildingInstructions;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials.Ai
{
	/// <summary>
	/// Holds only static factory methods with no fields, so every result depends solely on the
	/// construct argument passed in.
	/// </summary>
	public static class AiUpgradeTutorial_Sets
	{
		/// <summary>
		/// Appends fifteen sets in the order the narration tells them. Later texts refer back to
		/// earlier parts, such as receivers going onto the connectors placed just before and
		/// processing cards beside the mainframe. Reordering the Add calls would therefore make the
		/// story point at parts not yet placed.
		/// </summary>
		public static BuildInstructor GetSets(AllConstruct constructOfInterest)
		{
			var buildInstructor = new BuildInstructor();
			var mainframeStep = new InstructionSet(constructOfInterest, "The Brain of the System",
				"The AI Mainframe is what will control all of the parts that we will be adding to the system. If it gets destroyed the AI will cease to function! Make sure you put it in a safe place on your craft.");
			// The mainframe at (0,1,17) is the anchor for the layout: most later positions sit
			// beside, above or in line with it along the z axis.
			mainframeStep.AddInstruction(new Instruction(new Vector3i(0, 1, 17), new Guid("26a604f0-071c-49ca-8a0e-e1d9c959b1c5"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(mainframeStep);
			var cardSlotStep = new InstructionSet(constructOfInterest, "AI Card Slot",
				"Since we want to get some basic navigation set up first we'll add an AI card slot so we can add the basic AI. AI card slots are also needed for the other AI cards such as target prioritization and aim point selection.");
			// The card slot sits one cell before the mainframe in z, at (0,1,16). The next set
			// places the basic card directly beside it.
			cardSlotStep.AddInstruction(new Instruction(new Vector3i(0, 1, 16), new Guid("edd65760-896f-4f6a-ba8c-eb2b072635f4"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(cardSlotStep);
			var basicCardStep = new InstructionSet(constructOfInterest, "Basic AI card",
				"Normally you can configure AIs in the mainframe itself but for this tutorial we will use a basic \"circling ship\" AI card to allow the boat to navigate around its target. It's a simple \"plug and play\" type of card that is useful for your first designs.");
			// At x = -1 with the same y and z as the slot, so the card lands immediately to the
			// slot's side.
			basicCardStep.AddInstruction(new Instruction(new Vector3i(-1, 1, 16), new Guid("9f418d0a-18b7-4e53-ac8b-acb49270fd9a"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(basicCardStep);
			var weaponControllerStep = new InstructionSet(constructOfInterest, "Time for Weapons!",
				"With the ship now configured with a basic behavior let's get the weapons automated! Local Weapon Controllers are required for this function and will control both turret blocks and main weapon blocks. Let's add one next to the turret and another in front of the missile controller, that way the AI will handle both.");
			// Both instructions in this set use the same GUID and differ only in z (24 and 9). The
			// text promises one controller for the turret and one for the missile controller.
			weaponControllerStep.AddInstruction(new Instruction(new Vector3i(0, 1, 24), new Guid("ef545d00-c22d-4eed-bd76-74d6432e2974"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// This z = 9 controller is the one later linked wirelessly; the receiver set places a
			// part at (0,2,9), one cell above it.
			weaponControllerStep.AddInstruction(new Instruction(new Vector3i(0, 1, 9), new Guid("ef545d00-c22d-4eed-bd76-74d6432e2974"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(weaponControllerStep);
			var wiredConnectorStep = new InstructionSet(constructOfInterest, "AI Connectors",
				"There are two ways to connect a local weapon controller to the AI mainframe. The first one will be a wired connection by using AI connectors to connect it to the mainframe. This is more useful for very local connections.");
			// The six connectors at z = 18 through 23 fill every cell between the mainframe at z =
			// 17 and the controller at z = 24. The wired link is therefore a gap-free line of
			// length 6. Removing any one of these instructions would leave a hole in that chain.
			wiredConnectorStep.AddInstruction(new Instruction(new Vector3i(0, 1, 18), new Guid("f29b1372-f4f3-4305-aa85-5fe214361fb7"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			wiredConnectorStep.AddInstruction(new Instruction(new Vector3i(0, 1, 19), new Guid("f29b1372-f4f3-4305-aa85-5fe214361fb7"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			wiredConnectorStep.AddInstruction(new Instruction(new Vector3i(0, 1, 20), new Guid("f29b1372-f4f3-4305-aa85-5fe214361fb7"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			wiredConnectorStep.AddInstruction(new Instruction(new Vector3i(0, 1, 21), new Guid("f29b1372-f4f3-4305-aa85-5fe214361fb7"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			wiredConnectorStep.AddInstruction(new Instruction(new Vector3i(0, 1, 22), new Guid("f29b1372-f4f3-4305-aa85-5fe214361fb7"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			wiredConnectorStep.AddInstruction(new Instruction(new Vector3i(0, 1, 23), new Guid("f29b1372-f4f3-4305-aa85-5fe214361fb7"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(wiredConnectorStep);
			var transmitterStep = new InstructionSet(constructOfInterest, "Transmission!",
				"The other way will be through wireless transmission which requires a wireless transmitter connected to the AI mainframe and a wireless receiver on the local weapon controller. We will place the transmitter on the AI first.");
			// Placed at (0,2,17), one cell above the mainframe at (0,1,17), matching the text's
			// "on the AI".
			transmitterStep.AddInstruction(new Instruction(new Vector3i(0, 2, 17), new Guid("a56e0dcf-94e4-48a0-b8b9-5e33e0ab69cf"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(transmitterStep);
			var weaponReceiverStep = new InstructionSet(constructOfInterest, "Transmission! (Continued)",
				"Now we will place a wireless receiver on the local weapon controller. Wireless transmission is the most effective way to connect local weapon controllers to the AI mainframe since it can be done anywhere on the craft with only a couple of parts!");
			// One cell above the z = 9 weapon controller, which completes the wireless path that
			// the z = 24 controller gets through wired connectors instead.
			weaponReceiverStep.AddInstruction(new Instruction(new Vector3i(0, 2, 9), new Guid("e6bb2b09-daee-432d-9aff-45fc63d24fca"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(weaponReceiverStep);
			// The text announces six connectors, but this set holds five: four high ones at x = ±5
			// and one at y = -1. The sixth, described as the one on the turret, is placed by
			// InstructionsForTurret.
			var sensorConnectorStep = new InstructionSet(constructOfInterest, "Blind as a Bat",
				"Now that we have the weapons configured, they still can't aim well so we need to set up detection. Let's add some more AI connectors; four on top of the ship, one on the bottom, and one on the gun turret.");
			// The four upper connectors form a mirror pair on x: (±5,4,19) and (±5,5,11). Each
			// receiver, camera and tracker below is positioned relative to one of them.
			sensorConnectorStep.AddInstruction(new Instruction(new Vector3i(5, 4, 19), new Guid("f29b1372-f4f3-4305-aa85-5fe214361fb7"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			sensorConnectorStep.AddInstruction(new Instruction(new Vector3i(5, 5, 11), new Guid("f29b1372-f4f3-4305-aa85-5fe214361fb7"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			sensorConnectorStep.AddInstruction(new Instruction(new Vector3i(-5, 5, 11), new Guid("f29b1372-f4f3-4305-aa85-5fe214361fb7"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			sensorConnectorStep.AddInstruction(new Instruction(new Vector3i(-5, 4, 19), new Guid("f29b1372-f4f3-4305-aa85-5fe214361fb7"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			sensorConnectorStep.AddInstruction(new Instruction(new Vector3i(0, -1, 13), new Guid("f29b1372-f4f3-4305-aa85-5fe214361fb7"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(sensorConnectorStep);
			var sensorReceiverStep = new InstructionSet(constructOfInterest, "Blind as a Bat (Continued)",
				"Now let's add some wireless receivers to the AI connectors. Just like the local weapon controller using a wireless receiver these will connect the parts to the AI mainframe.");
			// Each receiver sits one cell lower in z than its connector; for example (5,4,19)
			// pairs with (5,4,18) and (0,-1,13) with (0,-1,12). Unlike most sets, these use
			// (0,1,0) as the first axis and (0,0,-1) as the second.
			sensorReceiverStep.AddInstruction(new Instruction(new Vector3i(5, 4, 18), new Guid("e6bb2b09-daee-432d-9aff-45fc63d24fca"), new Vector3i(0, 1, 0),
				new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			sensorReceiverStep.AddInstruction(new Instruction(new Vector3i(5, 5, 10), new Guid("e6bb2b09-daee-432d-9aff-45fc63d24fca"), new Vector3i(0, 1, 0),
				new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			sensorReceiverStep.AddInstruction(new Instruction(new Vector3i(-5, 5, 10), new Guid("e6bb2b09-daee-432d-9aff-45fc63d24fca"), new Vector3i(0, 1, 0),
				new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			sensorReceiverStep.AddInstruction(new Instruction(new Vector3i(-5, 4, 18), new Guid("e6bb2b09-daee-432d-9aff-45fc63d24fca"), new Vector3i(0, 1, 0),
				new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			sensorReceiverStep.AddInstruction(new Instruction(new Vector3i(0, -1, 12), new Guid("e6bb2b09-daee-432d-9aff-45fc63d24fca"), new Vector3i(0, 1, 0),
				new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(sensorReceiverStep);
			var cameraStep = new InstructionSet(constructOfInterest, "Visual Sense",
				"Next we will add on some basic 360 degree cameras. Visual cameras can see nearly anything above water without issue but their range estimates are quite poor. They will serve as our primary \"eyes\" for the other detection to be added.");
			// Each camera is one cell above the z = 11 connectors at (±5,5,11), so the two cameras
			// use only the front pair of upper connectors.
			cameraStep.AddInstruction(new Instruction(new Vector3i(5, 6, 11), new Guid("c68d0ed7-66d1-42cd-974e-01aa0f36c847"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			cameraStep.AddInstruction(new Instruction(new Vector3i(-5, 6, 11), new Guid("c68d0ed7-66d1-42cd-974e-01aa0f36c847"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(cameraStep);
			var processingCardStep = new InstructionSet(constructOfInterest, "Computer Overload",
				"The addition of the cameras exceeds the mainframe's processing power so they won't work as well. Let's add some general processing cards to the AI connectors attached to the mainframe so we can support the additional detection.");
			// Eight cards occupy x = ±1 for z = 17 through 20, flanking the mainframe (z = 17) and
			// the first three wired connectors (z = 18 to 20). Cards at x = -1 use first axis
			// (1,0,0), pointing toward x = 0.
			processingCardStep.AddInstruction(new Instruction(new Vector3i(-1, 1, 17), new Guid("3ed4d2a4-62ce-4807-b516-6da685804e1e"), new Vector3i(1, 0, 0),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			processingCardStep.AddInstruction(new Instruction(new Vector3i(-1, 1, 18), new Guid("3ed4d2a4-62ce-4807-b516-6da685804e1e"), new Vector3i(1, 0, 0),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			processingCardStep.AddInstruction(new Instruction(new Vector3i(-1, 1, 19), new Guid("3ed4d2a4-62ce-4807-b516-6da685804e1e"), new Vector3i(1, 0, 0),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			processingCardStep.AddInstruction(new Instruction(new Vector3i(-1, 1, 20), new Guid("3ed4d2a4-62ce-4807-b516-6da685804e1e"), new Vector3i(1, 0, 0),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			// The x = +1 column mirrors the x = -1 column, so its first axis flips to (-1,0,0),
			// again pointing toward the centre line.
			processingCardStep.AddInstruction(new Instruction(new Vector3i(1, 1, 17), new Guid("3ed4d2a4-62ce-4807-b516-6da685804e1e"), new Vector3i(-1, 0, 0),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			processingCardStep.AddInstruction(new Instruction(new Vector3i(1, 1, 18), new Guid("3ed4d2a4-62ce-4807-b516-6da685804e1e"), new Vector3i(-1, 0, 0),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			processingCardStep.AddInstruction(new Instruction(new Vector3i(1, 1, 19), new Guid("3ed4d2a4-62ce-4807-b516-6da685804e1e"), new Vector3i(-1, 0, 0),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			processingCardStep.AddInstruction(new Instruction(new Vector3i(1, 1, 20), new Guid("3ed4d2a4-62ce-4807-b516-6da685804e1e"), new Vector3i(-1, 0, 0),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(processingCardStep);
			var laserTrackerStep = new InstructionSet(constructOfInterest, "Laser Tracker",
				"We need to address the issue with the range estimates being poor so we can use a laser tracker. They will track a target that's already detected and provide accurate range estimates which will allow the cannon to fire more accurately.");
			// One cell above the connector at (-5,4,19), the rear port-side connector from the
			// detection set.
			laserTrackerStep.AddInstruction(new Instruction(new Vector3i(-5, 5, 19), new Guid("1bb2d71d-cd5f-4a23-844b-8005dec7bd5c"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(laserTrackerStep);
			var radarTrackerStep = new InstructionSet(constructOfInterest, "Radar Gimbal Tracker",
				"Just in case the laser tracker gets destroyed or if the target is covered in smoke we'll add in a radar gimbal tracker as well. Just like the laser tracker it will provide accurate information on a target but they must be within the radar's range.");
			// Mirrors the laser tracker: one cell above the connector at (5,4,19) on the opposite
			// side.
			radarTrackerStep.AddInstruction(new Instruction(new Vector3i(5, 5, 19), new Guid("a6edccd7-3ec8-419c-9405-703e8b4bdc8b"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(radarTrackerStep);
			var sonarStep = new InstructionSet(constructOfInterest, "Sonar",
				"Right now our detection is ineffective against anything underwater such as a submarine. The 360 degree sonar will solve this issue. It provides solid estimates by itself and needs no other support. However it must be placed underwater.");
			// Placed one cell below the bottom connector at (0,-1,13), with both axis vectors
			// negated to (0,0,-1) and (0,-1,0). This is the only instruction here oriented
			// downward, which fits the text's requirement that it sit underwater.
			sonarStep.AddInstruction(new Instruction(new Vector3i(0, -2, 13), new Guid("3deb411a-953b-45a7-955a-35a96ef4e86b"), new Vector3i(0, 0, -1),
				new Vector3i(0, -1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(sonarStep);
			var rangefinderStep = new InstructionSet(constructOfInterest, "Rangefinder",
				"Finally let's add a rangefinder to the turret. This will allow a fairly accurate range estimation of the target without need of the trackers.");
			// Placed at (1,1,8), one step in x and one step back in z from the z = 9 weapon
			// controller at (0,1,9).
			rangefinderStep.AddInstruction(new Instruction(new Vector3i(1, 1, 8), new Guid("8331c71c-5725-472d-ad2e-65e4110982b7"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(rangefinderStep);
			return buildInstructor;
		}

		/// <summary>
		/// Returns a separate three-set script whose texts repeat those of the detection, receiver
		/// and rangefinder sets in GetSets. Its positions are small values near the origin, and
		/// none match the coordinates used in GetSets. Callers need both instructors to cover all
		/// six connectors the narration mentions.
		/// </summary>
		public static BuildInstructor InstructionsForTurret(AllConstruct constructOfInterest)
		{
			var buildInstructor = new BuildInstructor();
			// Uses the two-argument InstructionSet constructor, passing only the narration text.
			// The three-argument form used in GetSets also supplies a heading.
			var connectorStep = new InstructionSet(constructOfInterest, "Now that we have the weapons configured, they still can't aim well so we need to set up detection. Let's add some more AI connectors; four on top of the ship, one on the bottom, and one on the gun turret.");
			connectorStep.AddInstruction(new Instruction(new Vector3i(0, 5, 1), new Guid("f29b1372-f4f3-4305-aa85-5fe214361fb7"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(connectorStep);
			var receiverStep = new InstructionSet(constructOfInterest, "Now let's add some wireless receivers to the AI connectors. Just like the local weapon controller using a wireless receiver these will connect the parts to the AI mainframe.");
			// As in the receiver set of GetSets, the receiver sits one cell lower in z than its
			// connector ((0,5,1) to (0,5,0)) and uses the same (0,1,0) and (0,0,-1) axes.
			receiverStep.AddInstruction(new Instruction(new Vector3i(0, 5, 0), new Guid("e6bb2b09-daee-432d-9aff-45fc63d24fca"), new Vector3i(0, 1, 0),
				new Vector3i(0, 0, -1), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(receiverStep);
			var rangefinderStep = new InstructionSet(constructOfInterest, "Finally let's add a rangefinder to the turret. This will allow a fairly accurate range estimation of the target without need of the trackers.");
			// One cell above the turret connector at (0,5,1). Its GUID differs from the one in the
			// rangefinder set of GetSets, although both sets carry the same narration text.
			rangefinderStep.AddInstruction(new Instruction(new Vector3i(0, 6, 1), new Guid("f8594608-c8c2-4544-94cb-8c0c78fbb4b0"), new Vector3i(0, 0, 1),
				new Vector3i(0, 1, 0), RotationCheckType.Uncalculated));
			buildInstructor.Sets.Add(rangefinderStep);
			return buildInstructor;
		}
	}
}
